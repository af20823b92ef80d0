using GameServer;
using Xunit;

namespace Tests
{
	/// <summary>The arena's status and opponents, challenges, buying tries, the top ten, another player's team,
	/// the rank rewards and the point shop.</summary>
	public class ArenaTests
	{
		// Challenges need a player past the tutorial (BattleTests.Enter), whose first step holds the battles; the other
		// tests take a new player, whose idle battles stay paused.

		/// <summary>The role of the account, placed at rank 11: just below the seed's ten computer opponents.</summary>
		private static Role _eleventh(GameRun run, string account)
		{
			// Remove comes before Insert, so index 10 is counted without the role itself; index 10
			// is the eleventh entry, so rank 11.
			Role r = BattleTests.RoleOf(run, account);
			// The server's own thread uses the rank list, so it is changed only under the server's
			// lock.
			lock (run.server)
			{
				run.server.arenaRanks.Remove(r);
				run.server.arenaRanks.Insert(10, r);
			}
			return r;
		}

		[Fact]
		public void TheArenaShowsRankTriesRewardAndTheOpponentsAbove()
		{
			using (GameRun run = GameRun.InMainCity("ar1"))
			{
				Role r = _eleventh(run, "ar1");
				string s = run.Do("click bnArena", "frames 120");
				Assert.Contains("paiming: 11", s);
				Assert.Contains("LV" + r.level + " ar1角色", s);
				Assert.Contains("rongyuzhi: 500", s);
				// A new role starts with 5 arena tries, the count later tests take down or add to.
				Assert.Contains("挑战剩余次数：5", s);
				Assert.Contains("银币:10000 元宝:20 竞技点:100", s);
				Assert.Contains("每日21点发放奖励", s);
				Assert.Contains("排名：7", s);
				Assert.Contains("LV.22 余沧海", s);
				// The opponent list reaches up to rank 7 but never shows rank 6.
				Assert.DoesNotContain("排名：6", s);
			}
		}

		[Fact]
		public void AWinOverABetterRankSwapsRanksSpendsATryAndGivesPoints()
		{
			using (GameRun run = BattleTests.Enter("ar2"))
			{
				Role r = _eleventh(run, "ar2");
				Assert.Contains("下一场挑战竞技场对手:【余沧海】", run.Do("click bnArena", "frames 120", "click palaistraCell#3/juedou"));
				// The try is taken on the server when the fight runs (5 to 4), so the test waits
				// for that before reading the screen.
				BattleTests.UntilServer(run, () => r.arenaTimes == 4);
				BattleTests.Until(run, "你获得[FFFF00]20竞技点");
				Assert.Contains("获得胜利", run.screen);
				string s = run.Do("click bnArena", "frames 120");
				Assert.Contains("paiming: 10", s);
				Assert.Contains("挑战剩余次数：4", s);
				// The win adds 20 points to the starting 500, giving 520.
				Assert.Contains("rongyuzhi: 520", s);
				Assert.Contains("LV.40 岳灵珊", s);
				// Ranks are swapped rather than shifted: the role moves from 11 to 10 and the
				// beaten opponent takes the role's old rank 11.
				Assert.Equal(11, run.server.arenaRank(run.server.arenaRole(90010)));
			}
		}

		[Fact]
		public void WithNoTriesLeftAChallengeIsRefusedAndNoFightStarts()
		{
			using (GameRun run = GameRun.InMainCity("ar60no"))
			{
				Role r = _eleventh(run, "ar60no");
				r.arenaTimes = 0;
				Assert.Contains("挑战剩余次数：0", run.Do("click bnArena", "frames 120"));
				// The refusal is a toast, so it is typed at the host's pace or it would fade
				// before the screen is read.
				string s = BattleTests.Toast(run, "click palaistraCell#3/juedou");
				Assert.Contains("你的战斗次数已用完！", s);
				Assert.DoesNotContain("BattleWindow", s);
				// An empty next-fight tip means no arena fight was queued.
				Assert.Equal("", run.Model("game.modules.battle.model.BattleModel", "nextMapTip"));
				Assert.Equal(11, run.server.arenaRank(r));
			}
		}

		[Fact]
		public void TriesAreBoughtWithYuanbao()
		{
			using (GameRun run = GameRun.InMainCity("ar3"))
			{
				Role r = BattleTests.RoleOf(run, "ar3");
				string s = run.Do("click bnArena", "frames 120", "click bnBuy", "frames 2");
				Assert.Contains("购买次数将使用[ff9812]20元宝[-]你确定要使用吗？\\n今日可购买次数：[ff9812]2[-]", s);
				s = run.Do("click bnOK", "frames 5");
				Assert.Contains("挑战剩余次数：6", s);
				// 5000 yuanbao less the first buy's 20 leaves 4980.
				Assert.Equal(4980, r.yuanBao);
				Assert.Equal("4980", run.Model("game.modules.mainModule.model.MainModel", "yuanBao"));
				// Each buy costs more than the last: 20 for the first, 40 for the second.
				Assert.Contains("购买次数将使用[ff9812]40元宝[-]", run.Do("click bnBuy", "frames 2"));
			}
		}

		[Fact]
		public void BuyingTriesIsRefusedPastTheVipLimitOrWithoutYuanbao()
		{
			using (GameRun run = GameRun.InMainCity("ar61no"))
			{
				Role r = BattleTests.RoleOf(run, "ar61no");
				// Two buys already made reach the daily limit of 2 shown in the buy prompt.
				r.arenaBought = 2;
				run.Do("click bnArena", "frames 120");
				string s = BattleTests.Toast(run, "click bnBuy");
				Assert.Contains("今日购买次数已经用完，请提升VIP等级", s);
				Assert.DoesNotContain("ExpendGoldTipWindow", s);
				r.arenaBought = 0;
				r.yuanBao = 10;
				run.Do("click shoudongshuaxin", "frames 5", "click bnBuy", "frames 2");
				s = BattleTests.Toast(run, "click bnOK");
				Assert.Contains("元宝不足", s);
				Assert.Contains("挑战剩余次数：5", s);
				// With 10 yuanbao against a price of 20, nothing is taken.
				Assert.Equal(10, r.yuanBao);
			}
		}

		[Fact]
		public void TheTopTenListsTheBestRanksAndOneOfThemCanBeInspected()
		{
			using (GameRun run = GameRun.InMainCity("ar4"))
			{
				string s = run.Do("click bnArena", "frames 5", "click shiqiangzhanshen", "frames 5");
				Assert.Contains("PalaistraListWindow", s);
				Assert.Contains("LV.60独孤求败", s);
				Assert.Contains("com_DiYiMing", s);
				Assert.Contains("排名：10", s);
				s = run.Do("click paihangbangCell#0/icon", "frames 5");
				Assert.Contains("ArenaRoleWindow", s);
				Assert.Contains("[e5761c]独孤求败(+1)[-]", s);
				Assert.Contains("LV.60", s);
				Assert.Contains("spriteWeapon: w_1_10", s);
				Assert.Contains("spriteIcon: 111000", s);
				Assert.Contains("Lv.10", s);
				s = run.Do("click ArenaRoleWindow/bnCloseWindow", "click paihangbangCell#1/icon", "frames 5");
				Assert.Contains("东方不败(+1)", s);
				Assert.Contains("spriteWeapon: w_3_10", s);
				Assert.DoesNotContain("独孤求败(+1)", s);
			}
		}

		[Fact]
		public void TheRankRewardsListEachRangeAndMarkTheOwn()
		{
			using (GameRun run = GameRun.InMainCity("ar5"))
			{
				Role r = _eleventh(run, "ar5");
				string s = run.Do("click bnArena", "frames 120", "click BtnAward", "frames 5");
				Assert.Contains("PalaistraAwardWindow", s);
				Assert.Contains("[00baff]第1名:[-]银币:50000 元宝:200 竞技点:500", s);
				Assert.Contains("[3cc800]第11-100名:银币:10000", s);
				Assert.Contains("每日21点发放奖励", s);
				// Index 4 is rank 5, inside the 4-10 range.
				lock (run.server) { run.server.arenaRanks.Remove(r); run.server.arenaRanks.Insert(4, r); }
				s = run.Do("click PalaistraAwardWindow/bnCloseWindow", "click shoudongshuaxin", "frames 5", "click BtnAward", "frames 5");
				Assert.Contains("[3cc800]第4-10名:银币:20000", s);
				Assert.DoesNotContain("[3cc800]第11-100名", s);
			}
		}

		[Fact]
		public void ArenaPointsBuyInThePointShop()
		{
			using (GameRun run = GameRun.InMainCity("ar6"))
			{
				Role r = BattleTests.RoleOf(run, "ar6");
				// The stone count is read first because the role may already hold some; the buy
				// must add exactly 5.
				int stones = run.server.count(r, 500004);
				string s = run.Do("click bnArena", "frames 120", "click duihuanjiangli", "frames 5");
				Assert.Contains("我的竞技点：500", s);
				Assert.Contains("竞技点：100", s);
				run.Do("click StoreCell#0/Buy", "frames 2");
				s = BattleTests.Toast(run, "click bnOK");
				Assert.Contains("兑换奖励成功", s);
				// The 100-point item leaves 500 - 100 = 400.
				Assert.Contains("我的竞技点：400", s);
				Assert.Equal(400, r.athleticPoint);
				Assert.Equal(stones + 5, run.server.count(r, 500004));
			}
		}

		[Fact]
		public void GoldComingInLeavesThePointShopOnArenaPoints()
		{
			using (GameRun run = GameRun.InMainCity("ar7"))
			{
				Role r = BattleTests.RoleOf(run, "ar7");
				run.Do("click bnArena", "frames 120", "click duihuanjiangli", "frames 5");
				// The gold is added on the server while the shop is open; the shop must keep
				// showing arena points and never switch to yuanbao.
				lock (run.server) run.server.addGold(run.server.sessionOf(r), r, 100);
				string s = run.Do("frames 5");
				// 5000 yuanbao plus the 100 added gives 5100.
				Assert.Equal("5100", run.Model("game.modules.mainModule.model.MainModel", "yuanBao"));
				Assert.Contains("我的竞技点：500", s);
				Assert.DoesNotContain("我的元宝", s);
			}
		}
	}
}
