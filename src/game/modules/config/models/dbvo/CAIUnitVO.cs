/*
 * Exposes one AI unit row as read-only values: each getter looks up its key in m_objData and
 * converts the value on every access, with int fields parsed by int.Parse.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CAIUnitVO : ObjectVO
	{
		public CAIUnitVO ()
		{	
		}
	  
		public string icon
		{
			get { return m_objData["icon"].ToString(); }
		}
	  
		public int hp
		{
			get { return int.Parse(m_objData["hp"].ToString()); }
		}
	  
		public int attp
		{
			get { return int.Parse(m_objData["attp"].ToString()); }
		}
	  
		public int id
		{
			get { return int.Parse(m_objData["id"].ToString()); }
		}
	  
		public int exp
		{
			get { return int.Parse(m_objData["exp"].ToString()); }
		}
	  
		public int defp
		{
			get { return int.Parse(m_objData["defp"].ToString()); }
		}
	  
		public int mp
		{
			get { return int.Parse(m_objData["mp"].ToString()); }
		}
	  
	}
}
