/*
 * Exposes one config record from the inherited m_objData: id and the two attribute columns are
 * parsed with int.Parse on each read, while name, resourceName and unlockDesc are returned as raw
 * text.
 */
using game.common.vo;


namespace game.modules.config.models.dbvo
{
	public class CWingSkinVO : ObjectVO
	{
		public CWingSkinVO()
		{
		}

		public int  id
		{
		    get
		    {
		        return int.Parse(m_objData["id"].ToString());
		    }
		}

		public int  specialAttributeType
		{
			get
			{
				return int.Parse(m_objData["specialAttributeType"].ToString());
			}
		}

		public int  specialAttributeValue
		{
			get
			{
				return int.Parse(m_objData["specialAttributeValue"].ToString());
			}
		}

		public string  name
		{
			get
			{
				return m_objData["name"].ToString();
			}
		}

		public string  resourceName
		{
			get
			{
				return m_objData["resourceName"].ToString();
			}
		}

		public string  unlockDesc
		{
		    get
		    {
		        return m_objData["unlockDesc"].ToString();
		    }
		}
	}
}
