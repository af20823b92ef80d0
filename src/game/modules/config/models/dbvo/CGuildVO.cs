/*
 * Holds the settings for one guild level read from m_objData: the experience to level up, shop
 * sizes and group ids, task and member counts, and sign-in rewards. Each getter parses its stored
 * entry with int.Parse whenever it is read, with no caching and no cross-check between values.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CGuildVO : ObjectVO {
        public CGuildVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int guildLevel {
            get { return int.Parse(m_objData["guildLevel"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int upLevelNeedExp {
            // Returned as stored. int.Parse accepts a leading sign, so a stored "-1" returns -1,
            // and no getter here rejects it.
            get { return int.Parse(m_objData["upLevelNeedExp"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int shopEquipItemCounts {
            get { return int.Parse(m_objData["shopEquipItemCounts"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int shopItemCounts {
            // shopEquipItemCounts and shopItemCounts are separate keys read independently. Neither
            // is derived from the other or from shopItemGroupId.
            get { return int.Parse(m_objData["shopItemCounts"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int shopItemGroupId {
            get { return int.Parse(m_objData["shopItemGroupId"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int skillGroupId {
            get { return int.Parse(m_objData["skillGroupId"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int taskGroupId {
            get { return int.Parse(m_objData["taskGroupId"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int taskCounts {
            get { return int.Parse(m_objData["taskCounts"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int subMasterCounts {
            get { return int.Parse(m_objData["subMasterCounts"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int memberCounts {
            // Parsed on each call. A caller that compares a live count against this in a loop
            // repeats the lookup and the parse every time.
            get { return int.Parse(m_objData["memberCounts"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int signInExp {
            // The three sign-in values read the keys signInExp, signContribute and signMoney.
            // Their prefixes differ, so each key string must be kept exactly as written.
            get { return int.Parse(m_objData["signInExp"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int signContribute {
            get { return int.Parse(m_objData["signContribute"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int signMoney {
            get { return int.Parse(m_objData["signMoney"].ToString()); }
        }
        
    }
}
