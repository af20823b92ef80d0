/*
 * Reads one pet skill template row. id, profession and activeLevel are parsed with int.Parse on
 * each access, while name, icon and des come back as the stored values' text.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CPetSkillTemplateVO: ObjectVO
	{
		public CPetSkillTemplateVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		public string name { get { return m_objData["name"].ToString(); } }
		public int profession { get { return int.Parse(m_objData["profession"].ToString() ); } }
		public int activeLevel { get { return int.Parse(m_objData["activeLevel"].ToString() ); } }
		public string icon { get { return m_objData["icon"].ToString(); } }
		public string des { get { return m_objData["des"].ToString(); } }
	}
}
