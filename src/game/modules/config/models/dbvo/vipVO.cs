/*
 * Exposes one config record from the inherited m_objData as 13 integer properties and one text
 * property. Int getters run int.Parse on the stored value's text at every read, and description
 * returns it unparsed, so bad data shows up only when the affected property is read.
 */
using game.common.vo;


namespace game.modules.config.models.dbvo
{
	public class CvipVO : ObjectVO
	{
		public CvipVO()
		{
		}

		public int  id
		{
		    get
		    {
		        return int.Parse(m_objData["id"].ToString());
		    }
		}

		/// <summary>
		/// vipExp is a single int per record; no comparison with other records happens here.
		/// </summary>
		public int  vipExp
		{
			get
			{
				return int.Parse(m_objData["vipExp"].ToString());
			}
		}

		public int  fastFight
		{
			get
			{
				return int.Parse(m_objData["fastFight"].ToString());
			}
		}

		public int  buyMoney
		{
			get
			{
				return int.Parse(m_objData["buyMoney"].ToString());
			}
		}

		public int  fightBoss
		{
			get
			{
				return int.Parse(m_objData["fightBoss"].ToString());
			}
		}

		public int  fightArena
		{
			get
			{
				return int.Parse(m_objData["fightArena"].ToString());
			}
		}

		public int  goldShopRefresh
		{
			get
			{
				return int.Parse(m_objData["goldShopRefresh"].ToString());
			}
		}

		public int  resetFightPower
		{
			get
			{
				return int.Parse(m_objData["resetFightPower"].ToString());
			}
		}

		public int  worldBossWish
		{
			get
			{
				return int.Parse(m_objData["worldBossWish"].ToString());
			}
		}

		public int  worldBossRevive
		{
			get
			{
				return int.Parse(m_objData["worldBossRevive"].ToString());
			}
		}

		public int  openDinner
		{
			get
			{
				return int.Parse(m_objData["openDinner"].ToString());
			}
		}

		public int  minerCounts
		{
			get
			{
				return int.Parse(m_objData["minerCounts"].ToString());
			}
		}

		/// <summary>
		/// minerCD is a bare int with no time unit attached here.
		/// </summary>
		public int  minerCD
		{
			get
			{
				return int.Parse(m_objData["minerCD"].ToString());
			}
		}

		public string  description
		{
		    get
		    {
		        return m_objData["description"].ToString();
		    }
		}
	}
}
