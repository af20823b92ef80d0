using System;
using System.IO;
using GameServer;
using Xunit;

namespace Tests
{
	public class VipGuideTests
	{
		[Fact]
		public void TheVipWindowBrowsesTheLevelsAndTopUpStaysClosed()
		{
			using (GameRun run = GameRun.InMainCity("vip1", "贵宾"))
			{
				run.Do("click bnAddvip");
				Assert.Contains("label txtTitleLevel: VIP0特权", run.screen);
				Assert.Contains("每日可购买银币5次", run.screen);
				run.Do("click bnGetReward");
				Assert.Contains("获得银币：10000", run.screen);
				Assert.Contains("label Label: 已领取", run.screen);
				run.Do("click bnRight");
				Assert.Contains("label txtTitleLevel: VIP1特权", run.screen);
				Assert.Contains("label txtCount: x20000", run.screen);
				run.Do("click bnLeft");
				Assert.Contains("label txtTitleLevel: VIP0特权", run.screen);
				run.Do("click bnChong");
				Assert.Contains("测试期间充值暂不开放", run.screen);
			}
		}

		[Fact]
		public void TheTutorialAdvancesOnItsTargetAndItsProgressIsKeptOnTheServer()
		{
			Server server = new Server(GameRun.Root);
			server.Start(0, 0);
			try
			{
				using (GameRun run = GameRun.InMainCity("guide1", "新手", server))
				{
					run.Do("click bnFight");
					Assert.Contains("label txtContent: 点击鬼火，召唤元神助战", run.screen);
					run.Do("click targetBtn");
					Assert.DoesNotContain("战斗胜利", run.screen);
					// The first target tap finished step 1; the rest are followed up to step 9.
					_follow(run, 1, 9);
				}
				using (GameRun run = new GameRun(server))
				{
					run.Login("guide1");
					// A fresh login must resume at the step the server kept.
					BattleTests.Until(run, "label txtContent: 点击战斗，返回挂机");
					_follow(run, 9, 27);
					Assert.Contains("RoleFightMatrixWindow", run.screen);
					Assert.DoesNotContain("引导中", run.screen);
					Assert.Equal("False", run.Model("game.modules.guide.model.GuideModel", "isGuiding"));
				}
				using (GameRun run = GameRun.InMainCity("skip1", "跳过者", server))
				{
					run.Do("click bnFight", "click skipGuide");
					// A skipped tutorial is stored as helpId 999999.
					Assert.Equal(999999, server.roleByName("跳过者").helpId);
					Assert.DoesNotContain("引导中", run.screen);
				}
			}
			finally
			{
				server.Stop();
			}
		}

		/// <summary>Taps each tutorial step's target (or its tip) as shown, from step done to step last; the server keeps each
		/// step as it is done (step 1 excepted: before the first win a restart shows the ghost fire again).</summary>
		private static void _follow(GameRun run, int done, int last)
		{
			// The 300-round cap makes a stuck tutorial fail at the final check and not hang.
			for (int n = 0; n < 300 && done < last; n++)
			{
				// With no skip label no step is showing yet, so the loop waits.
				if (!run.screen.Contains("lblSkip"))
				{
					run.Do("frames 60");
					continue;
				}
				// A step with an arrow wants its target tapped; otherwise the tip covers the
				// screen and is tapped.
				run.Do(run.screen.Contains("sprite arrow") ? "click targetBtn" : "click modal");
				// helpId is looked up by the role name 新手, so this only serves that role.
				Assert.Equal(++done, run.server.roleByName("新手").helpId);
			}
			Assert.Equal(last, done);
		}

		[Fact]
		public void ThePaymentStandInAnswersUnpaidUnlessTheTestPays()
		{
			using (GameRun run = GameRun.InMainCity("pay1", "付款人"))
			{
				GameCalls calls = run.In<GameCalls>();
				// An unpaid answer must show nothing.
				calls.pay(false, 6f);
				run.Do("frames 5");
				Assert.DoesNotContain("支付完成", run.screen);
				calls.pay(true, 6f);
				run.Do("frames 5");
				Assert.Contains("支付成功，元宝到账可能会有延迟", run.screen);
			}
		}

		/// <summary>A run of the game on the device whose PlayerPrefs live in file prefs (read as the game boots).</summary>
		private static GameRun _onDevice(string prefs, Server server)
		{
			// The variable is set only while the run is built and cleared in finally, so other
			// runs boot with their own prefs.
			Environment.SetEnvironmentVariable("GAME_PREFS", prefs);
			try { return new GameRun(server); }
			finally { Environment.SetEnvironmentVariable("GAME_PREFS", null); }
		}

		[Fact]
		public void MusicSwitchedOffIsKeptOverARestart()
		{
			// One file serves both runs, so what the first boot saved is read by the second.
			string prefs = Path.GetTempFileName();
			Server server = new Server(GameRun.Root);
			server.Start(0, 0);
			try
			{
				using (GameRun run = _onDevice(prefs, server))
				{
					run.Login("set1");
					run.Do("type CreateRoleWindow/txtName 设置者", "click BnStart", "click bnSetting");
					Assert.Contains("label lblBgmOn: 音乐开", run.screen);
					// Only music is switched off; sound effects stay on, so the second run can
					// tell the two apart.
					run.Do("click sndBGM", "click cityTypeNight", "click bnSave");
				}
				using (GameRun run = _onDevice(prefs, server))
				{
					run.Login("set1");
					run.Do("click bnSetting");
					Assert.DoesNotContain("音乐开", run.screen);
					Assert.Contains("label lblSeOn: 音效开", run.screen);
					Assert.Contains("toggle cityTypeNight: on", run.screen);
				}
			}
			finally
			{
				server.Stop();
				File.Delete(prefs);
			}
		}

		[Fact]
		public void TheNoticeOpensFromTheSettings()
		{
			using (GameRun run = GameRun.InMainCity("notice1", "读者"))
			{
				run.Do("click bnSetting", "click bnNotice");
				Assert.Contains("label txtSysContent: 欢迎来到龙腾世界", run.screen);
				run.Do("click bnOK");
				Assert.DoesNotContain("SystemNoticeWindow", run.screen);
			}
		}

		[Fact]
		public void TheShopsHelpButtonShowsItsText()
		{
			using (GameRun run = GameRun.InMainCity("help1", "求助者"))
			{
				run.Do("click bnShop", "click bnHelp");
				Assert.Contains("label txtDesc: 商城说明：商品每日定时刷新", run.screen);
			}
		}
	}
}
