/*
 * Represents one loot entry from m_objData, with each field an int parsed from the stored entry's
 * text on every access. Rows can share a lootGroupId, but this class reads a single row and does
 * no grouping itself.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CLootVO : ObjectVO {
        public CLootVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int lootGroupId {
            get { return int.Parse(m_objData["lootGroupId"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int itemId {
            get { return int.Parse(m_objData["itemId"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int itemType {
            get { return int.Parse(m_objData["itemType"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int itemNum {
            get { return int.Parse(m_objData["itemNum"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int itemRepeat {
            // Kept as an int, not a bool. Any integer text parses, so 0, 1 or 5 all come back
            // unchanged.
            get { return int.Parse(m_objData["itemRepeat"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int odds {
            // Returned raw with no scaling: a row holding 25 yields 25, not 0.25.
            get { return int.Parse(m_objData["odds"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int itemQuality {
            get { return int.Parse(m_objData["itemQuality"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int lootType {
            get { return int.Parse(m_objData["lootType"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int petId {
            get { return int.Parse(m_objData["petId"].ToString()); }
        }
        
    }
}
