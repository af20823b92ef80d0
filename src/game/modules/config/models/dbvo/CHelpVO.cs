/*
 * Supplies one help entry from m_objData: an integer id parsed with int.Parse and two text fields
 * returned through ToString, so moduleType stays text even when it holds digits.
 */
using System;
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CHelpVO : ObjectVO {
        public CHelpVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string moduleType {
            get { return m_objData["moduleType"].ToString(); }
        }

        // @propertyFieldType java.lang.String
        public string description {
            get { return m_objData["description"].ToString(); }
        }
        
    }
}
