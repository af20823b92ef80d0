/*
 * Exposes one role growth row from the inherited m_objData store. Every getter looks up its column
 * by name and parses it with int.Parse on each read, so values are never cached and a malformed
 * cell throws only when its property is read. The column set matches CPetUpgradeVO key for key,
 * but the two classes share no code.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CRoleUpgradeVO: ObjectVO
	{
		public CRoleUpgradeVO() {}
		/// <summary>
		/// preId is the only identifying column; there is no id property.
		/// </summary>
		public int preId { get { return int.Parse(m_objData["preId"].ToString() ); } }
		public int perLevelHp { get { return int.Parse(m_objData["perLevelHp"].ToString() ); } }
		/// <summary>
		/// Spelled preLevelMp rather than perLevelMp; the key string has to match the stored column
		/// exactly.
		/// </summary>
		public int preLevelMp { get { return int.Parse(m_objData["preLevelMp"].ToString() ); } }
		/// <summary>
		/// Min and Max attack values are returned separately, with no check that Min stays at or
		/// below Max.
		/// </summary>
		public int perLevelAtkMin { get { return int.Parse(m_objData["perLevelAtkMin"].ToString() ); } }
		public int perLevelAtkMax { get { return int.Parse(m_objData["perLevelAtkMax"].ToString() ); } }
		public int perLevelMcAtkMin { get { return int.Parse(m_objData["perLevelMcAtkMin"].ToString() ); } }
		public int perLevelMcAtkMax { get { return int.Parse(m_objData["perLevelMcAtkMax"].ToString() ); } }
		public int perLevelScAtkMin { get { return int.Parse(m_objData["perLevelScAtkMin"].ToString() ); } }
		public int perLevelScAtkMax { get { return int.Parse(m_objData["perLevelScAtkMax"].ToString() ); } }
		public int perLevelDefAtkMin { get { return int.Parse(m_objData["perLevelDefAtkMin"].ToString() ); } }
		public int perLevelDefAtkMax { get { return int.Parse(m_objData["perLevelDefAtkMax"].ToString() ); } }
		public int perLevelDefMcAtkMin { get { return int.Parse(m_objData["perLevelDefMcAtkMin"].ToString() ); } }
		public int perLevelDefMcAtkMax { get { return int.Parse(m_objData["perLevelDefMcAtkMax"].ToString() ); } }
		public int perLevelHit { get { return int.Parse(m_objData["perLevelHit"].ToString() ); } }
		public int perLevelDog { get { return int.Parse(m_objData["perLevelDog"].ToString() ); } }
		public int perLevelCri { get { return int.Parse(m_objData["perLevelCri"].ToString() ); } }
		public int perLevelTgs { get { return int.Parse(m_objData["perLevelTgs"].ToString() ); } }
		public int baseFightSpeed { get { return int.Parse(m_objData["baseFightSpeed"].ToString() ); } }
		public int perLevelCriHarm { get { return int.Parse(m_objData["perLevelCriHarm"].ToString() ); } }
	}
}
