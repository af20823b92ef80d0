/*
 * Reads one random name row: id is parsed as an int, and familyName and name are returned as text
 * without being joined.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CRandomNameVO: ObjectVO
	{
		public CRandomNameVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		public string familyName { get { return m_objData["familyName"].ToString(); } }
		public string name { get { return m_objData["name"].ToString(); } }
	}
}
