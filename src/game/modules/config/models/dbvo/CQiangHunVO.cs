/*
 * Reads one CQiangHunVO row whose five integer columns, including groupId and nextGroup, are each
 * parsed on access. nextGroup is returned as stored and is not followed.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CQiangHunVO: ObjectVO
	{
		public CQiangHunVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		public int stage { get { return int.Parse(m_objData["stage"].ToString() ); } }
		public int minLevel { get { return int.Parse(m_objData["minLevel"].ToString() ); } }
		public int groupId { get { return int.Parse(m_objData["groupId"].ToString() ); } }
		public int nextGroup { get { return int.Parse(m_objData["nextGroup"].ToString() ); } }
	}
}
