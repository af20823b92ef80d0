/*
 * One row of the fragment drop list: GhostDropWindow fills cmap from the map table and sets passed
 * when the stage id does not exceed the player's highest level.
 */
using game.modules.config.models.dbvo;

namespace game.modules.ghost.model.vo
{
	//------------------------------------------------------------
	//<T>掉落元神碎片的关卡：关卡配置与是否已通关。</T>
	//------------------------------------------------------------
	public class GhostDropGuanQiaVO
	{
		public CMapVO cmap;
		public bool passed;
	}
}
