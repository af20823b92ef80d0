/*
 * Exposes one config record from the inherited m_objData as integer properties: three item-id
 * columns, each paired with a multiple column, plus two probability-named columns. Every getter
 * looks its key up and runs int.Parse on the value's text on each read.
 */
using game.common.vo;


namespace game.modules.config.models.dbvo
{
	public class CStrengthenExpendVO : ObjectVO
	{
		public CStrengthenExpendVO()
		{
		}

		public int  id
		{
		    get
		    {
		        return int.Parse(m_objData["id"].ToString());
		    }
		}

		public int  expendItemId
		{
			get
			{
				return int.Parse(m_objData["expendItemId"].ToString());
			}
		}

		public int  levelItemNumMultiple
		{
			get
			{
				return int.Parse(m_objData["levelItemNumMultiple"].ToString());
			}
		}

		public int  expendItemId1
		{
			get
			{
				return int.Parse(m_objData["expendItemId1"].ToString());
			}
		}

		public int  levelItemNumMultiple1
		{
			get
			{
				return int.Parse(m_objData["levelItemNumMultiple1"].ToString());
			}
		}

		public int  expendItemId2
		{
			get
			{
				return int.Parse(m_objData["expendItemId2"].ToString());
			}
		}

		public int  levelItemNumMultiple2
		{
			get
			{
				return int.Parse(m_objData["levelItemNumMultiple2"].ToString());
			}
		}

		/// <summary>
		/// probSuccees and probFaildAdd are plain ints; no range such as 0 to 100 is enforced here.
		/// </summary>
		public int  probSuccees
		{
			get
			{
				return int.Parse(m_objData["probSuccees"].ToString());
			}
		}

		public int  probFaildAdd
		{
		    get
		    {
		        return int.Parse(m_objData["probFaildAdd"].ToString());
		    }
		}
	}
}
