/*
 * Exposes one activity award row (ranking bounds, money, gold, athletic points and an item with
 * its quality and count) as typed getters that read m_objData by key.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CActivityAwardVO : ObjectVO
	{
		public CActivityAwardVO ()
		{	
		}
	  
		/// <summary>
		/// Each int getter reparses its text on every call; a missing key makes ToString throw
		/// NullReferenceException, and text such as 1.5 throws FormatException.
		/// </summary>
		public int id
		{
			get { return int.Parse(m_objData["id"].ToString()); }
		}
	  
		public int arenaType
		{
			get { return int.Parse(m_objData["arenaType"].ToString()); }
		}
	  
		public int rank
		{
			get { return int.Parse(m_objData["rank"].ToString()); }
		}
	  
		public int rankingLow
		{
			get { return int.Parse(m_objData["rankingLow"].ToString()); }
		}
	  
		public int rankingMax
		{
			get { return int.Parse(m_objData["rankingMax"].ToString()); }
		}
	  
		public int money
		{
			get { return int.Parse(m_objData["money"].ToString()); }
		}
	  
		public int gold
		{
			get { return int.Parse(m_objData["gold"].ToString()); }
		}
	  
		public int athleticPoint
		{
			get { return int.Parse(m_objData["athleticPoint"].ToString()); }
		}
	  
		public int itemTempletId
		{
			get { return int.Parse(m_objData["itemTempletId"].ToString()); }
		}
	  
		public int itemQuailty
		{
			get { return int.Parse(m_objData["itemQuailty"].ToString()); }
		}
	  
		public int itemCounts
		{
			get { return int.Parse(m_objData["itemCounts"].ToString()); }
		}
	  
	}
}
