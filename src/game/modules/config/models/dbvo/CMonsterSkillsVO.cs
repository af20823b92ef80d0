/*
 * Reads one monster skill row from the inherited m_objData store; id and the four skill columns
 * are each parsed with int.Parse on every access.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CMonsterSkillsVO: ObjectVO
	{
		public CMonsterSkillsVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		public int skill1 { get { return int.Parse(m_objData["skill1"].ToString() ); } }
		public int skill2 { get { return int.Parse(m_objData["skill2"].ToString() ); } }
		public int skill3 { get { return int.Parse(m_objData["skill3"].ToString() ); } }
		public int skill4 { get { return int.Parse(m_objData["skill4"].ToString() ); } }
	}
}
