/*
 * Exposes one equipment configuration record as typed read-only properties over the inherited
 * m_objData, which is indexed by string key. Each getter looks up its own key and turns the stored
 * entry into text with ToString. Numeric fields then run int.Parse on that text, and string fields
 * return the text as it is. Nothing is cached or checked up front, so every read parses again, and
 * a bad entry fails only when its own property is read.
 */
using System;
using game.common.vo;

namespace game.modules.config.models.dbvo {
    /// <summary>
    /// Property names equal their key strings, including case: maxstack reads "maxstack" and
    /// levelRequire reads "levelRequire". Renaming a property leaves the lookup as it was, but
    /// editing a key string changes which entry is read.
    /// </summary>
    public class CEquipmentVO : ObjectVO {
        /// <summary>
        /// Sets no state. Each getter reads m_objData at call time, so a change to that store shows
        /// up on the next read.
        /// </summary>
        public CEquipmentVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            // int.Parse uses the current culture and accepts only an optional sign, digits and
            // surrounding whitespace. A stored 42 or "42" yields 42. "42.0" or "" throws
            // FormatException, and anything past 2147483647 throws OverflowException.
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string description {
            // ToString on a string returns that same string, so text entries come back exactly as
            // stored. A non-string entry, such as a number, comes back as its default text form. A
            // null entry throws NullReferenceException here.
            get { return m_objData["description"].ToString(); }
        }

        // @propertyFieldType java.lang.String
        public string name {
            get { return m_objData["name"].ToString(); }
        }

        // @propertyFieldType java.lang.String
        public string icon {
            get { return m_objData["icon"].ToString(); }
        }

        // @propertyFieldType java.lang.Integer
        public int type {
            get { return int.Parse(m_objData["type"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int itemPage {
            // Every access repeats the lookup and the parse. A caller that reads this inside a
            // loop pays that cost on each pass and can keep the int in a local instead.
            get { return int.Parse(m_objData["itemPage"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int levelRequire {
            get { return int.Parse(m_objData["levelRequire"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int maxstack {
            get { return int.Parse(m_objData["maxstack"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int useType {
            get { return int.Parse(m_objData["useType"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int professionRequire {
            get { return int.Parse(m_objData["professionRequire"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int useEffectType {
            get { return int.Parse(m_objData["useEffectType"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int useEffectValue {
            get { return int.Parse(m_objData["useEffectValue"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int baseQuality {
            get { return int.Parse(m_objData["baseQuality"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int basePhysicalAttack {
            get { return int.Parse(m_objData["basePhysicalAttack"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int basePhysicalAttackMax {
            // Each attack or defense value and its matching Max value are parsed on their own.
            // Nothing here requires the first to be at most the second, so a record holding 50 and
            // 30 returns both as they are. The same holds for the magic, Sc and defense pairs
            // below.
            get { return int.Parse(m_objData["basePhysicalAttackMax"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int baseMagicAttack {
            get { return int.Parse(m_objData["baseMagicAttack"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int baseMagicAttackMax {
            get { return int.Parse(m_objData["baseMagicAttackMax"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int baseScAttack {
            get { return int.Parse(m_objData["baseScAttack"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int baseScAttackMax {
            get { return int.Parse(m_objData["baseScAttackMax"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int basePhysicalDefense {
            get { return int.Parse(m_objData["basePhysicalDefense"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int basePhysicalDefenseMax {
            get { return int.Parse(m_objData["basePhysicalDefenseMax"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int baseMagicDefense {
            get { return int.Parse(m_objData["baseMagicDefense"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int baseMagicDefenseMax {
            get { return int.Parse(m_objData["baseMagicDefenseMax"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int baseHpAdditional {
            // int.Parse accepts a leading minus, so a stored "-20" returns -20. No getter in this
            // class clamps a value to zero or above.
            get { return int.Parse(m_objData["baseHpAdditional"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int baseMpAdditional {
            get { return int.Parse(m_objData["baseMpAdditional"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int baseHitAdditional {
            get { return int.Parse(m_objData["baseHitAdditional"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int baseCritAdditional {
            get { return int.Parse(m_objData["baseCritAdditional"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int baseBlockAdditional {
            get { return int.Parse(m_objData["baseBlockAdditional"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int baseDodgeAdditional {
            get { return int.Parse(m_objData["baseDodgeAdditional"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int baseFightSpeed {
            get { return int.Parse(m_objData["baseFightSpeed"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int bodyType {
            get { return int.Parse(m_objData["bodyType"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int buyingRateCoin {
            get { return int.Parse(m_objData["buyingRateCoin"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int skill {
            get { return int.Parse(m_objData["skill"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int qualityId {
            get { return int.Parse(m_objData["qualityId"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int attributeGroupId {
            get { return int.Parse(m_objData["attributeGroupId"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string avatarPkg {
            // Returned as raw text. No path joining or existence check happens here.
            get { return m_objData["avatarPkg"].ToString(); }
        }

        // @propertyFieldType java.lang.String
        public string avatar {
            get { return m_objData["avatar"].ToString(); }
        }

        // @propertyFieldType java.lang.Integer
        public int strengthenbase {
            // The three strengthen bases and strengthenlevelmax come from separate keys. Nothing
            // here links them or checks one against another.
            get { return int.Parse(m_objData["strengthenbase"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int strengthenbase1 {
            get { return int.Parse(m_objData["strengthenbase1"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int strengthenbase2 {
            get { return int.Parse(m_objData["strengthenbase2"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int strengthenlevelmax {
            get { return int.Parse(m_objData["strengthenlevelmax"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string script {
            // Returned as the stored text. This class neither parses it nor runs it.
            get { return m_objData["script"].ToString(); }
        }
        
    }
}
