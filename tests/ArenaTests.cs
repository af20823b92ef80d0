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

		/// <summary>A returning player, past the tutorial (whose first step holds the battles), logged into the main city.</summary>
		private static GameRun _veteran(string account, string name)
		{
			GameRun run = new GameRun();
			Role r = run.server.newRole(name, 1, 1, 0);
			r.helpId = 999999;
			run.server.accounts[account] = new Account { userId = r.id, name = account, password = "pw123", role = r };
			run.Do("click bnOK", "type txtName " + account, "type txtPass pw123", "click LoginWindow/bnOK");
			Assert.Contains("MainView", run.screen);
			return run;
		}

		/// <summary>Types a line whose pop-up text (two seconds of game time, 60 frames) is read: at 15 ms a frame the
		/// host settles in about 30 frames, where at the tests' 5 ms it may take the whole two seconds.</summary>
		private static string _popUp(GameRun run, string line)
		{
			System.AppDomain domain = (System.AppDomain)typeof(GameRun).GetField("m_domain", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(run);
			FrameRate rate = (FrameRate)domain.CreateInstanceAndUnwrap(typeof(FrameRate).Assembly.FullName, typeof(FrameRate).FullName);
			rate.set(15);
			try { return run.Do(line); }
			finally { rate.set(5); }
		}

		public class FrameRate : System.MarshalByRefObject
		{
			public void set(double ms) { Host.Program.FrameMs = ms; }
		}

		/// <summary>Runs frames until the condition holds (at most about a minute).</summary>
		private static void _until(GameRun run, System.Func<bool> done)
		{
			for (int i = 0; i < 200 && !done(); i++) run.Do("frames 60");
		}

		[Fact]
		public void AWinOverABetterRankSwapsRanksSpendsATryAndGivesPoints()
		{
			using (GameRun run = _veteran("arena60", "竞技辛"))
			{
				Role r = _role(run, "竞技辛");
				string s = run.Do("click bnArena", "frames 120", "click palaistraCell#3/juedou", "frames 5");
				Assert.Contains("下一场挑战竞技场对手:【余沧海】", s);
				_until(run, () => r.arenaTimes < 5);
				_until(run, () => run.screen.Contains("竞技点"));
				Assert.Contains("获得胜利", run.screen);
				Assert.Contains("你获得[FFFF00]20竞技点", run.screen);
				s = run.Do("click bnArena", "frames 5", "click shoudongshuaxin", "frames 120");
				Assert.Contains("paiming: 10", s);
				Assert.Contains("挑战剩余次数：4", s);
				Assert.Contains("rongyuzhi: 520", s);
				Assert.Contains("LV.40 岳灵珊", s);
				Assert.Equal(11, run.server.arenaRank(run.server.arenaRole(90010)));
			}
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
				s = _popUp(run, "click palaistraCell#3/juedou");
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
				string s = run.Do("click bnArena", "frames 120", "click bnBuy", "frames 2");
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
				string s = run.Do("click bnArena", "frames 120");
				s = _popUp(run, "click bnBuy");
				Assert.Contains("今日购买次数已经用完，请提升VIP等级", s);
				Assert.DoesNotContain("ExpendGoldTipWindow", s);
				r.arenaBought = 0;
				r.yuanBao = 10;
				run.Do("click shoudongshuaxin", "frames 5", "click bnBuy", "frames 2");
				s = _popUp(run, "click bnOK");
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
				string s = run.Do("click bnArena", "frames 120", "click duihuanjiangli", "frames 5");
				Assert.Contains("我的竞技点：500", s);
				Assert.Contains("竞技点：100", s);
				run.Do("click StoreCell#0/Buy", "frames 2");
				s = _popUp(run, "click bnOK");
				Assert.Contains("兑换奖励成功", s);
				Assert.Contains("我的竞技点：400", s);
				Assert.Equal(400, r.athleticPoint);
				Assert.Equal(stones + 5, run.server.count(r, 500004));
			}
		}
	}
}
