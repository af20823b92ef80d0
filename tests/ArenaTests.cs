using GameServer;
using Xunit;

namespace Tests
{
	/// <summary>The arena (jobs 59-65): PalaistraWindow, its challenges and purchases, the top ten, another role's team.</summary>
	public class ArenaTests
	{
		private static Role _role(GameRun run, string name)
		{
			return run.server.roleByName(name);
		}

		[Fact]
		public void TheArenaShowsRankTriesRewardAndTheOpponentsAbove()
		{
			using (GameRun run = GameRun.InMainCity("arena59", "竞技甲"))
			{
				string s = run.Do("click bnArena", "frames 120");
				Assert.Contains("paiming: 11", s);
				Assert.Contains("LV30 竞技甲", s);
				Assert.Contains("挑战剩余次数：5", s);
				Assert.Contains("银币:10000 元宝:20 竞技点:100", s);
				Assert.Contains("每日21点发放奖励", s);
				Assert.Contains("排名：7", s);
				Assert.Contains("LV.22 余沧海", s);
				Assert.DoesNotContain("排名：6", s);
			}
		}

		[Fact]
		public void TheTopTenListsTheBestRanksAndOneOfThemCanBeInspected()
		{
			using (GameRun run = GameRun.InMainCity("arena62", "竞技乙"))
			{
				string s = run.Do("click bnArena", "frames 5", "click shiqiangzhanshen", "frames 5");
				Assert.Contains("PalaistraListWindow", s);
				Assert.Contains("LV.60独孤求败", s);
				Assert.Contains("排名：10", s);
				Assert.Contains("com_DiYiMing", s);
				s = run.Do("click paihangbangCell#0/icon", "frames 5");
				Assert.Contains("ArenaRoleWindow", s);
				Assert.Contains("独孤求败", s);
				Assert.Contains("LV.60", s);
				Assert.Contains("spriteIcon: 111000", s);
				Assert.Contains("Lv.10", s);
				Assert.Contains("spriteWeapon: w_1_10", s);
			}
		}

		[Fact]
		public void AnOpponentOfTheArenaCanBeInspected()
		{
			using (GameRun run = GameRun.InMainCity("arena63", "竞技丙"))
			{
				string s = run.Do("click bnArena", "frames 120", "click palaistraCell#3/icon", "frames 5");
				Assert.Contains("ArenaRoleWindow", s);
				Assert.Contains("余沧海", s);
				Assert.Contains("LV.22", s);
				Assert.Contains("spriteIcon: 110100", s);
			}
		}

		[Fact]
		public void WithNoTriesLeftAChallengeIsRefusedAndNoFightStarts()
		{
			using (GameRun run = GameRun.InMainCity("arena0", "竞技丁"))
			{
				_role(run, "竞技丁").arenaTimes = 0;
				string s = run.Do("click bnArena", "frames 120");
				Assert.Contains("挑战剩余次数：0", s);
				s = run.Do("click palaistraCell#3/juedou", "frames 2");
				Assert.Contains("你的战斗次数已用完！", s);
				Assert.DoesNotContain("BattleWindow", s);
				Assert.Equal(11, run.server.arenaRank(_role(run, "竞技丁")));
			}
		}
	}
}
