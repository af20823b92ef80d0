/*
 * Reads one mine-level row, an id and an exp value, from m_objData, parsing both with int.Parse on
 * each access.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CMineLevelVO : ObjectVO {
        public CMineLevelVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int exp {
            get { return int.Parse(m_objData["exp"].ToString()); }
        }
        
    }
}
