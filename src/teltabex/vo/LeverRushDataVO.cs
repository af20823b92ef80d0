/*
 * One ranking slot: a rank number paired with a StructRankingInfo record.
 */
using game.service.data;

namespace teltabex.vo
{
	/// <summary>
	/// 冲榜活动排行的一行：名次与该名次的玩家（无人上榜时为null）
	/// </summary>
	public class LeverRushDataVO
	{
		public int ranking;
		public StructRankingInfo data;
	}
}
