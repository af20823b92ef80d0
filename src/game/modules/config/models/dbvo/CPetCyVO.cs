/*
 * Exposes one CPetCyVO row from the inherited m_objData store as read-only properties that look up
 * their column by name and reparse it on every read. Integer columns use int.Parse on the ToString
 * text, so a blank or decimal cell throws when its property is read. upgradeDescription is passed
 * through as text. Flat add values and their Percent counterparts are separate columns, and
 * nothing here combines them.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CPetCyVO: ObjectVO
	{
		public CPetCyVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		/// <summary>
		/// petTempletId and cyLevel are independent columns; nothing here checks cyLevel against
		/// maxLevel.
		/// </summary>
		public int petTempletId { get { return int.Parse(m_objData["petTempletId"].ToString() ); } }
		public int cyLevel { get { return int.Parse(m_objData["cyLevel"].ToString() ); } }
		public int maxLevel { get { return int.Parse(m_objData["maxLevel"].ToString() ); } }
		public string upgradeDescription { get { return m_objData["upgradeDescription"].ToString(); } }
		public int addHp { get { return int.Parse(m_objData["addHp"].ToString() ); } }
		public int addMp { get { return int.Parse(m_objData["addMp"].ToString() ); } }
		public int addAttack { get { return int.Parse(m_objData["addAttack"].ToString() ); } }
		public int addAtkDef { get { return int.Parse(m_objData["addAtkDef"].ToString() ); } }
		public int addMcDef { get { return int.Parse(m_objData["addMcDef"].ToString() ); } }
		public int addCri { get { return int.Parse(m_objData["addCri"].ToString() ); } }
		public int addDodge { get { return int.Parse(m_objData["addDodge"].ToString() ); } }
		public int addAtcLuck { get { return int.Parse(m_objData["addAtcLuck"].ToString() ); } }
		/// <summary>
		/// Percent columns are returned as the stored integers, with no scaling applied here.
		/// </summary>
		public int addHpPercent { get { return int.Parse(m_objData["addHpPercent"].ToString() ); } }
		public int addMpPercent { get { return int.Parse(m_objData["addMpPercent"].ToString() ); } }
		public int addAttackPercent { get { return int.Parse(m_objData["addAttackPercent"].ToString() ); } }
		public int addAtkDefPercent { get { return int.Parse(m_objData["addAtkDefPercent"].ToString() ); } }
		public int addMcDefPercent { get { return int.Parse(m_objData["addMcDefPercent"].ToString() ); } }
		public int addCriPercent { get { return int.Parse(m_objData["addCriPercent"].ToString() ); } }
		public int addDodgePercent { get { return int.Parse(m_objData["addDodgePercent"].ToString() ); } }
		public int addAtcLuckPercent { get { return int.Parse(m_objData["addAtcLuckPercent"].ToString() ); } }
		public int cyUpNeedMoney { get { return int.Parse(m_objData["cyUpNeedMoney"].ToString() ); } }
		/// <summary>
		/// Item ids and item counts are separate columns numbered 1 and 2; nothing here ties an id
		/// to its count.
		/// </summary>
		public int cyUpNeedItem1 { get { return int.Parse(m_objData["cyUpNeedItem1"].ToString() ); } }
		public int cyUpNeedItem2 { get { return int.Parse(m_objData["cyUpNeedItem2"].ToString() ); } }
		public int cyUpNeedItemCount1 { get { return int.Parse(m_objData["cyUpNeedItemCount1"].ToString() ); } }
		public int cyUpNeedItemCount2 { get { return int.Parse(m_objData["cyUpNeedItemCount2"].ToString() ); } }
		public int cyUpNeedPetCount { get { return int.Parse(m_objData["cyUpNeedPetCount"].ToString() ); } }
		/// <summary>
		/// Skill ids are parsed like every other numeric column, with one lookup on each access.
		/// </summary>
		public int normalSkill { get { return int.Parse(m_objData["normalSkill"].ToString() ); } }
		public int spSkill { get { return int.Parse(m_objData["spSkill"].ToString() ); } }
	}
}
