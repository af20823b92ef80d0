/*
 * Wraps one event-group row held in the inherited m_objData, turning each stored entry into an int
 * with ToString and int.Parse on every read. Nothing is cached, and a non-numeric entry throws
 * only when its property is read.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CEventGroupVO : ObjectVO {
        public CEventGroupVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int groupId {
            get { return int.Parse(m_objData["groupId"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int eventType {
            get { return int.Parse(m_objData["eventType"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int mainValue {
            get { return int.Parse(m_objData["mainValue"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int subValue {
            get { return int.Parse(m_objData["subValue"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int thirdValue {
            get { return int.Parse(m_objData["thirdValue"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int odds {
            // Returned as the raw integer with no scaling and no range check. A stored 0 or a
            // negative number passes through unchanged.
            get { return int.Parse(m_objData["odds"].ToString()); }
        }
        
    }
}
