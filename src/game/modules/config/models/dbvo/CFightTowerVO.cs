/*
 * Presents one fight-tower record from m_objData as read-only integers: its monster party,
 * currency and experience drops, the values used for fast fights, and three numbered item-drop
 * slots. Every getter converts the stored entry with ToString and int.Parse at the moment it is
 * read. No value is cached, and a malformed entry throws FormatException only when that property
 * is used.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CFightTowerVO : ObjectVO {
        public CFightTowerVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int monsterParty {
            get { return int.Parse(m_objData["monsterParty"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropTowerCoin {
            get { return int.Parse(m_objData["dropTowerCoin"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropMoney {
            get { return int.Parse(m_objData["dropMoney"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int fastFightMoney {
            get { return int.Parse(m_objData["fastFightMoney"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropGold {
            get { return int.Parse(m_objData["dropGold"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropExp {
            get { return int.Parse(m_objData["dropExp"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int fastFightExp {
            get { return int.Parse(m_objData["fastFightExp"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int mapId {
            get { return int.Parse(m_objData["mapId"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int fightPower {
            get { return int.Parse(m_objData["fightPower"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropItemTempleteId1 {
            // Item drops sit in three numbered slots, each holding a template id, a count and a
            // quality read from keys ending in 1, 2 or 3. There is no array or indexer over the
            // slots, so code that walks them must choose the property for each number.
            get { return int.Parse(m_objData["dropItemTempleteId1"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropItemCount1 {
            get { return int.Parse(m_objData["dropItemCount1"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropItemQuailty1 {
            // The key string is dropItemQuailty1 and must match the stored key character for
            // character. Slots 2 and 3 use the same spelling.
            get { return int.Parse(m_objData["dropItemQuailty1"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropItemTempleteId2 {
            get { return int.Parse(m_objData["dropItemTempleteId2"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropItemCount2 {
            get { return int.Parse(m_objData["dropItemCount2"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int fastFightItemCount {
            // Unlike the other slot fields, this key carries no slot number. It is read on its
            // own, and nothing here ties it to slot 2 even though it sits among slot 2's fields.
            get { return int.Parse(m_objData["fastFightItemCount"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropItemQuailty2 {
            get { return int.Parse(m_objData["dropItemQuailty2"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropItemTempleteId3 {
            get { return int.Parse(m_objData["dropItemTempleteId3"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropItemCount3 {
            get { return int.Parse(m_objData["dropItemCount3"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropItemQuailty3 {
            get { return int.Parse(m_objData["dropItemQuailty3"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int mopUpTime {
            // Parsed like the rest: a stored 0 returns 0, and nothing here treats zero or negative
            // values specially.
            get { return int.Parse(m_objData["mopUpTime"].ToString()); }
        }
        
    }
}
