/*
 * Links a guild skill row in m_objData to its group id and skill-property id, each parsed from the
 * stored entry with int.Parse on every read and throwing if the entry is not an integer.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CGuildSkillsVO : ObjectVO {
        public CGuildSkillsVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int groupId {
            get { return int.Parse(m_objData["groupId"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int skillPropertyId {
            get { return int.Parse(m_objData["skillPropertyId"].ToString()); }
        }
        
    }
}
