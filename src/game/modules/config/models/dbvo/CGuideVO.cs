/*
 * Exposes one guide step from m_objData, parsing integer fields with int.Parse and returning text
 * fields through ToString each time a property is read. Flags are kept as ints, so their stored
 * entries must be plain integers.
 */
using System;
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CGuideVO : ObjectVO {
        public CGuideVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int level {
            get { return int.Parse(m_objData["level"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int mainID {
            get { return int.Parse(m_objData["mainID"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int recordId {
            get { return int.Parse(m_objData["recordId"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int isLock {
            // Any integer parses here, such as 0, 1 or 2. Nothing in this class limits isLock or
            // isOnlyTip to 0 and 1.
            get { return int.Parse(m_objData["isLock"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int isOnlyTip {
            get { return int.Parse(m_objData["isOnlyTip"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string description {
            get { return m_objData["description"].ToString(); }
        }

        // @propertyFieldType java.lang.String
        public string desc {
            // Reads the separate key "desc", not "description". The two strings come from
            // different entries and may differ.
            get { return m_objData["desc"].ToString(); }
        }
        
    }
}
