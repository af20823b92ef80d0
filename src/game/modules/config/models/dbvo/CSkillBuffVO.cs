/*
 * Exposes one buff row from the inherited m_objData store, keyed by buffId rather than id. Numeric
 * columns are parsed with int.Parse on each access, and buffName, buffDes, buffEffectResource and
 * buffIcon return the stored text.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CSkillBuffVO: ObjectVO
	{
		public CSkillBuffVO() {}
		public int buffId { get { return int.Parse(m_objData["buffId"].ToString() ); } }
		public string buffName { get { return m_objData["buffName"].ToString(); } }
		public string buffDes { get { return m_objData["buffDes"].ToString(); } }
		public int mainType { get { return int.Parse(m_objData["mainType"].ToString() ); } }
		public int subType { get { return int.Parse(m_objData["subType"].ToString() ); } }
		public int attType { get { return int.Parse(m_objData["attType"].ToString() ); } }
		/// <summary>
		/// valueType and value are separate columns. Nothing here decides how value is applied; it
		/// is handed back as the stored integer.
		/// </summary>
		public int valueType { get { return int.Parse(m_objData["valueType"].ToString() ); } }
		public int value { get { return int.Parse(m_objData["value"].ToString() ); } }
		public int specialValue { get { return int.Parse(m_objData["specialValue"].ToString() ); } }
		public int targetType { get { return int.Parse(m_objData["targetType"].ToString() ); } }
		/// <summary>
		/// The key is spelled surviceTraceCD and must match the stored column.
		/// </summary>
		public int surviceTraceCD { get { return int.Parse(m_objData["surviceTraceCD"].ToString() ); } }
		public int maxStack { get { return int.Parse(m_objData["maxStack"].ToString() ); } }
		public int buffEffectID { get { return int.Parse(m_objData["buffEffectID"].ToString() ); } }
		public string buffEffectResource { get { return m_objData["buffEffectResource"].ToString(); } }
		public string buffIcon { get { return m_objData["buffIcon"].ToString(); } }
	}
}
