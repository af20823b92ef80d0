/*
 * Describes one mining template from m_objData: its level, a drop item, a name, an icon, and three
 * numbered sets of drop number, drop group, interval time, gold cost and experience. Integer
 * fields are parsed with int.Parse and text fields returned through ToString each time they are
 * read, with no caching.
 */
using System;
using game.common.vo;

namespace game.modules.config.models.dbvo {
    public class CMiningTempleteVO : ObjectVO {
        public CMiningTempleteVO () {}

        // @propertyFieldType java.lang.Integer
        public int id {
            get { return int.Parse(m_objData["id"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int level {
            get { return int.Parse(m_objData["level"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropItemTempId {
            get { return int.Parse(m_objData["dropItemTempId"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropNumber {
            // The first set uses unsuffixed keys (dropNumber, dropGroup, intervalTime,
            // buyTimeBaseGold, getExp), and the next two add 2 and 3. Code that indexes the sets
            // by number must map set 1 to the bare key.
            get { return int.Parse(m_objData["dropNumber"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropNumber2 {
            // dropNumber2 is parsed on its own. Nothing here requires it to exceed dropNumber or
            // ties it to dropGroup2.
            get { return int.Parse(m_objData["dropNumber2"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropNumber3 {
            get { return int.Parse(m_objData["dropNumber3"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropGroup {
            get { return int.Parse(m_objData["dropGroup"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropGroup2 {
            get { return int.Parse(m_objData["dropGroup2"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int dropGroup3 {
            get { return int.Parse(m_objData["dropGroup3"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int intervalTime {
            // Returned as a raw integer in whatever unit the data uses. Nothing here converts it
            // to a TimeSpan or to milliseconds.
            get { return int.Parse(m_objData["intervalTime"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int intervalTime2 {
            get { return int.Parse(m_objData["intervalTime2"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int intervalTime3 {
            get { return int.Parse(m_objData["intervalTime3"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int buyTimeBase {
            // buyTimeBase is a single key with no numbered variants, read alongside the three
            // numbered gold costs. A value like "-5" parses to -5 with no check.
            get { return int.Parse(m_objData["buyTimeBase"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int buyTimeBaseGold {
            get { return int.Parse(m_objData["buyTimeBaseGold"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int buyTimeBaseGold2 {
            get { return int.Parse(m_objData["buyTimeBaseGold2"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int buyTimeBaseGold3 {
            get { return int.Parse(m_objData["buyTimeBaseGold3"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int getExp {
            get { return int.Parse(m_objData["getExp"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int getExp2 {
            get { return int.Parse(m_objData["getExp2"].ToString()); }
        }

        // @propertyFieldType java.lang.Integer
        public int getExp3 {
            get { return int.Parse(m_objData["getExp3"].ToString()); }
        }

        // @propertyFieldType java.lang.String
        public string name {
            // Text entries come back through ToString unchanged; name and icon are never parsed.
            get { return m_objData["name"].ToString(); }
        }

        // @propertyFieldType java.lang.String
        public string icon {
            get { return m_objData["icon"].ToString(); }
        }
        
    }
}
