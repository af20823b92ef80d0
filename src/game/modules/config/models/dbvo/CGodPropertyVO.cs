/*
 * Reads one god-property row from m_objData, returning each field as an int parsed from the
 * entry's text on every access. The values are not cached, so an update to the store shows up on
 * the next read.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CGodPropertyVO : ObjectVO {
        public CGodPropertyVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int equipmentPosition {
            get { return int.Parse(m_objData["equipmentPosition"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int godLevel {
            get { return int.Parse(m_objData["godLevel"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int godExp {
            get { return int.Parse(m_objData["godExp"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int godType {
            get { return int.Parse(m_objData["godType"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int godValue {
            // Returned as stored. int.Parse allows a sign and surrounding spaces, so " -3 " yields
            // -3, and no range is enforced.
            get { return int.Parse(m_objData["godValue"].ToString()); }
        }
        
    }
}
