/*
 * Reads one skill effect row from the inherited m_objData store; all eleven columns are integers
 * parsed with int.Parse on each access.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CSkillEffectVO: ObjectVO
	{
		public CSkillEffectVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		public int effectType { get { return int.Parse(m_objData["effectType"].ToString() ); } }
		/// <summary>
		/// Each value column has its own ValueType column beside it, such as effectValueType with
		/// effectValue. The pair is returned raw and never combined here.
		/// </summary>
		public int effectValueType { get { return int.Parse(m_objData["effectValueType"].ToString() ); } }
		public int effectValue { get { return int.Parse(m_objData["effectValue"].ToString() ); } }
		public int hurtType { get { return int.Parse(m_objData["hurtType"].ToString() ); } }
		public int hurtValueType { get { return int.Parse(m_objData["hurtValueType"].ToString() ); } }
		public int hurtValue { get { return int.Parse(m_objData["hurtValue"].ToString() ); } }
		public int realHurtValueType { get { return int.Parse(m_objData["realHurtValueType"].ToString() ); } }
		public int realHurtValue { get { return int.Parse(m_objData["realHurtValue"].ToString() ); } }
		/// <summary>
		/// hurtSubValueType and hurtSubValue follow the same split, and each is parsed
		/// independently.
		/// </summary>
		public int hurtSubValueType { get { return int.Parse(m_objData["hurtSubValueType"].ToString() ); } }
		public int hurtSubValue { get { return int.Parse(m_objData["hurtSubValue"].ToString() ); } }
	}
}
