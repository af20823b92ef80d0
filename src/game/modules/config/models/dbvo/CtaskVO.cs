/*
 * Exposes one config record held in the inherited m_objData as typed read-only int properties.
 * Every getter looks up its column by a fixed key string, calls ToString on the stored object and
 * parses that text, so nothing is cached and each read repeats the lookup and the parse.
 */
using game.common.vo;


namespace game.modules.config.models.dbvo
{
	public class CtaskVO : ObjectVO
	{
		public CtaskVO()
		{
		}

		public int  id
		{
		    get
		    {
		        // int.Parse accepts only whole-number text in int range: "7" gives 7, but "7.0"
		        // throws FormatException and "3000000000" throws OverflowException.
		        return int.Parse(m_objData["id"].ToString());
		    }
		}

		public int  enabled
		{
			get
			{
				return int.Parse(m_objData["enabled"].ToString());
			}
		}

		public int  taskType
		{
			get
			{
				return int.Parse(m_objData["taskType"].ToString());
			}
		}

		public int  taskMainId
		{
			get
			{
				return int.Parse(m_objData["taskMainId"].ToString());
			}
		}

		public int  taskStartSubId
		{
			get
			{
				return int.Parse(m_objData["taskStartSubId"].ToString());
			}
		}

		public int  taskSteps
		{
			get
			{
				return int.Parse(m_objData["taskSteps"].ToString());
			}
		}

		public int  repeated
		{
			get
			{
				return int.Parse(m_objData["repeated"].ToString());
			}
		}

		public int  noviceSevenDay
		{
			get
			{
				return int.Parse(m_objData["noviceSevenDay"].ToString());
			}
		}

		public int  repeatedPersist
		{
			get
			{
				return int.Parse(m_objData["repeatedPersist"].ToString());
			}
		}

		public int  taskAcceptType
		{
			get
			{
				return int.Parse(m_objData["taskAcceptType"].ToString());
			}
		}

		public int  taskAcceptValue
		{
		    get
		    {
		        return int.Parse(m_objData["taskAcceptValue"].ToString());
		    }
		}
	}
}
