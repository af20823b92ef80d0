/*
 * Reads one set of six quality odds from m_objData, each parsed as an int on every access. The
 * class keeps them as separate numbers and neither sums nor normalises them.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CItemQualityVO : ObjectVO {
        public CItemQualityVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int whiteOdds {
            // Returned raw. For a row of 50, 30, 15, 4, 1 and 0 the getters give back those six
            // numbers, and no total is formed here.
            get { return int.Parse(m_objData["whiteOdds"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int greenOdds {
            get { return int.Parse(m_objData["greenOdds"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int blueOdds {
            get { return int.Parse(m_objData["blueOdds"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int purpleOdds {
            get { return int.Parse(m_objData["purpleOdds"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int orangeOdds {
            get { return int.Parse(m_objData["orangeOdds"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int redOdds {
            get { return int.Parse(m_objData["redOdds"].ToString()); }
        }
        
    }
}
