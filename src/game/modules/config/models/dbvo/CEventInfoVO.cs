/*
 * Reads an event's id and its event-group id from m_objData, parsing each entry with int.Parse on
 * every access, so a non-numeric value throws at read time.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CEventInfoVO : ObjectVO {
        public CEventInfoVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int eventGroupId {
            get { return int.Parse(m_objData["eventGroupId"].ToString()); }
        }
        
    }
}
