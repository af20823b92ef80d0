/*
 * Reads one skill target row whose five integer columns, from id to targetNum, are parsed with
 * int.Parse on each access. targetNum is not bounded here.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CSkillTargetVO: ObjectVO
	{
		public CSkillTargetVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		public int targetCamp { get { return int.Parse(m_objData["targetCamp"].ToString() ); } }
		public int mainType { get { return int.Parse(m_objData["mainType"].ToString() ); } }
		public int subType { get { return int.Parse(m_objData["subType"].ToString() ); } }
		public int targetNum { get { return int.Parse(m_objData["targetNum"].ToString() ); } }
	}
}
