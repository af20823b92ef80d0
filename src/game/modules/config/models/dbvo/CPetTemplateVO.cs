/*
 * Reads one pet template row from the inherited m_objData store. Numeric columns are parsed with
 * int.Parse on every access, and name, icon, pkg, avatar and dropFromGuanQi are returned as text.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CPetTemplateVO: ObjectVO
	{
		public CPetTemplateVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		public string name { get { return m_objData["name"].ToString(); } }
		public int profession { get { return int.Parse(m_objData["profession"].ToString() ); } }
		public int quality { get { return int.Parse(m_objData["quality"].ToString() ); } }
		public int resolveGetPetSoul { get { return int.Parse(m_objData["resolveGetPetSoul"].ToString() ); } }
		public int compoundNeedItem { get { return int.Parse(m_objData["compoundNeedItem"].ToString() ); } }
		public int compoundNeedCounts { get { return int.Parse(m_objData["compoundNeedCounts"].ToString() ); } }
		public string icon { get { return m_objData["icon"].ToString(); } }
		public string pkg { get { return m_objData["pkg"].ToString(); } }
		public string avatar { get { return m_objData["avatar"].ToString(); } }
		/// <summary>
		/// dropFromGuanQi is read as a string, so whatever list or format it holds is not split or
		/// checked here.
		/// </summary>
		public string dropFromGuanQi { get { return m_objData["dropFromGuanQi"].ToString(); } }
	}
}
