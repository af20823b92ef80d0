/*
 * Exposes one campaign row: id and openLevel parsed as integers, and name, res and icon returned
 * as the stored text.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CCampaginVO : ObjectVO
	{
		public CCampaginVO ()
		{	
		}
	  
		public int id
		{
			get { return int.Parse(m_objData["id"].ToString()); }
		}
	  
		public string name
		{
			get { return m_objData["name"].ToString(); }
		}
	  
		public int openLevel
		{
			get { return int.Parse(m_objData["openLevel"].ToString()); }
		}
	  
		public string res
		{
			get { return m_objData["res"].ToString(); }
		}
	  
		public string icon
		{
			get { return m_objData["icon"].ToString(); }
		}
	  
	}
}
