/*
 * Exposes one config record from the inherited m_objData as eight integer properties, each parsed
 * from the stored value's text on every read.
 */
using game.common.vo;


namespace game.modules.config.models.dbvo
{
	public class CWingTempleteVO : ObjectVO
	{
		public CWingTempleteVO()
		{
		}

		public int  id
		{
		    get
		    {
		        return int.Parse(m_objData["id"].ToString());
		    }
		}

		public int  wingLevel
		{
			get
			{
				return int.Parse(m_objData["wingLevel"].ToString());
			}
		}

		public int  wingExp
		{
			get
			{
				return int.Parse(m_objData["wingExp"].ToString());
			}
		}

		public int  wingAddAttributeGroupId
		{
			get
			{
				return int.Parse(m_objData["wingAddAttributeGroupId"].ToString());
			}
		}

		/// <summary>
		/// actWingSkinId is parsed as an int just like CWingSkinVO.id, but this class does not
		/// fetch that record.
		/// </summary>
		public int  actWingSkinId
		{
			get
			{
				return int.Parse(m_objData["actWingSkinId"].ToString());
			}
		}

		public int  eatItemId
		{
			get
			{
				return int.Parse(m_objData["eatItemId"].ToString());
			}
		}

		public int  itemExp
		{
			get
			{
				return int.Parse(m_objData["itemExp"].ToString());
			}
		}

		public int  maxLevel
		{
		    get
		    {
		        return int.Parse(m_objData["maxLevel"].ToString());
		    }
		}
	}
}
