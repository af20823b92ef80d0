/*
 * Plain data for one upgrade cost line: display name, icon and quality, the counts needed and
 * owned, and the equipment row in cdata.
 */
using game.modules.config.models.dbvo;

namespace game.modules.ghost.model.vo
{
	//------------------------------------------------------------
	//<T>升品消耗的一项：银币、道具（cdata）或同名元神。</T>
	//------------------------------------------------------------
	public class GhostUpgradeCostItemVO
	{
		public string name;
		public string icon;
		public int quality;
		public int countsNeed;
		public int countsOwn;
		public CEquipmentVO cdata;
	}
}
