/*
 * Maps one strengthening row from m_objData to ints holding an equipment level, a strengthen level
 * and a percent value. Each stored entry is parsed with int.Parse at read time.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CItemStrengthenVO : ObjectVO {
        public CItemStrengthenVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int percent {
            // Kept as a whole number: a stored "12.5" throws FormatException instead of rounding.
            get { return int.Parse(m_objData["percent"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int equipLevel {
            get { return int.Parse(m_objData["equipLevel"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int strengthenLevel {
            get { return int.Parse(m_objData["strengthenLevel"].ToString()); }
        }
        
    }
}
