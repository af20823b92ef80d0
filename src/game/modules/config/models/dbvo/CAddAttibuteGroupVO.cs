/*
 * Exposes one added-attribute group row as int getters that parse the stored text from m_objData
 * on each access; min and max values are returned as stored, with no check on their order.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CAddAttibuteGroupVO : ObjectVO
	{
		public CAddAttibuteGroupVO ()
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
	  
		public int haveTwoValue
		{
			get { return int.Parse(m_objData["haveTwoValue"].ToString()); }
		}
	  
		public int attMinValue
		{
			get { return int.Parse(m_objData["attMinValue"].ToString()); }
		}
	  
		public int attMaxValue
		{
			get { return int.Parse(m_objData["attMaxValue"].ToString()); }
		}
	  
		public int orNumber
		{
			get { return int.Parse(m_objData["orNumber"].ToString()); }
		}
	  
	}
}
