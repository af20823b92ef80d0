/*
 * Reads one sell item row from the inherited m_objData store. Twelve integer columns are parsed
 * with int.Parse on each access, and describe is returned as text.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CSellItemVO: ObjectVO
	{
		public CSellItemVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		public int groupId { get { return int.Parse(m_objData["groupId"].ToString() ); } }
		public int itemTempletId { get { return int.Parse(m_objData["itemTempletId"].ToString() ); } }
		public int itemLevel { get { return int.Parse(m_objData["itemLevel"].ToString() ); } }
		public int itemType { get { return int.Parse(m_objData["itemType"].ToString() ); } }
		/// <summary>
		/// The property and its key are both spelled itemQuailty, and the key must match the stored
		/// column to be found.
		/// </summary>
		public int itemQuailty { get { return int.Parse(m_objData["itemQuailty"].ToString() ); } }
		public int count { get { return int.Parse(m_objData["count"].ToString() ); } }
		public int moneyType { get { return int.Parse(m_objData["moneyType"].ToString() ); } }
		/// <summary>
		/// price and rebate are separate raw values; no discounted price is computed here.
		/// </summary>
		public int price { get { return int.Parse(m_objData["price"].ToString() ); } }
		public int rebate { get { return int.Parse(m_objData["rebate"].ToString() ); } }
		public int needRefreshCounts { get { return int.Parse(m_objData["needRefreshCounts"].ToString() ); } }
		public int odds { get { return int.Parse(m_objData["odds"].ToString() ); } }
		public string describe { get { return m_objData["describe"].ToString(); } }
	}
}
