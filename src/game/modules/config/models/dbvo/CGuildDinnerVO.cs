/*
 * Represents one guild dinner option from m_objData: its type, price, reward amounts and four
 * numbered item rewards. Every property fetches its own key and parses the entry's text with
 * int.Parse at read time, so nothing is cached. A non-integer entry throws FormatException, and a
 * value beyond the int range throws OverflowException, only when that property is accessed.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CGuildDinnerVO : ObjectVO {
        public CGuildDinnerVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dinnerType {
            get { return int.Parse(m_objData["dinnerType"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int goldPrice {
            // Parsed as a 32-bit int. A price stored as "3000000000" exceeds 2147483647 and throws
            // OverflowException rather than wrapping.
            get { return int.Parse(m_objData["goldPrice"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int guildRoleCounts {
            // Returned as stored: 0 comes back as 0, and no lower bound is applied.
            get { return int.Parse(m_objData["guildRoleCounts"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int awardMoney {
            get { return int.Parse(m_objData["awardMoney"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int awardContribute {
            get { return int.Parse(m_objData["awardContribute"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int guildExp {
            get { return int.Parse(m_objData["guildExp"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int guildContribute {
            get { return int.Parse(m_objData["guildContribute"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int money {
            // Read from the key "money", which is separate from awardMoney. The two are parsed
            // independently and may hold different amounts.
            get { return int.Parse(m_objData["money"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int item1TempleteId {
            // Item rewards occupy four numbered slots, each a template id, quality and count read
            // from keys item1 through item4. There is no indexed accessor, so callers that iterate
            // the slots must pick each property by its number.
            get { return int.Parse(m_objData["item1TempleteId"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int item1Quality {
            get { return int.Parse(m_objData["item1Quality"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int item1Counts {
            get { return int.Parse(m_objData["item1Counts"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int item2TempleteId {
            get { return int.Parse(m_objData["item2TempleteId"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int item2Quality {
            get { return int.Parse(m_objData["item2Quality"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int item2Counts {
            get { return int.Parse(m_objData["item2Counts"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int item3TempleteId {
            get { return int.Parse(m_objData["item3TempleteId"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int item3Quality {
            get { return int.Parse(m_objData["item3Quality"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int item3Counts {
            get { return int.Parse(m_objData["item3Counts"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int item4TempleteId {
            get { return int.Parse(m_objData["item4TempleteId"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int item4Quality {
            get { return int.Parse(m_objData["item4Quality"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int item4Counts {
            // Last of the four slots. A fifth slot would need three more getters whose key strings
            // follow the same pattern.
            get { return int.Parse(m_objData["item4Counts"].ToString()); }
        }
        
    }
}
