/*
 * Exposes one config record from the inherited m_objData as 13 integer properties, each parsed
 * from the stored value's text with int.Parse every time it is read.
 */
using game.common.vo;


namespace game.modules.config.models.dbvo
{
	public class CSystemExpendVO : ObjectVO
	{
		public CSystemExpendVO()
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

		public int  expendAddStartTimes
		{
			get
			{
				return int.Parse(m_objData["expendAddStartTimes"].ToString());
			}
		}

		public int  expendAddBaseTime
		{
			get
			{
				return int.Parse(m_objData["expendAddBaseTime"].ToString());
			}
		}

		/// <summary>
		/// expendType1, expendValue1 and expendAddBase1 form one group and the columns ending in 2
		/// a parallel one; this class applies no formula to either and returns each column's raw
		/// number.
		/// </summary>
		public int  expendType1
		{
			get
			{
				return int.Parse(m_objData["expendType1"].ToString());
			}
		}

		public int  expendValue1
		{
			get
			{
				return int.Parse(m_objData["expendValue1"].ToString());
			}
		}

		public int  expendAddBase1
		{
			get
			{
				return int.Parse(m_objData["expendAddBase1"].ToString());
			}
		}

		public int  expendType2
		{
			get
			{
				return int.Parse(m_objData["expendType2"].ToString());
			}
		}

		public int  expendValue2
		{
			get
			{
				return int.Parse(m_objData["expendValue2"].ToString());
			}
		}

		public int  expendAddBase2
		{
			get
			{
				return int.Parse(m_objData["expendAddBase2"].ToString());
			}
		}

		/// <summary>
		/// The item group has a base count and an added base but, unlike the two groups above, no
		/// type column.
		/// </summary>
		public int  expendItemId
		{
			get
			{
				return int.Parse(m_objData["expendItemId"].ToString());
			}
		}

		public int  expendItemNumBase
		{
			get
			{
				return int.Parse(m_objData["expendItemNumBase"].ToString());
			}
		}

		public int  expendAddItemBase
		{
		    get
		    {
		        return int.Parse(m_objData["expendAddItemBase"].ToString());
		    }
		}
	}
}
