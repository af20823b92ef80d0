/*
 * Exposes one config record from the inherited m_objData as nine integer and three text
 * properties, looking up and converting each column on demand with no caching.
 */
using game.common.vo;


namespace game.modules.config.models.dbvo
{
	public class CTeamFightVO : ObjectVO
	{
		public CTeamFightVO()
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
		/// The three MonsterParty columns and suggestFight1 to suggestFight3 are parallel sets of
		/// three ints, matched by name only and not by any lookup in this class.
		/// </summary>
		public int  simpleMonsterParty
		{
			get
			{
				return int.Parse(m_objData["simpleMonsterParty"].ToString());
			}
		}

		public int  generalMonsterParty
		{
			get
			{
				return int.Parse(m_objData["generalMonsterParty"].ToString());
			}
		}

		public int  difficultyMonsterParty
		{
			get
			{
				return int.Parse(m_objData["difficultyMonsterParty"].ToString());
			}
		}

		public int  fightLevel
		{
			get
			{
				return int.Parse(m_objData["fightLevel"].ToString());
			}
		}

		public int  suggestFight1
		{
			get
			{
				return int.Parse(m_objData["suggestFight1"].ToString());
			}
		}

		public int  suggestFight2
		{
			get
			{
				return int.Parse(m_objData["suggestFight2"].ToString());
			}
		}

		public int  suggestFight3
		{
			get
			{
				return int.Parse(m_objData["suggestFight3"].ToString());
			}
		}

		/// <summary>
		/// reward1 to reward3 are raw text; any list or id format inside them is not parsed here.
		/// </summary>
		public string  reward1
		{
			get
			{
				return m_objData["reward1"].ToString();
			}
		}

		public string  reward2
		{
			get
			{
				return m_objData["reward2"].ToString();
			}
		}

		public string  reward3
		{
			get
			{
				return m_objData["reward3"].ToString();
			}
		}

		public int  stageID
		{
		    get
		    {
		        return int.Parse(m_objData["stageID"].ToString());
		    }
		}
	}
}
