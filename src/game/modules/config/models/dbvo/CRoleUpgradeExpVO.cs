/*
 * Reads one row that pairs an id with an exp value, both parsed with int.Parse.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CRoleUpgradeExpVO: ObjectVO
	{
		public CRoleUpgradeExpVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		public int exp { get { return int.Parse(m_objData["exp"].ToString() ); } }
	}
}
