/*
 * Exposes one pay item row: integer price, gold and VIP values parsed from m_objData, and two
 * description strings.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CCDPayVO : ObjectVO
	{
		public CCDPayVO ()
		{	
		}
	  
		public int id
		{
			get { return int.Parse(m_objData["id"].ToString()); }
		}
	  
		public int cost
		{
			get { return int.Parse(m_objData["cost"].ToString()); }
		}
	  
		public int goodType
		{
			get { return int.Parse(m_objData["goodType"].ToString()); }
		}
	  
		public int gold
		{
			get { return int.Parse(m_objData["gold"].ToString()); }
		}
	  
		public int firstBuyGiveGold
		{
			get { return int.Parse(m_objData["firstBuyGiveGold"].ToString()); }
		}
	  
		public int buyGiveGold
		{
			get { return int.Parse(m_objData["buyGiveGold"].ToString()); }
		}
	  
		public int vipExp
		{
			get { return int.Parse(m_objData["vipExp"].ToString()); }
		}
	  
		/// <summary>
		/// String fields return the stored value's text without parsing, so any value type works,
		/// but a missing key still throws.
		/// </summary>
		public string firstDesc
		{
			get { return m_objData["firstDesc"].ToString(); }
		}
	  
		public string buyDesc
		{
			get { return m_objData["buyDesc"].ToString(); }
		}
	  
	}
}
