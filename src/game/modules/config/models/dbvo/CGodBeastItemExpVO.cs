/*
 * Maps one god-beast item experience row from m_objData to ints, parsing each stored entry with
 * int.Parse on every read, so text such as "10.5" throws FormatException when that property is
 * read.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CGodBeastItemExpVO : ObjectVO {
        public CGodBeastItemExpVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int godBeastType {
            get { return int.Parse(m_objData["godBeastType"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int exp {
            get { return int.Parse(m_objData["exp"].ToString()); }
        }
        
    }
}
