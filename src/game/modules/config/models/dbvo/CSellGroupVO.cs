/*
 * Reads one sell group row whose four integer columns, including itemGroupId and the two count
 * columns, are each parsed with int.Parse on access.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CSellGroupVO: ObjectVO
	{
		public CSellGroupVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		public int equipItemCounts { get { return int.Parse(m_objData["equipItemCounts"].ToString() ); } }
		public int itemCounts { get { return int.Parse(m_objData["itemCounts"].ToString() ); } }
		public int itemGroupId { get { return int.Parse(m_objData["itemGroupId"].ToString() ); } }
	}
}
