using GameServer;
using Xunit;
using static Tests.BattleTests;

namespace Tests
{
	/// <summary>The world boss and the hero tower (open from level 35). The world boss window of CWorldEvents 1
	/// is open all day but the last minute.</summary>
	public class WorldBossTowerTests
	{
		/// <summary>Joins the world boss from the main city and waits for the first boss fight to show.</summary>
		private static void _join(GameRun run)
		{
			run.Do("click bnWorldBoss");
			Assert.Contains("开启时间\\n00:00-23:59", run.screen);
			run.Do("click bnFight");
			// The queued fight notice shows first, then the boss fight itself.
			Until(run, "下一场挑战世界BOSS");
			Until(run, "lblBoss: 世界BOSS");
		}

		[Fact]
		public void JoiningTheWorldBossShowsItsHpFallingAsTheFightsPlay()
		{
			using (GameRun run = Enter("wb1"))
			{
				_join(run);
				// Wait on the server first, then build the expected text from the exact hp; 20050
				// is the boss's max shown.
				UntilServer(run, () => run.server.worldBoss.hp < run.server.worldBoss.maxHp);
				Until(run, "txtHp: " + run.server.worldBoss.hp + "/20050");
				Assert.True(RoleOf(run, "wb1").bossHurt > 0);
			}
		}

		[Fact]
		public void CheeringIsRefusedBelowVip2()
		{
			using (GameRun run = Enter("wb2"))
			{
				_join(run);
				Assert.Contains("鼓舞：0%攻击", run.screen);
				Assert.Contains("需要至少VIP2", Toast(run, "click bnBuff"));
				// A refused cheer costs nothing: yuanbao stays at 5000.
				Assert.Equal(5000, RoleOf(run, "wb2").yuanBao);
				Assert.Equal(0, RoleOf(run, "wb2").bossCheers);
			}
		}

		[Fact]
		public void CheeringPastTheLimitIsRefused()
		{
			// Ten cheers show as 100% attack and are the limit.
			using (GameRun run = Enter("wb3", r => { r.vipLevel = 2; r.bossCheers = 10; }))
			{
				_join(run);
				Assert.Contains("鼓舞：100%攻击", run.screen);
				Assert.Contains("鼓舞值已满", Toast(run, "click bnBuff"));
				Assert.Equal(5000, RoleOf(run, "wb3").yuanBao);
			}
		}

		[Fact]
		public void ReviveIsRefusedBelowVip2()
		{
			using (GameRun run = Enter("wb4"))
			{
				_join(run);
				Until(run, "恢复中,还有");
				Assert.Contains("[ff0000]需要VIP2，请提升VIP等级[-]", Toast(run, "click bnRelive"));
				Assert.Equal(5000, RoleOf(run, "wb4").yuanBao);
			}
		}

		[Fact]
		public void TheRankingShowsTheRolesDamage()
		{
			using (GameRun run = Enter("wb5"))
			{
				_join(run);
				UntilServer(run, () => RoleOf(run, "wb5").bossHurt > 0);
				run.Do("click bnRanklist", "frames 30");
				Assert.Contains("paiming: 排行：1", run.screen);
				Assert.Contains("zhandouli: 伤害：" + RoleOf(run, "wb5").bossHurt, run.screen);
				Assert.Contains("name: LV" + RoleOf(run, "wb5").level + " wb5", run.screen);
			}
		}

		[Fact]
		public void TheRewardTableListsTheDamageRewards()
		{
			using (GameRun run = Enter("wb6"))
			{
				run.Do("click bnWorldBoss", "click bnReward");
				Assert.Contains("txtTitle: 伤害奖励", run.screen);
				Assert.Contains("[00baff]第1名:[-]银币:100000 元宝:300 精华洗炼石：2", run.screen);
				Assert.Contains("[00baff]击杀奖励：[-]银币:50000 元宝:100 万能碎片：1", run.screen);
				run.Do("click PalaistraAwardWindow/bnCloseWindow", "click bnReward");
				// Reopening must not add a second copy of the rows.
				Assert.Single(System.Text.RegularExpressions.Regex.Matches(run.screen, "击杀奖励"));
			}
		}

		[Fact]
		public void LeavingTheWorldBossReturnsToIdleBattlesAndItCanBeJoinedAgain()
		{
			using (GameRun run = Enter("wb7", r => r.bossCheers = 3))
			{
				Role r = RoleOf(run, "wb7");
				_join(run);
				run.Do("click bnQuit");
				Assert.Contains("退出世界BOSS将清除所有祝福", run.screen);
				// Confirming the leave clears the cheers on the server at once.
				run.Do("click MsgBoxUI/bnOK");
				Assert.False(r.inWorldBoss);
				Assert.Equal(0, r.bossCheers);
				// Idle battles take longer to return, hence the longer wait.
				Until(run, "lbl: 快速战斗", 4000);
				Assert.DoesNotContain("lblBoss", run.screen);
				_join(run);
				Assert.Contains("鼓舞：0%攻击", run.screen);
				Assert.Contains("lbl: 退出", run.screen);
			}
		}

		[Fact]
		public void ClimbingATowerFloorAdvancesTheFloorAndAutoClimbGoesOn()
		{
			using (GameRun run = Enter("ht1", r => r.level = 35))
			{
				Role r = RoleOf(run, "ht1");
				run.Do("click bnOperation");
				Assert.Contains("当前位置：1层 历史记录：1层", run.screen);
				run.Do("click bnStart");
				Assert.Contains("下一场挑战武神塔:【第1层】", run.screen);
				// towerLayer is the floor to fight next: after floor 1 is won it is 2.
				UntilServer(run, () => r.towerLayer == 2);
				Until(run, "武神塔第1层");
				run.Do("click bnHeroAuto");
				// Auto-climb starts the next fight itself, which can take longer.
				UntilServer(run, () => r.towerLayer == 3, 6000);
				Until(run, "武神塔第2层");
				// The second bnHeroAuto turns auto-climb off so the floor stays at 3 while the
				// window is read.
				run.Do("click bnHeroAuto", "click bnOperation");
				Assert.Contains("当前位置：3层 历史记录：3层", run.screen);
			}
		}

		[Fact]
		public void SweepingClimbsToTheHighestFloorWithAReport()
		{
			using (GameRun run = Enter("ht2", r => { r.level = 35; r.towerMaxLayer = 4; }))
			{
				run.Do("click bnOperation");
				Assert.Contains("可快速战斗至第4层", run.screen);
				run.Do("click bnFastFight");
				// From floor 1 to the best floor 4 takes 3 fights; 60 tower coins means 20 per
				// floor.
				Assert.Contains("在地图中战斗了[ff0000]3[-]次", run.screen);
				Assert.Contains("当前位置：4层 历史记录：4层", run.screen);
				Assert.Equal(60, RoleOf(run, "ht2").towerCoin);
			}
		}

		[Fact]
		public void ClaimingGivesTheAccumulatedRewardOnce()
		{
			using (GameRun run = Enter("ht3", r => { r.level = 35; r.towerLayer = r.towerMaxLayer = 3; }))
			{
				Role r = RoleOf(run, "ht3");
				run.Do("click bnOperation");
				Assert.Contains("累积奖励", run.screen);
				// Values are taken before the claim so only its payout is measured.
				int coin = r.coin, exp = r.exp, items = run.server.count(r, Server.TOWER_REWARD_ITEM);
				run.Do("click bnGetReward");
				Assert.Contains("领取所有奖励后，将终止本次武神塔挑战", run.screen);
				Assert.Contains("领取成功!!", Toast(run, "click MsgBoxUI/bnOK"));
				Assert.True(r.coin >= coin + 3000 && r.exp >= exp + 1500);
				Assert.Equal(items + 2, run.server.count(r, Server.TOWER_REWARD_ITEM));
				Assert.Contains("已领取", run.screen);
				// Claiming ends the run: starting is refused until a reset.
				Assert.Contains("请重置后使用此功能！", Toast(run, "click bnStart"));
			}
		}

		[Fact]
		public void ResettingReturnsToTheFirstFloor()
		{
			using (GameRun run = Enter("ht4", r => { r.level = 35; r.towerLayer = r.towerMaxLayer = 3; }))
			{
				run.Do("click bnOperation");
				Assert.Contains("今天免费重置次数:1", run.screen);
				run.Do("click bnReset");
				Assert.Contains("将要重置", run.screen);
				Assert.Contains("重置完成", Toast(run, "click MsgBoxUI/bnOK"));
				// A reset returns to floor 1 but keeps the best floor, 3.
				Assert.Contains("当前位置：1层 历史记录：3层", run.screen);
				Assert.Contains("剩余2次，本次消耗150元宝", run.screen);
				// Yuanbao still at 5000 shows the free reset was used; the 150 applies only to the
				// next one.
				Assert.Equal(5000, RoleOf(run, "ht4").yuanBao);
			}
		}

		[Fact]
		public void TheRankingListsRolesByHighestFloor()
		{
			using (GameRun run = Enter("ht5", r => r.level = 35))
			{
				// The king is made straight on the server; floor 7 must rank above ht5.
				lock (run.server) { Role king = run.server.newRole("塔王", 3, 2, 1); king.level = 40; king.towerMaxLayer = 7; }
				run.Do("click bnOperation", "click bnRank");
				Assert.Contains("txtName: [00ddfc]Lv.40[-]  塔王", run.screen);
				Assert.Contains("txtFloor: 7", run.screen);
				Assert.Contains("txtName: [00ddfc]Lv.35[-]  ht5", run.screen);
			}
		}
	}
}
