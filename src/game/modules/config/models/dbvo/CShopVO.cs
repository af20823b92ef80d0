/*
 * Exposes one shop row from the inherited m_objData store as read-only properties that fetch their
 * column by name on every read. shopOpen and the seven sellGroupId and group odds pairs are parsed
 * with int.Parse. The four refreshTime columns are returned as raw text and are not parsed as
 * times.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CShopVO: ObjectVO
	{
		public CShopVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		public int shopId { get { return int.Parse(m_objData["shopId"].ToString() ); } }
		public int shopOpen { get { return int.Parse(m_objData["shopOpen"].ToString() ); } }
		/// <summary>
		/// Refresh times stay strings, so an empty or malformed time comes back as text instead of
		/// throwing here.
		/// </summary>
		public string refreshTime1 { get { return m_objData["refreshTime1"].ToString(); } }
		public string refreshTime2 { get { return m_objData["refreshTime2"].ToString(); } }
		public string refreshTime3 { get { return m_objData["refreshTime3"].ToString(); } }
		public string refreshTime4 { get { return m_objData["refreshTime4"].ToString(); } }
		/// <summary>
		/// Each group id sits beside its odds column. The odds are not summed or normalised here,
		/// so weights such as 30 and 70 are returned exactly as stored.
		/// </summary>
		public int sellGroupId1 { get { return int.Parse(m_objData["sellGroupId1"].ToString() ); } }
		public int group1Odds { get { return int.Parse(m_objData["group1Odds"].ToString() ); } }
		public int sellGroupId2 { get { return int.Parse(m_objData["sellGroupId2"].ToString() ); } }
		public int group2Odds { get { return int.Parse(m_objData["group2Odds"].ToString() ); } }
		public int sellGroupId3 { get { return int.Parse(m_objData["sellGroupId3"].ToString() ); } }
		public int group3Odds { get { return int.Parse(m_objData["group3Odds"].ToString() ); } }
		public int sellGroupId4 { get { return int.Parse(m_objData["sellGroupId4"].ToString() ); } }
		public int group4Odds { get { return int.Parse(m_objData["group4Odds"].ToString() ); } }
		public int sellGroupId5 { get { return int.Parse(m_objData["sellGroupId5"].ToString() ); } }
		public int group5Odds { get { return int.Parse(m_objData["group5Odds"].ToString() ); } }
		public int sellGroupId6 { get { return int.Parse(m_objData["sellGroupId6"].ToString() ); } }
		public int group6Odds { get { return int.Parse(m_objData["group6Odds"].ToString() ); } }
		public int sellGroupId7 { get { return int.Parse(m_objData["sellGroupId7"].ToString() ); } }
		public int group7Odds { get { return int.Parse(m_objData["group7Odds"].ToString() ); } }
	}
}
