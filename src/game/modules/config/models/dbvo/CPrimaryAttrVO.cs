/*
 * Reads one primary attribute row. odds, groupId, id, max, quality and min are each parsed with
 * int.Parse on access, and min is not checked against max.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CPrimaryAttrVO: ObjectVO
	{
		public CPrimaryAttrVO() {}
		public int odds { get { return int.Parse(m_objData["odds"].ToString() ); } }
		public int groupId { get { return int.Parse(m_objData["groupId"].ToString() ); } }
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		public int max { get { return int.Parse(m_objData["max"].ToString() ); } }
		public int quality { get { return int.Parse(m_objData["quality"].ToString() ); } }
		public int min { get { return int.Parse(m_objData["min"].ToString() ); } }
	}
}
