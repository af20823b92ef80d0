/*
 * Walks the activity hub and the task and mail windows, reading results both on screen and on the
 * server Role. Server state is changed directly under lock(run.server) to reach states that would
 * otherwise need play or days to pass. That covers a cleared stage via taskEvent, yesterday's
 * sign-in by back-dating tasks, and a new mail via sendMail.
 */
using System;
using GameServer;
using game.service.data;
using Xunit;

namespace Tests
{
	/// <summary>Activities, CD-keys, rush rankings, tasks, sign-in, 7-day gifts and mail.</summary>
	public class TaskMailTests
	{
		[Fact]
		public void TheActivitiesHubShowsItsButtonsWithRedDots()
		{
			using (GameRun run = GameRun.InMainCity("promo"))
			{
				run.Do("click bnActivity");
				Assert.Contains("PromotionWindow", run.screen);
				Assert.Contains("每日签到", run.screen);
				Assert.Contains("等级冲榜", run.screen);
				Assert.Contains("label tipDailySign: !", run.screen);
				Assert.Contains("label tipDay7: !", run.screen);
				// The CD-key button shows no red dot.
				Assert.DoesNotContain("tipCDKey", run.screen);
			}
		}

		[Fact]
		public void AKnownCDKeySendsItsRewardByMail()
		{
			using (GameRun run = GameRun.InMainCity("cdkey"))
			{
				run.Do("click bnActivity", "click bnCDKey", "type txtContent VIP888");
				BattleTests.Toast(run, "click bnOK");
				Assert.Contains("领取成功，请打开邮件查收！", run.screen);
				run.Do("click bnCloseWindow", "click bnCloseWindow", "click bnMail");
				// The reward arrives as a mail holding 200 yuanbao.
				Assert.Contains("CDKey兑换奖励", run.screen);
				Assert.Contains("元宝：200", run.screen);
			}
		}

		[Fact]
		public void CDKeysEmptyUnknownOrUsedAreRefused()
		{
			using (GameRun run = GameRun.InMainCity("cdkeyno"))
			{
				run.Do("click bnActivity", "click bnCDKey");
				BattleTests.Toast(run, "click bnOK");
				Assert.Contains("请输入CDKey", run.screen);
				run.Do("type txtContent NOSUCHKEY");
				BattleTests.Toast(run, "click bnOK");
				Assert.Contains("CDKey无效", run.screen);
				// The first OK here claims VIP888; the second, inside Toast, is refused as already
				// used.
				run.Do("type txtContent VIP888", "click bnOK");
				BattleTests.Toast(run, "click bnOK");
				Assert.Contains("该CDKey已经领取过了", run.screen);
				// Two mails: the one the role starts with and the single VIP888 reward, since the
				// refused tries send nothing.
				Assert.Equal(2, BattleTests.RoleOf(run, "cdkeyno").mails.Count);
			}
		}

		[Fact]
		public void TheLevelRushRanksTheRoles()
		{
			using (GameRun run = GameRun.InMainCity("rush"))
			{
				run.Do("click bnActivity", "click bnLevelRush");
				Assert.Contains("LevelRushWindow", run.screen);
				Assert.Contains("[ff9812]rush角色[-]\\n[1c8ee5]Lv." + BattleTests.RoleOf(run, "rush").level + "[-]", run.screen);
				// A fresh server has no one on the rush board yet, while the role's own entry
				// still shows.
				Assert.Contains("暂无玩家上榜", run.screen);
				Assert.Contains("达到[ff9812]30[-]级奖励", run.screen);
				run.Do("click bnCloseWindow");
				Assert.Contains("PromotionWindow", run.screen);
			}
		}

		[Fact]
		public void AFinishedTaskIsClaimedForItsReward()
		{
			using (GameRun run = GameRun.InMainCity("task"))
			{
				run.Do("click bnTask");
				Assert.Contains("初入江湖：通关比奇郊外", run.screen);
				Assert.Contains("进度\\n0/1", run.screen);
				run.Do("click bnDaily");
				Assert.Contains("每日BOSS：挑战BOSS3次", run.screen);
				run.Do("click bnCloseWindow");
				// taskEvent reports stage 5000101 cleared once, which finishes the first main
				// task.
				lock (run.server) run.server.taskEvent(BattleTests.RoleOf(run, "task"), Server.TASK_STAGE, 1, 5000101);
				run.Do("click bnTask");
				Assert.Contains("进度\\n1/1", run.screen);
				int coin = BattleTests.RoleOf(run, "task").coin;
				run.Do("click bnReceive");
				// Claiming moves on to the next main task at 0/1 and pays at least 1000 coin.
				Assert.Contains("初露锋芒：通关银杏山谷", run.screen);
				Assert.Contains("进度\\n0/1", run.screen);
				Assert.True(BattleTests.RoleOf(run, "task").coin >= coin + 1000);
			}
		}

		[Fact]
		public void SigningInTodayMarksTheDay()
		{
			using (GameRun run = GameRun.InMainCity("signin"))
			{
				int stones = run.server.count(BattleTests.RoleOf(run, "signin"), 500001);
				run.Do("click bnActivity", "click bnDailySign");
				Assert.Contains("label txtDay: 今天", run.screen);
				Assert.Contains("已累计签到0天", run.screen);
				run.Do("click signCell");
				Assert.Contains("label selected: 已签到", run.screen);
				Assert.Contains("已累计签到1天", run.screen);
				run.Do("click bnCloseWindow");
				Assert.DoesNotContain("tipDailySign", run.screen);
				// Today's sign-in pays at least 5 of item 500001 and clears the hub's red dot.
				Assert.True(run.server.count(BattleTests.RoleOf(run, "signin"), 500001) >= stones + 5);
			}
		}

		[Fact]
		public void TheFirstDayOfTheGiftsIsClaimed()
		{
			using (GameRun run = GameRun.InMainCity("day7"))
			{
				run.Do("click bnActivity", "click bnDay7");
				Assert.Contains("Day7RewardWindow", run.screen);
				run.Do("click bnGet");
				Assert.Contains("sprite spState: YiLingQu_123x34", run.screen);
				Assert.DoesNotContain("lblGet", run.screen);
				// After the day-one claim, coin must reach at least 110000.
				Assert.True(BattleTests.RoleOf(run, "day7").coin >= 110000);
				Assert.DoesNotContain("tipDay7", run.Do("click bnCloseWindow"));
			}
		}

		[Fact]
		public void SignInAndGiftsMoveOnADayLater()
		{
			using (GameRun run = GameRun.InMainCity("nextday"))
			{
				// Tasks whose CTaskSub record, keyed mainId * 1000 + subId (main 5 and sub 3 give
				// 5003), has category 2 or more are set to status 2 with yesterday's date.
				lock (run.server)	// signed in and the first gift claimed yesterday
					foreach (TaskState t in BattleTests.RoleOf(run, "nextday").tasks.Values)
						if (Server.num(run.server.record("CTaskSub", t.mainId * 1000 + t.subId), "category") >= 2) { t.status = 2; t.day = DateTime.Today.AddDays(-1); }
				run.Do("click bnActivity");
				// With yesterday's claim done, the next gift day shows its red dot again.
				Assert.Contains("label tipDay7: !", run.screen);
				run.Do("click bnDailySign");
				Assert.Contains("已累计签到1天", run.screen);
				Assert.Contains("label txtDay: 今天", run.screen);
				int coin = BattleTests.RoleOf(run, "nextday").coin;
				// signCell#1 is the second day's cell.
				run.Do("click signCell#1");
				Assert.Contains("已累计签到2天", run.screen);
				Assert.True(BattleTests.RoleOf(run, "nextday").coin >= coin + 5000);   // day 2: 5000, doubled only from VIP 1
			}
		}

		[Fact]
		public void AMailAttachmentIsClaimedOnce()
		{
			using (GameRun run = GameRun.InMainCity("mail"))
			{
				// The mail tip shows on entry because of the mail the role starts with.
				Assert.Contains("sprite mTipMail", run.screen);
				// Adds a second mail with a Gold 50 attachment, so two attachments are claimed
				// below.
				lock (run.server) run.server.sendMail(BattleTests.RoleOf(run, "mail"), "系统", "补偿", new StructMailContain { Gold = 50 });
				run.Do("click bnMail");
				Assert.Contains("欢迎来到龙腾世界", run.screen);
				Assert.Contains("领取奖励", run.screen);
				run.Do("click lingqujiangli");
				Assert.Contains("删  除", run.screen);
				run.Do("click lingqujiangli");	// the other mail, in the same window
				// 5150 is the 5000 a new role holds plus the 150 the two attachments bring
				// together.
				Assert.Equal(5150, BattleTests.RoleOf(run, "mail").yuanBao);
				Assert.True(BattleTests.RoleOf(run, "mail").coin >= 110000);
				// Once both are claimed, no claim button remains.
				Assert.DoesNotContain("lingqujiangli", run.screen);
			}
		}

		[Fact]
		public void ReadMailsAreDeletedOneOrAll()
		{
			using (GameRun run = GameRun.InMainCity("maildel"))
			{
				// A null attachment makes a plain mail, which shanchu then deletes.
				lock (run.server) run.server.sendMail(BattleTests.RoleOf(run, "maildel"), "系统", "维护公告", null);
				run.Do("click bnMail", "click shanchu");
				Assert.DoesNotContain("维护公告", run.screen);
				// The starting mail's attachment is claimed first; quanbushanchu then removes the
				// rest, leaving no mail and no tip.
				run.Do("click lingqujiangli", "click quanbushanchu");
				Assert.DoesNotContain("欢迎来到龙腾世界", run.screen);
				Assert.DoesNotContain("mTipMail", run.screen);
				Assert.Empty(BattleTests.RoleOf(run, "maildel").mails);
			}
		}
	}
}
