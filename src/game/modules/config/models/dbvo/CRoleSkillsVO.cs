/*
 * Reads one role skill row from the inherited m_objData store, parsing skillNum and ten skill
 * columns with int.Parse on each access.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CRoleSkillsVO: ObjectVO
	{
		public CRoleSkillsVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		/// <summary>
		/// skillNum is a separate column, and nothing here limits which of skill1 to skill10 are
		/// read. Each of the ten slots must hold integer text to be read without an exception.
		/// </summary>
		public int skillNum { get { return int.Parse(m_objData["skillNum"].ToString() ); } }
		public int skill1 { get { return int.Parse(m_objData["skill1"].ToString() ); } }
		public int skill2 { get { return int.Parse(m_objData["skill2"].ToString() ); } }
		public int skill3 { get { return int.Parse(m_objData["skill3"].ToString() ); } }
		public int skill4 { get { return int.Parse(m_objData["skill4"].ToString() ); } }
		public int skill5 { get { return int.Parse(m_objData["skill5"].ToString() ); } }
		public int skill6 { get { return int.Parse(m_objData["skill6"].ToString() ); } }
		public int skill7 { get { return int.Parse(m_objData["skill7"].ToString() ); } }
		public int skill8 { get { return int.Parse(m_objData["skill8"].ToString() ); } }
		public int skill9 { get { return int.Parse(m_objData["skill9"].ToString() ); } }
		public int skill10 { get { return int.Parse(m_objData["skill10"].ToString() ); } }
	}
}
