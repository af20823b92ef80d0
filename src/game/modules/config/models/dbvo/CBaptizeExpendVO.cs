/*
 * Exposes one baptize cost row as int getters that read and parse m_objData by key, recomputing
 * the value on every access.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CBaptizeExpendVO : ObjectVO
	{
		public CBaptizeExpendVO ()
		{	
		}
	  
		public int id
		{
			get { return int.Parse(m_objData["id"].ToString()); }
		}
	  
		public int expendMoneyBase
		{
			get { return int.Parse(m_objData["expendMoneyBase"].ToString()); }
		}
	  
		public int quailtyMoneyBase
		{
			get { return int.Parse(m_objData["quailtyMoneyBase"].ToString()); }
		}
	  
		public int expendGoldBase
		{
			get { return int.Parse(m_objData["expendGoldBase"].ToString()); }
		}
	  
		public int quailtyGoldBase
		{
			get { return int.Parse(m_objData["quailtyGoldBase"].ToString()); }
		}
	  
		public int lockAttBaseGold
		{
			get { return int.Parse(m_objData["lockAttBaseGold"].ToString()); }
		}
	  
		/// <summary>
		/// This getter does not combine the value with lockAttBaseGold; it only returns the stored
		/// integer.
		/// </summary>
		public int lockAttBaseGoldAdd
		{
			get { return int.Parse(m_objData["lockAttBaseGoldAdd"].ToString()); }
		}
	  
		public int expendItemId
		{
			get { return int.Parse(m_objData["expendItemId"].ToString()); }
		}
	  
		public int expendItemPrice
		{
			get { return int.Parse(m_objData["expendItemPrice"].ToString()); }
		}
	  
	}
}
