/*
 * Presents one map record from m_objData: entry requirements, four numbered monster parties each
 * with its own probability, a boss party, drop settings, display assets and alert thresholds.
 * Integer fields are parsed with int.Parse and text fields returned through ToString on every
 * read. Nothing is cached, and a malformed entry throws only when its property is used.
 */
using System;
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CMapVO : ObjectVO {
        public CMapVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string name {
            get { return m_objData["name"].ToString(); }
        }

        // @propertyFieldType java.lang.Integer
        public int chapterId {
            get { return int.Parse(m_objData["chapterId"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int needLevel {
            get { return int.Parse(m_objData["needLevel"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int needCurrencyType {
            get { return int.Parse(m_objData["needCurrencyType"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int needCurrencyNum {
            get { return int.Parse(m_objData["needCurrencyNum"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int needItemType {
            get { return int.Parse(m_objData["needItemType"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int needItemNum {
            get { return int.Parse(m_objData["needItemNum"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int monsterParty1 {
            // The four monster parties are separate keys, monsterParty1 through monsterParty4,
            // each paired with a matching Prob key. There is no array, so code that chooses among
            // them reads all four pairs by name.
            get { return int.Parse(m_objData["monsterParty1"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int monsterParty1Prob {
            // Returned raw. The four probabilities are not summed or normalised here, so a row
            // with 40, 30, 20 and 10 yields exactly those numbers.
            get { return int.Parse(m_objData["monsterParty1Prob"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int monsterParty2 {
            get { return int.Parse(m_objData["monsterParty2"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int monsterParty2Prob {
            get { return int.Parse(m_objData["monsterParty2Prob"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int monsterParty3 {
            get { return int.Parse(m_objData["monsterParty3"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int monsterParty3Prob {
            get { return int.Parse(m_objData["monsterParty3Prob"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int monsterParty4 {
            get { return int.Parse(m_objData["monsterParty4"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int monsterParty4Prob {
            get { return int.Parse(m_objData["monsterParty4Prob"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int monsterBossPaety {
            // The key string is monsterBossPaety and must match the stored key exactly. Changing
            // the spelling on only one side makes the lookup miss.
            get { return int.Parse(m_objData["monsterBossPaety"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int fightTime {
            get { return int.Parse(m_objData["fightTime"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string bossName {
            get { return m_objData["bossName"].ToString(); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropOdds {
            // Kept as a plain int. Nothing here relates it to the monster probabilities or caps
            // it.
            get { return int.Parse(m_objData["dropOdds"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string packName {
            // packName, iconName, titleIcon and battleBg come back as separate raw strings. No
            // path is built from them here.
            get { return m_objData["packName"].ToString(); }
        }

        // @propertyFieldType java.lang.String
        public string iconName {
            get { return m_objData["iconName"].ToString(); }
        }

        // @propertyFieldType java.lang.String
        public string titleIcon {
            get { return m_objData["titleIcon"].ToString(); }
        }

        // @propertyFieldType java.lang.String
        public string battleBg {
            get { return m_objData["battleBg"].ToString(); }
        }

        // @propertyFieldType java.lang.String
        public string canDropItems {
            // Returned as one raw string. Any list of items inside it is not split or parsed here,
            // so callers get the text exactly as stored.
            get { return m_objData["canDropItems"].ToString(); }
        }

        // @propertyFieldType java.lang.Integer
        public int alertLevel {
            // alertLevel and alertPower are parsed independently, and each read parses its entry
            // again.
            get { return int.Parse(m_objData["alertLevel"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int alertPower {
            get { return int.Parse(m_objData["alertPower"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int ghost {
            get { return int.Parse(m_objData["ghost"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int bossGhost {
            get { return int.Parse(m_objData["bossGhost"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int skillPoints {
            // Parsed with int.Parse like the others, so "" or " " throws FormatException when
            // read.
            get { return int.Parse(m_objData["skillPoints"].ToString()); }
        }
        
    }
}
