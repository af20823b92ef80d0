/*
 * Describes one god-beast level row held in m_objData, with each integer converted from its stored
 * entry by ToString and int.Parse whenever a getter runs. The class only reads: it never writes
 * back or checks one value against another.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CGodBeastVO : ObjectVO {
        public CGodBeastVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int type {
            get { return int.Parse(m_objData["type"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int level {
            get { return int.Parse(m_objData["level"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int exp {
            get { return int.Parse(m_objData["exp"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int attributeType {
            get { return int.Parse(m_objData["attributeType"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int haveTwoValue {
            // Held as an int rather than a bool, so the store must hold digits. A stored "true"
            // makes int.Parse throw FormatException.
            get { return int.Parse(m_objData["haveTwoValue"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int attributeMinValue {
            get { return int.Parse(m_objData["attributeMinValue"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int attributeMaxValue {
            // Parsed apart from attributeMinValue with no ordering check, so a row holding 8 and 5
            // returns both numbers unchanged.
            get { return int.Parse(m_objData["attributeMaxValue"].ToString()); }
        }
        
    }
}
