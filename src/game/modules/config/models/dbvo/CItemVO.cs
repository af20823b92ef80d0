/*
 * Exposes one item definition from m_objData, with integer fields parsed by int.Parse and text
 * fields returned through ToString on every read. The properties follow no grouping, so numbered
 * fields such as the three types and three values are scattered, but each getter still reads only
 * its own key.
 */
using System;
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CItemVO : ObjectVO {
        public CItemVO () {}

        // @propertyFieldType java.lang.Integer
        public int effect {
            get { return int.Parse(m_objData["effect"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int type3 {
            get { return int.Parse(m_objData["type3"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string packageName {
            get { return m_objData["packageName"].ToString(); }
        }

        // @propertyFieldType java.lang.String
        public string description {
            get { return m_objData["description"].ToString(); }
        }

        // @propertyFieldType java.lang.Integer
        public int type2 {
            // type1, type2 and type3 come from separate keys, and no relation among them is
            // enforced.
            get { return int.Parse(m_objData["type2"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string name {
            get { return m_objData["name"].ToString(); }
        }

        // @propertyFieldType java.lang.Integer
        public int value3 {
            // value1 through value3 are likewise independent, so a row can hold 0 in value1 and a
            // nonzero value3.
            get { return int.Parse(m_objData["value3"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int quality {
            get { return int.Parse(m_objData["quality"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int value2 {
            get { return int.Parse(m_objData["value2"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int price {
            // Parsed to a 32-bit int, so "2147483648" throws OverflowException.
            get { return int.Parse(m_objData["price"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int userLevel {
            get { return int.Parse(m_objData["userLevel"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int type1 {
            get { return int.Parse(m_objData["type1"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int profession {
            get { return int.Parse(m_objData["profession"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int accumulated {
            // Held as an int, so the entry must be digits. A stored "yes" or "true" throws
            // FormatException.
            get { return int.Parse(m_objData["accumulated"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string icon {
            // Returned as raw text. Nothing here joins it to packageName.
            get { return m_objData["icon"].ToString(); }
        }

        // @propertyFieldType java.lang.Integer
        public int value1 {
            get { return int.Parse(m_objData["value1"].ToString()); }
        }
        
    }
}
