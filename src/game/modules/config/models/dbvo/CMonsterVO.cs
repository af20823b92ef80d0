/*
 * Presents one monster row from the inherited m_objData store through typed getters that read
 * their column by name on every access. Numeric columns go through ToString and int.Parse, so text
 * such as "1.5" or an empty cell throws FormatException, and a number past the int range throws
 * OverflowException. name, packName and iconId return the ToString text unchanged.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CMonsterVO: ObjectVO
	{
		public CMonsterVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		/// <summary>
		/// Unlike the numeric getters, nothing is parsed here, so a numeric-looking stored value
		/// comes back as its text.
		/// </summary>
		public string name { get { return m_objData["name"].ToString(); } }
		/// <summary>
		/// isBoss is exposed as an int rather than a bool, so the raw stored number is what is
		/// returned.
		/// </summary>
		public int isBoss { get { return int.Parse(m_objData["isBoss"].ToString() ); } }
		public int profession { get { return int.Parse(m_objData["profession"].ToString() ); } }
		public int level { get { return int.Parse(m_objData["level"].ToString() ); } }
		public int hp { get { return int.Parse(m_objData["hp"].ToString() ); } }
		public int mp { get { return int.Parse(m_objData["mp"].ToString() ); } }
		public int attack { get { return int.Parse(m_objData["attack"].ToString() ); } }
		public int attack_def { get { return int.Parse(m_objData["attack_def"].ToString() ); } }
		public int mc_attack { get { return int.Parse(m_objData["mc_attack"].ToString() ); } }
		public int mc_attack_def { get { return int.Parse(m_objData["mc_attack_def"].ToString() ); } }
		public int sc_attack { get { return int.Parse(m_objData["sc_attack"].ToString() ); } }
		public int hit { get { return int.Parse(m_objData["hit"].ToString() ); } }
		public int dodge { get { return int.Parse(m_objData["dodge"].ToString() ); } }
		public int cri { get { return int.Parse(m_objData["cri"].ToString() ); } }
		public int toughness { get { return int.Parse(m_objData["toughness"].ToString() ); } }
		public int criHarm { get { return int.Parse(m_objData["criHarm"].ToString() ); } }
		public int immuneBuffId { get { return int.Parse(m_objData["immuneBuffId"].ToString() ); } }
		public int monsterSkillGroup { get { return int.Parse(m_objData["monsterSkillGroup"].ToString() ); } }
		public string packName { get { return m_objData["packName"].ToString(); } }
		public string iconId { get { return m_objData["iconId"].ToString(); } }
	}
}
