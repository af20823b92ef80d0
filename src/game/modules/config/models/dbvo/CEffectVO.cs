/*
 * Exposes one effect row with main and sub type, an integer effect value and a name string, each
 * read from m_objData on every access.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CEffectVO : ObjectVO
	{
		public CEffectVO ()
		{	
		}
	  
		public int id
		{
			get { return int.Parse(m_objData["id"].ToString()); }
		}
	  
		public int mainType
		{
			get { return int.Parse(m_objData["mainType"].ToString()); }
		}
	  
		public int subType
		{
			get { return int.Parse(m_objData["subType"].ToString()); }
		}
	  
		public int effectValue
		{
			get { return int.Parse(m_objData["effectValue"].ToString()); }
		}
	  
		public string effectName
		{
			get { return m_objData["effectName"].ToString(); }
		}
	  
	}
}
