/*
 * Reads one pet extract row from the inherited m_objData store and parses each of its nine integer
 * columns with int.Parse whenever that property is read.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CPetExtractVO: ObjectVO
	{
		public CPetExtractVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		public int expendItem { get { return int.Parse(m_objData["expendItem"].ToString() ); } }
		/// <summary>
		/// The one-time and ten-time counts and gold costs are separate columns and none is derived
		/// from another, so tenTimeExpendGold need not equal ten times oneTimeExpendGold.
		/// </summary>
		public int oneTimeCounts { get { return int.Parse(m_objData["oneTimeCounts"].ToString() ); } }
		public int tenTimeCounts { get { return int.Parse(m_objData["tenTimeCounts"].ToString() ); } }
		public int extractGroup { get { return int.Parse(m_objData["extractGroup"].ToString() ); } }
		public int oneTimeExpendGold { get { return int.Parse(m_objData["oneTimeExpendGold"].ToString() ); } }
		public int tenTimeExpendGold { get { return int.Parse(m_objData["tenTimeExpendGold"].ToString() ); } }
		public int extractGroupGold { get { return int.Parse(m_objData["extractGroupGold"].ToString() ); } }
		public int freeTimeInterval { get { return int.Parse(m_objData["freeTimeInterval"].ToString() ); } }
	}
}
