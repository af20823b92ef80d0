/*
 * Exposes one battle time row as int getters parsed from m_objData on each access; miniTime and
 * maxTime are neither compared nor clamped here.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CBattleTimeVO : ObjectVO
	{
		public CBattleTimeVO ()
		{	
		}
	  
		public int id
		{
			get { return int.Parse(m_objData["id"].ToString()); }
		}
	  
		public int baseRounds
		{
			get { return int.Parse(m_objData["baseRounds"].ToString()); }
		}
	  
		public int baseTime
		{
			get { return int.Parse(m_objData["baseTime"].ToString()); }
		}
	  
		public int miniTime
		{
			get { return int.Parse(m_objData["miniTime"].ToString()); }
		}
	  
		public int maxTime
		{
			get { return int.Parse(m_objData["maxTime"].ToString()); }
		}
	  
		public int addByDead
		{
			get { return int.Parse(m_objData["addByDead"].ToString()); }
		}
	  
	}
}
