/*
 * Reads one role row. id, profession and sex are parsed with int.Parse on access, while name,
 * symbol and avatar come back as the stored values' text.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CRoleVO: ObjectVO
	{
		public CRoleVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		public string name { get { return m_objData["name"].ToString(); } }
		public int profession { get { return int.Parse(m_objData["profession"].ToString() ); } }
		public int sex { get { return int.Parse(m_objData["sex"].ToString() ); } }
		public string symbol { get { return m_objData["symbol"].ToString(); } }
		public string avatar { get { return m_objData["avatar"].ToString(); } }
	}
}
