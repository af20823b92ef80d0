/*
 * Drives the idle-battle screens of a booted game with host lines and checks both the screen text
 * and the server's Role fields. Enter builds a role and account straight in the server's tables,
 * holding the server's lock, and then logs in. RoleOf reads that same Role back so tests can make
 * their assertions. Until and UntilServer poll in 100-frame steps and finish with an assert. Toast
 * slows the host so that short-lived popups are still on screen when a line returns. Tests that
 * change server state from the test thread lock run.server, the same object Enter locks.
 */
using System;
using GameServer;
using Xunit;

namespace Tests
{
	/// <summary>Idle battles, stages, boss challenges, fast fight, offline report, auto-sell, statistics, events.</summary>
	public class BattleTests
	{
		/// <summary>A role made on the server past the tutorial (whose guides pause the idle battles), logged into the main city.</summary>
		public static GameRun Enter(string account, Action<Role> setup = null)
		{
			// No shared server is passed, so each run starts its own server and the role made
			// below exists only for this test.
			GameRun run = new GameRun();
			// The server is already running here, so its role and account tables are filled under
			// its lock.
			lock (run.server)
			{
				Role r = run.server.newRole(account, 1, 1, 1);
				// helpId is set before setup runs, so a setup delegate can still override it.
				r.helpId = 56;
				if (setup != null) setup(r);
				// The password matches Login's default, so Login(account) below needs no password
				// argument.
				run.server.accounts[account] = new Account { userId = 90000 + r.id, name = account, password = "pw123", role = r };
			}
			run.Login(account);
			// Waits at most 1500 frames for the main city and fails the test if it never shows.
			Until(run, "MainView", 1500);
			return run;
		}

		/// <summary>
		/// With no account given, the run's last logged-in account is used.
		/// </summary>
		public static Role RoleOf(GameRun run, string account = null) { return run.server.accounts[account ?? run.account].role; }

		/// <summary>Types a line at the host's own pace of 30 frames a second: a toast (PopUpTextManager) lasts 2 s of game
		/// time, which the settling after a line outlasts at the tests' faster pace.</summary>
		public static string Toast(GameRun run, string line)
		{
			// Pace is made inside the game's domain, so set changes the host's frame length there
			// and not in the test's domain.
			Pace pace = run.In<Pace>();
			// 1000/30 is about 33.3 ms a frame. set returns the previous length, and finally puts
			// it back even if the line throws.
			double fast = pace.set(1000.0 / 30);
			try { return run.Do(line); }
			finally { pace.set(fast); }
		}

		/// <summary>Runs frames until the server's state meets cond (at most maxFrames).</summary>
		public static void UntilServer(GameRun run, Func<bool> cond, int maxFrames = 3000)
		{
			// With maxFrames 1500 this runs at most 15 steps of 100 frames. The closing assert
			// checks cond again, so a timeout fails the test.
			for (int n = 0; n < maxFrames && !cond(); n += 100) run.Do("frames 100");
			Assert.True(cond());
		}

		/// <summary>Runs frames until the screen shows text (at most maxFrames).</summary>
		public static string Until(GameRun run, string text, int maxFrames = 3000)
		{
			// Returns the screen so callers can check more of it after the wait.
			for (int n = 0; n < maxFrames && !run.screen.Contains(text); n += 100) run.Do("frames 100");
			Assert.Contains(text, run.screen);
			return run.screen;
		}

		[Fact]
		public void ANewPlayersIdleFightsPlayInTheBattleWindowAfterTheFirstGuideAndPayExpAndSilver()
		{
			// InMainCity makes the role through the create-role window, so this role still has the
			// tutorial guide that Enter skips.
			using (GameRun run = GameRun.InMainCity("bt1"))
			{
				Role r = RoleOf(run, "bt1");
				run.Do("click bnFight");
				Assert.Contains("点击鬼火，召唤元神助战", run.screen);
				Assert.Contains("txtName: Lv.1 稻草人", run.screen);
				// Clicking the guide's target lets the first fight start.
				run.Do("click targetBtn");
				Until(run, "战斗胜利！点击继续挂机");
				run.Do("click modal");
				Until(run, "战斗完毕,获得胜利!");
				Assert.Contains("你获得[FFFF00]50银币[-]", run.screen);
				Assert.Contains("你获得[FFFF00]20经验[-]", run.screen);
				// These are lower bounds because more idle fights may have paid out before the
				// server is read.
				Assert.True(r.exp >= 20 && r.coin >= 100050);
			}
		}

		[Fact]
		public void ChoosingAnOpenStageMakesTheNextFightUseIt()
		{
			// The open stage is set before login, so the map lists it as selectable.
			using (GameRun run = Enter("bt2", r => r.gameMaxLevel = 5000102))
			{
				run.Do("click bnFight", "click bnMap");
				Assert.Contains("银杏山谷", run.screen);
				run.Do("click mapItem#1");
				Until(run, "下一场更换关卡:银杏山谷");
				// The server records the chosen stage at once. The map title changes only when the
				// next fight begins, which is what the following wait covers.
				Assert.Equal(5000102, RoleOf(run, "bt2").gameLevel);
				Until(run, "txtMapTitle: 银杏山谷");
			}
		}

		[Fact]
		public void BeatingTheStageBossOpensTheNextStage()
		{
			using (GameRun run = Enter("bt3"))
			{
				Role r = RoleOf(run, "bt3");
				run.Do("click bnFight", "click bnMap");
				Assert.Contains("今日剩余boss挑战次数:5", run.screen);
				run.Do("click bnFightBoss");
				Assert.Contains("下一场挑战BOSS:比奇郊外【牛魔王】", run.screen);
				// The tries fall from 5 to 4 once the server accepts the challenge, and only then
				// is the next stage checked.
				UntilServer(run, () => r.fightBossTimes == 4, 1500);
				Assert.Equal(5000102, r.gameMaxLevel);
				// The boss reward can come well after the tries drop, so the wait allows up to
				// 4000 frames.
				Until(run, "你获得[FFFF00]300银币[-]", 4000);
				run.Do("frames 60", "click bnMap");
				// Reopening the map after settling shows the monster level of the stage that
				// opened.
				Assert.Contains("txtValue: 怪物等级: [00FF00]3[-]", run.screen);
			}
		}

		[Fact]
		public void ABossChallengeWithoutTriesNeedsATicket()
		{
			// Zero tries before login make the client offer a ticket instead of a plain challenge.
			using (GameRun run = Enter("bt4", r => r.fightBossTimes = 0))
			{
				Role r = RoleOf(run, "bt4");
				run.Do("click bnFight", "click bnMap", "click bnFightBoss");
				Assert.Contains("是否使用BOSS挑战券", run.screen);
				// With no ticket in the bag, confirming only raises a toast, so Toast is needed to
				// catch it before it expires.
				Assert.Contains("BOSS挑战券的数量不足", Toast(run, "click MsgBoxUI/bnOK"));
				// give goes through the role's session so the client learns of the ticket, and the
				// 10 frames let that arrive before the next click.
				lock (run.server) run.server.give(run.server.sessionOf(r), r, 500003, 1);
				run.Do("frames 10", "click bnFightBoss", "click MsgBoxUI/bnOK");
				Assert.Contains("下一场挑战BOSS", run.screen);
				Assert.Equal(0, run.server.count(r, 500003));
				// The ticket is spent and the challenge counted, so the tries go from 0 to 1.
				Assert.Equal(1, r.fightBossTimes);
			}
		}

		[Fact]
		public void ABossChallengeTheServerRefusesFallsBackToTheStageFights()
		{
			using (GameRun run = Enter("bt5"))
			{
				Role r = RoleOf(run, "bt5");
				// The tries are zeroed only after login, so the client still shows the boss as
				// next while the server refuses the fight.
				lock (run.server) r.fightBossTimes = 0;
				run.Do("click bnFight", "click bnMap", "click bnFightBoss");
				Assert.Contains("下一场挑战BOSS", run.screen);
				int coin = r.coin;
				// A rise in coin shows that an ordinary stage fight was paid instead of the boss
				// fight.
				UntilServer(run, () => r.coin > coin);
				Assert.Equal("", run.Model("game.modules.battle.model.BattleModel", "nextMapTip"));
			}
		}

		[Fact]
		public void FastFightSpendsYuanbaoAndShowsTheReport()
		{
			using (GameRun run = Enter("bt6"))
			{
				Role r = RoleOf(run, "bt6");
				run.Do("click bnFight", "click bnFast");
				Assert.Contains("快速战斗2小时将消耗[ff9812]20元宝[-]", run.screen);
				run.Do("click ExpendGoldTipWindow/bnOK");
				Assert.Contains("快速战斗报告", run.screen);
				// 240 fights in 2 hours is the same 120 an hour that the offline report uses.
				Assert.Contains("在地图中战斗了[ff0000]240[-]次", run.screen);
				// 5000 - 20 = 4980, the role's starting yuanbao less the cost shown in the prompt.
				Assert.Equal(4980, r.yuanBao);
				Assert.Equal(1, r.fastFightTimes);
			}
		}

		[Fact]
		public void FastFightWithNoTimesLeftIsRefused()
		{
			using (GameRun run = Enter("bt7", r => r.fastFightTimes = 0))
			{
				run.Do("click bnFight");
				Assert.Contains("今日次数已经用完，请提升VIP等级", Toast(run, "click bnFast"));
				// The unchanged 5000 shows the refusal charged nothing.
				Assert.Equal(5000, RoleOf(run, "bt7").yuanBao);
			}
		}

		[Fact]
		public void BackAfterAnHourOfflineTheOfflineReportShowsAtEntry()
		{
			// lastOnline is one hour back in Unix seconds, so the report is already up at login.
			using (GameRun run = Enter("bt8", r => r.lastOnline = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3600))
			{
				Assert.Contains("离线战斗报告", run.screen);
				Assert.Contains("本次离线战斗[ff0000]1[-]小时", run.screen);
				Assert.Contains("在地图中战斗了[ff0000]120[-]次", run.screen);
				// 120 fights at the 20 exp the first test shows per fight give at least 2400.
				Assert.True(RoleOf(run, "bt8").exp >= 120 * 20);
			}
		}

		[Fact]
		public void AnAutoSellRuleIsSavedAndKept()
		{
			using (GameRun run = Enter("bt9"))
			{
				run.Do("click bnFight", "click bnSetting", "click check1");
				Assert.Contains("保存成功！", Toast(run, "click bnSave"));
				Role r = RoleOf(run, "bt9");
				// Ticking check1 and saving sets sellGreen alone; sellWhite stays 0.
				Assert.Equal(1, r.sellGreen);
				Assert.Equal(0, r.sellWhite);
				run.Do("click bnSetting");
				Assert.Contains("sprite selectedState: com_check", run.screen);
			}
		}

		[Fact]
		public void TheStatisticsShowTheFightsSoFar()
		{
			using (GameRun run = Enter("bt10"))
			{
				run.Do("click bnFight");
				Until(run, "战斗完毕,获得胜利!");
				run.Do("click bnInfo");
				// After one won fight the win rate reads 100%.
				Assert.Contains("战斗胜率：100%", run.screen);
				Assert.Contains("每小时战斗", run.screen);
			}
		}

		[Fact]
		public void AFullFireGaugeTriggersABattleEvent()
		{
			using (GameRun run = Enter("bt11"))
			{
				Role r = RoleOf(run, "bt11");
				run.Do("click bnFight");
				for (int fight = 0; fight < 2; fight++)
				{
					// Splitting on the clone's name gives one more piece than there are clones, so
					// Length < 3 means fewer than two ghost fires are on screen.
					for (int n = 0; n < 3000 && run.screen.Split(new[] { "m_mcGhostTemplate(Clone)" }, StringSplitOptions.None).Length < 3; n += 100) run.Do("frames 100");
					// Both ghost fires are clicked and 30 frames let them vanish; two rounds of
					// this fill the gauge.
					run.Do("click m_mcGhostTemplate", "click m_mcGhostTemplate", "frames 30");
					Assert.DoesNotContain("m_mcGhostTemplate(Clone)", run.screen);
				}
				Assert.Contains("事件", run.screen);
				int coin = r.coin;
				run.Do("click bnEvent", "frames 60");
				// The event is either a treasure, checked as a coin gain, or a blessing, checked
				// as a buff on the role.
				Assert.True(run.screen.Contains("获得一个宝藏") ? r.coin > coin : run.screen.Contains("获得了祝福") && r.eventBuff != null);
				lock (run.server) if (r.eventBuff == null) r.eventBuff = new game.service.data.structBuff { BuffId = 101, BuffRound = 3 };	// a treasure came: the blessing of 3 fights
				// The remaining-fight count is shown falling through 2 and then 1.
				Until(run, "（2场）"); Until(run, "（1场）");
				UntilServer(run, () => !run.screen.Contains("场）"));	// the count falls with each fight and the blessing goes at 0
			}
		}
	}

	/// <summary>Sets the host's frame pace inside the game's AppDomain.</summary>
	public class Pace : MarshalByRefObject
	{
		/// <summary>
		/// Host.Program's statics belong to the game's domain, so this must run there. It returns
		/// the old pace so the caller can restore it.
		/// </summary>
		public double set(double ms)
		{
			double was = Host.Program.FrameMs;
			Host.Program.FrameMs = ms;
			return was;
		}
	}
}
