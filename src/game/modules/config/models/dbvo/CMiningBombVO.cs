/*
 * Maps one mining-bomb row from m_objData to ints for its item template, drop group and drop
 * number. Each entry is parsed with int.Parse on every read, so a non-integer entry throws
 * FormatException when that property is touched.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CMiningBombVO : ObjectVO {
        public CMiningBombVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int itemTempletId {
            get { return int.Parse(m_objData["itemTempletId"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropGroup {
            get { return int.Parse(m_objData["dropGroup"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropNumber {
            get { return int.Parse(m_objData["dropNumber"].ToString()); }
        }
        
    }
}
