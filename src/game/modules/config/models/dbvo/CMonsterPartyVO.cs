/*
 * Exposes one monster party row from the inherited m_objData store as typed read-only properties.
 * Each getter looks up its column by name, takes the ToString text and parses it with int.Parse on
 * every read, so nothing is cached.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CMonsterPartyVO: ObjectVO
	{
		public CMonsterPartyVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		public int fightNum { get { return int.Parse(m_objData["fightNum"].ToString() ); } }
		public int exp { get { return int.Parse(m_objData["exp"].ToString() ); } }
		public int money { get { return int.Parse(m_objData["money"].ToString() ); } }
		public int skillPoints { get { return int.Parse(m_objData["skillPoints"].ToString() ); } }
		public int lootGroupId { get { return int.Parse(m_objData["lootGroupId"].ToString() ); } }
		/// <summary>
		/// Each of the six slot columns is parsed on its own, so a malformed slot only throws when
		/// that property is read.
		/// </summary>
		public int monsterId1 { get { return int.Parse(m_objData["monsterId1"].ToString() ); } }
		public int monsterId2 { get { return int.Parse(m_objData["monsterId2"].ToString() ); } }
		public int monsterId3 { get { return int.Parse(m_objData["monsterId3"].ToString() ); } }
		public int monsterId4 { get { return int.Parse(m_objData["monsterId4"].ToString() ); } }
		public int monsterId5 { get { return int.Parse(m_objData["monsterId5"].ToString() ); } }
		public int monsterId6 { get { return int.Parse(m_objData["monsterId6"].ToString() ); } }
	}
}
