/*
 * Display data for one recruit or exchange result. Callers fill it, and the result window's list
 * shows it.
 */
namespace game.modules.ghost.model.vo
{
	//------------------------------------------------------------
	//<T>召唤/兑换所得：type为1是元神，其他为碎片（带数量）。</T>
	//------------------------------------------------------------
	public class GhostRecruitResultVO
	{
		public string name;
		public int type;
		public string avatarSprite;
		public string avatarAtlas;
		public int quality;
		public int counts;
	}
}
