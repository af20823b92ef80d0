/*
 * Presents guild skill display data for one guildLevel row of m_objData, organised as three
 * numbered skills that each have a name, level, icon, description and upgrade level. Text fields
 * come back through ToString and integer fields through int.Parse, both recomputed on every read.
 */
using System;
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CGuildSkillShowVO : ObjectVO {
        public CGuildSkillShowVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int guildLevel {
            get { return int.Parse(m_objData["guildLevel"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string skillName1 {
            // ToString returns a stored string unchanged, so a name comes back exactly as held. An
            // entry stored as a number would come back as its digits.
            get { return m_objData["skillName1"].ToString(); }
        }

        // @propertyFieldType java.lang.Integer
        public int skillLevel1 {
            // Parsed to an int on each read: "3" gives 3, while "Lv3" throws FormatException.
            get { return int.Parse(m_objData["skillLevel1"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string icon1 {
            get { return m_objData["icon1"].ToString(); }
        }

        // @propertyFieldType java.lang.String
        public string desc1 {
            get { return m_objData["desc1"].ToString(); }
        }

        // @propertyFieldType java.lang.Integer
        public int upgradeLevel1 {
            // Parsed apart from skillLevel1, and nothing here compares the two. An upgrade level
            // stored below the current level is returned unchanged.
            get { return int.Parse(m_objData["upgradeLevel1"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string skillName2 {
            get { return m_objData["skillName2"].ToString(); }
        }

        // @propertyFieldType java.lang.Integer
        public int skillLevel2 {
            get { return int.Parse(m_objData["skillLevel2"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string icon2 {
            get { return m_objData["icon2"].ToString(); }
        }

        // @propertyFieldType java.lang.String
        public string desc2 {
            get { return m_objData["desc2"].ToString(); }
        }

        // @propertyFieldType java.lang.Integer
        public int upgradeLevel2 {
            get { return int.Parse(m_objData["upgradeLevel2"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string skillName3 {
            // The third skill repeats the same five keys with the suffix 3. No slot count is
            // stored, so code that treats these skills as a list has to know there are three.
            get { return m_objData["skillName3"].ToString(); }
        }

        // @propertyFieldType java.lang.Integer
        public int skillLevel3 {
            get { return int.Parse(m_objData["skillLevel3"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string icon3 {
            get { return m_objData["icon3"].ToString(); }
        }

        // @propertyFieldType java.lang.String
        public string desc3 {
            get { return m_objData["desc3"].ToString(); }
        }

        // @propertyFieldType java.lang.Integer
        public int upgradeLevel3 {
            get { return int.Parse(m_objData["upgradeLevel3"].ToString()); }
        }
        
    }
}
