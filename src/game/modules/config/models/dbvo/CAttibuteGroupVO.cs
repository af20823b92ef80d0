/*
 * Exposes one attribute group row (group, attribute type, value, max value and odds) as int
 * getters that parse m_objData text on each access.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CAttibuteGroupVO : ObjectVO
	{
		public CAttibuteGroupVO ()
		{	
		}
	  
		public int id
		{
			get { return int.Parse(m_objData["id"].ToString()); }
		}
	  
		public int groupId
		{
			get { return int.Parse(m_objData["groupId"].ToString()); }
		}
	  
		public int attributeType
		{
			get { return int.Parse(m_objData["attributeType"].ToString()); }
		}
	  
		public int attributeValue
		{
			get { return int.Parse(m_objData["attributeValue"].ToString()); }
		}
	  
		public int attributeValueMax
		{
			get { return int.Parse(m_objData["attributeValueMax"].ToString()); }
		}
	  
		public int odds
		{
			get { return int.Parse(m_objData["odds"].ToString()); }
		}
	  
	}
}
