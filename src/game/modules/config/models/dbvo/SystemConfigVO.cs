/*
 * Exposes one config record's four integer columns from the inherited m_objData; each getter
 * parses the stored value's text with int.Parse on every read, so non-numeric data throws only at
 * read time.
 */
using game.common.vo;


namespace game.modules.config.models.dbvo
{
	public class CSystemConfigVO : ObjectVO
	{
		public CSystemConfigVO()
		{
		}

		public int  id
		{
		    get
		    {
		        return int.Parse(m_objData["id"].ToString());
		    }
		}

		public int  systemId
		{
			get
			{
				return int.Parse(m_objData["systemId"].ToString());
			}
		}

		public int  canUseTimes
		{
			get
			{
				return int.Parse(m_objData["canUseTimes"].ToString());
			}
		}

		public int  freeTimes
		{
		    get
		    {
		        return int.Parse(m_objData["freeTimes"].ToString());
		    }
		}
	}
}
