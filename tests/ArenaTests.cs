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
			[Fact]
		public void TriesAreBoughtWithYuanbao()
		{
			using (GameRun run = GameRun.InMainCity("arena61", "竞技戊"))
			{
				string s = run.Do("click bnArena", "frames 20", "click bnBuy", "frames 2");
				Assert.Contains("购买次数将使用[ff9812]20元宝[-]你确定要使用吗？\n今日可购买次数：[ff9812]3[-]", s.Replace("\\n", "\n"));
				s = run.Do("click bnOK", "frames 5");
				Assert.Contains("挑战剩余次数：6", s);
				Assert.Equal(4980, _role(run, "竞技戊").yuanBao);
				Assert.Equal("4980", run.Model("game.modules.mainModule.model.MainModel", "yuanBao"));
			}
		}

		[Fact]
		public void BuyingTriesIsRefusedPastTheVipLimitOrWithoutYuanbao()
		{
			using (GameRun run = GameRun.InMainCity("arena61no", "竞技己"))
			{
				Role r = _role(run, "竞技己");
				r.arenaBought = 3;
				string s = run.Do("click bnArena", "frames 20", "click bnBuy", "frames 2");
				Assert.Contains("今日购买次数已经用完，请提升VIP等级", s);
				Assert.DoesNotContain("ExpendGoldTipWindow", s);
				r.arenaBought = 0;
				r.yuanBao = 10;
				s = run.Do("click shoudongshuaxin", "frames 5", "click bnBuy", "frames 2", "click bnOK", "frames 5");
				Assert.Contains("元宝不足", s);
				Assert.Contains("挑战剩余次数：5", s);
				Assert.Equal(10, r.yuanBao);
			}
		}

		[Fact]
		public void ArenaPointsBuyInThePointShop()
		{
			using (GameRun run = GameRun.InMainCity("arena65", "竞技庚"))
			{
				Role r = _role(run, "竞技庚");
				int stones = run.server.count(r, 500004);
				string s = run.Do("click bnArena", "frames 20", "click duihuanjiangli", "frames 5");
				Assert.Contains("我的竞技点：500", s);
				Assert.Contains("竞技点：100", s);
				s = run.Do("click StoreCell#0/Buy", "frames 2", "click bnOK", "frames 5");
				Assert.Contains("兑换奖励成功", s);
				Assert.Contains("我的竞技点：400", s);
				Assert.Equal(400, r.athleticPoint);
				Assert.Equal(stones + 5, run.server.count(r, 500004));
			}
		}
	}
}
