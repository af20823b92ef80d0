/*
 * Exposes one config record from the inherited m_objData as eight integer and four text
 * properties, converting each column on demand with no caching.
 */
using game.common.vo;


namespace game.modules.config.models.dbvo
{
	public class CWorldEventsVO : ObjectVO
	{
		public CWorldEventsVO()
		{
		}

		public int  id
		{
		    get
		    {
		        return int.Parse(m_objData["id"].ToString());
		    }
		}

		public int  eventStartType
		{
			get
			{
				return int.Parse(m_objData["eventStartType"].ToString());
			}
		}

		public int  useTimeExtent
		{
			get
			{
				return int.Parse(m_objData["useTimeExtent"].ToString());
			}
		}

		/// <summary>
		/// startDate, startTime, endDate and endTime are returned as raw text, not as DateTime
		/// values; no date or time format is checked here, so parsing and validation fall to
		/// whoever reads them.
		/// </summary>
		public string  startDate
		{
			get
			{
				return m_objData["startDate"].ToString();
			}
		}

		public string  startTime
		{
			get
			{
				return m_objData["startTime"].ToString();
			}
		}

		public string  endDate
		{
			get
			{
				return m_objData["endDate"].ToString();
			}
		}

		public string  endTime
		{
			get
			{
				return m_objData["endTime"].ToString();
			}
		}

		public int  eventMainType
		{
			get
			{
				return int.Parse(m_objData["eventMainType"].ToString());
			}
		}

		public int  eventMainValue
		{
			get
			{
				return int.Parse(m_objData["eventMainValue"].ToString());
			}
		}

		public int  eventSubType
		{
			get
			{
				return int.Parse(m_objData["eventSubType"].ToString());
			}
		}

		public int  eventSubValue
		{
			get
			{
				return int.Parse(m_objData["eventSubValue"].ToString());
			}
		}

		/// <summary>
		/// Looked up under the key string resouceId exactly as written.
		/// </summary>
		public int  resouceId
		{
		    get
		    {
		        return int.Parse(m_objData["resouceId"].ToString());
		    }
		}
	}
}
