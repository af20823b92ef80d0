/*
 * Exposes one config record from the inherited m_objData as six integer and three text properties,
 * converting each column on every read.
 */
using game.common.vo;


namespace game.modules.config.models.dbvo
{
	public class CactivityVO : ObjectVO
	{

		public CactivityVO()
		{
		}
		
		public int  id
		{
		    get
		    {
		        return int.Parse(m_objData["id"].ToString());
		    }
		}

		
		public int  activityType
		{
			get
			{
				return int.Parse(m_objData["activityType"].ToString());
			}
		}

		
		/// <summary>
		/// enabled is an int, not a bool, so any whole number parses.
		/// </summary>
		public int  enabled
		{
			get
			{
				return int.Parse(m_objData["enabled"].ToString());
			}
		}

		
		/// <summary>
		/// startTime, overTime and endTime are kept as unparsed text, and their order is not
		/// checked.
		/// </summary>
		public string  startTime
		{
			get
			{
				return m_objData["startTime"].ToString();
			}
		}

		
		public string  overTime
		{
			get
			{
				return m_objData["overTime"].ToString();
			}
		}

		
		public string  endTime
		{
			get
			{
				return m_objData["endTime"].ToString();
			}
		}

		
		public int  rankingAwardType
		{
			get
			{
				return int.Parse(m_objData["rankingAwardType"].ToString());
			}
		}

		
		public int  rankingBase
		{
			get
			{
				return int.Parse(m_objData["rankingBase"].ToString());
			}
		}
		
		public int  awardType
		{
		    get
		    {
		        return int.Parse(m_objData["awardType"].ToString());
		    }
		}
	}
}
