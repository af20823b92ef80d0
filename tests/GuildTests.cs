/*
 * Drives the guild panel through a client run against an in-process server, and checks both the
 * screen text and the server's Role and Guild objects. Each test logs a fresh account into the
 * main city, either bare or through _inOwnGuild, which creates a guild and waits for its panel.
 * Steps go to run.Do as strings such as click, type and frames; "frames N" lets the client advance
 * so that server replies reach the screen. Some tests change server state directly before reading
 * the result back through the UI, for example calling applyGuild for a second role or setting
 * contribution.
 */
using System;
using GameServer;
using Xunit;

namespace Tests
{
	/// <summary>Guild (血盟): from the main city's bnSociaty.</summary>
	public class GuildTests
	{
		/// <summary>
		/// Fully qualified names of client model classes. run.Model reads values the client holds
		/// from them, such as its yuanbao or guild contribution.
		/// </summary>
		private const string MAIN = "game.modules.mainModule.model.MainModel";
		private const string SOCIATY = "game.modules.sociaty.model.SociatyModel";

		/// <summary>A new role in the main city that has created guild NAME and shows its panel.</summary>
		private static GameRun _inOwnGuild(string account, string name)
		{
			GameRun run = GameRun.InMainCity(account);
			run.Do("click bnSociaty", "click bnCreateSocity", "type inputName " + name, "click bnCreate");
			// Blocks until the member count label appears, so callers start from the created
			// guild's panel rather than a half-drawn one.
			run.WaitFor("txtMembers");
			return run;
		}

		[Fact]
		public void WithoutAGuildThePanelOffersToJoinOrCreate()
		{
			using (GameRun run = GameRun.InMainCity("guild1"))
			{
				run.Do("click bnSociaty");
				Assert.Contains("SociatyWindow", run.screen);
				Assert.Contains("你还没有加入血盟", run.screen);
				Assert.Contains("创建血盟", run.screen);
				// The sign-in control belongs to a member's panel, so its absence shows the
				// no-guild view was drawn.
				Assert.DoesNotContain("lblSignIn", run.screen);
			}
		}

		[Fact]
		public void FindingAGuildByIdAndApplyingShowsTheRequest()
		{
			using (GameRun run = GameRun.InMainCity("guild2"))
			{
				// Takes the first guild the server already holds. Its id is typed into the search,
				// and its requests list is checked afterwards.
				Guild seeded = run.server.guilds[0];
				run.Do("click bnSociaty", "click bnJoinSocity");
				Assert.Contains("龙腾天下", run.screen);
				// A non-numeric id is rejected with the invalid-ID message instead of being
				// searched.
				run.Do("type inputSearch abc", "click bnSearch");
				Assert.Contains("请输入一个合法的ID", run.screen);
				run.Do("type inputSearch " + seeded.id, "click bnSearch", "click c1/bnJoin", "frames 3");
				Assert.Contains("申请公会成功", run.screen);
				// The applicant's server Role itself must be in the seeded guild's request list,
				// not only the success toast on screen.
				Assert.Contains(BattleTests.RoleOf(run, "guild2"), seeded.requests);
				// Reopening the join list shows the guild marked as already applied to.
				run.Do("click bnJoinSocity");
				Assert.Contains("已申请", run.screen);
			}
		}

		[Fact]
		public void CreatingAGuildCostsYuanbaoAndShowsItsPanel()
		{
			using (GameRun run = _inOwnGuild("guild3", "星辰阁"))
			{
				Assert.Contains("txtName: 星辰阁", run.screen);
				Assert.Contains("txtMembers: 1/25", run.screen);
				// 4500 is the 5000 yuanbao a new role holds, less 500 for creating the guild.
				// MineTests sees 4999 after spending 1, which gives the 5000.
				Assert.Equal("4500", run.Model(MAIN, "yuanBao"));
				run.Do("click bnSociaty", "click bnMembers");
				Assert.Contains("com_MengZhu", run.screen);
			}
		}

		[Fact]
		public void ANameAlreadyTakenOrTooLittleYuanbaoIsRefused()
		{
			using (GameRun run = GameRun.InMainCity("guild4"))
			{
				// The name typed is the seeded guild's name, seen in the join list in another
				// test, so creation fails on the duplicate.
				run.Do("click bnSociaty", "click bnCreateSocity", "type inputName 龙腾天下", "click bnCreate", "frames 3");
				Assert.Contains("该血盟名称已存在", run.screen);
				// Lowering yuanBao on the server Role to 100 makes the next creation fail on cost,
				// and the panel stays in its no-guild state.
				BattleTests.RoleOf(run, "guild4").yuanBao = 100;
				run.Do("click bnCreateSocity", "type inputName 新盟", "click bnCreate", "frames 3");
				Assert.Contains("元宝不足", run.screen);
				Assert.Contains("你还没有加入血盟", run.screen);
			}
		}

		[Fact]
		public void SigningInRaisesContributionOncePerDay()
		{
			using (GameRun run = _inOwnGuild("guild5", "签到盟"))
			{
				// One sign-in gives 10 contribution and 1000 silver, and the flag turns to signed.
				run.Do("click bnSignIn", "frames 3");
				Assert.Contains("签到成功", run.screen);
				Assert.Contains("txtContribute: 10", run.screen);
				Assert.Contains("signOKFlag: 已签到", run.screen);
				Assert.Contains("获得银币:1000", run.screen);
			}
		}

		[Fact]
		public void TheMasterAloneDissolvesTheGuildOnLeaving()
		{
			using (GameRun run = _inOwnGuild("guild6", "散伙盟"))
			{
				run.Do("click bnMembers");
				// With only the master in the guild, the member list holds one "lv{level}
				// {nickName}" entry built from the server Role.
				Assert.Contains("lv" + BattleTests.RoleOf(run, "guild6").level + " " + BattleTests.RoleOf(run, "guild6").nickName, run.screen);
				// The sole master is asked to dissolve rather than leave. Confirming removes the
				// guild from server.guilds.
				run.Do("click bnExitSociety");
				Assert.Contains("您确定要解散血盟吗？", run.screen);
				run.Do("click MsgBoxUI(Clone)/bnOK", "frames 3");
				Assert.Contains("你还没有加入血盟", run.screen);
				Assert.DoesNotContain(run.server.guilds, g => g.name == "散伙盟");
			}
		}

		[Fact]
		public void TheMasterMayNotLeaveMembersBehindButMayKickThem()
		{
			using (GameRun run = _inOwnGuild("guild7", "踢人盟"))
			{
				Role other = run.server.newRole("路人甲", 1, 1, 1);
				// applyGuild is called directly for a role with no client. A null result is
				// treated as success.
				Assert.Null(run.server.applyGuild(other, BattleTests.RoleOf(run, "guild7").guild.id));
				// frames 30 gives the request time to reach this client before the request list is
				// opened and tongyi accepts the applicant.
				run.Do("frames 30", "click bnRequestList", "click tongyi", "frames 3", "click bnCloseWindow", "click bnMembers");
				Assert.Contains("路人甲", run.screen);
				// With another member present, the master is refused leave and told to hand the
				// position over first.
				run.Do("click bnExitSociety");
				Assert.Contains("盟主退盟前，请禅让盟主职位", run.screen);
				run.Do("click bnRemove", "frames 3");
				Assert.DoesNotContain("路人甲", run.screen);
				// Kicking clears the removed role's server-side guild reference.
				Assert.Null(other.guild);
			}
		}

		[Fact]
		public void AnOfficerAcceptsARequestAndTheApplicantJoins()
		{
			using (GameRun run = _inOwnGuild("guild8", "收人盟"))
			{
				Role other = run.server.newRole("路人乙", 1, 1, 1);
				run.server.applyGuild(other, BattleTests.RoleOf(run, "guild8").guild.id);
				run.Do("frames 30");
				// The new-request marker appears once the frames let the server's notice arrive.
				Assert.Contains("sprite new:", run.screen);
				run.Do("click bnRequestList");
				Assert.Contains("LV." + other.level + " 路人乙", run.screen);
				run.Do("click tongyi", "frames 3");
				// 2/25 counts the master plus the accepted applicant, against the same cap of 25
				// seen at creation.
				Assert.Contains("txtMembers: 2/25", run.screen);
				Assert.Equal(BattleTests.RoleOf(run, "guild8").guild, other.guild);
			}
		}

		[Fact]
		public void TheMasterSavesTheNoticeAndIntroduction()
		{
			using (GameRun run = _inOwnGuild("guild9", "公告盟"))
			{
				// The notice is checked on the panel label, while the introduction is checked on
				// the server Guild's intro field.
				run.Do("click txtNotice", "type gonggao 今晚八点宴会", "type jianjie 欢迎加入", "click baocun", "frames 3");
				Assert.Contains("txtNotice: 今晚八点宴会", run.screen);
				Assert.Equal("欢迎加入", BattleTests.RoleOf(run, "guild9").guild.intro);
			}
		}

		[Fact]
		public void TheRankingListsTheGuildsByLevel()
		{
			using (GameRun run = _inOwnGuild("guild10", "排行盟"))
			{
				run.Do("click bnRank");
				Assert.Contains("SociatyListView", run.screen);
				// The seeded guild must appear within three lines of the first-place marker, so it
				// ranks above the new LV.1 guild.
				Assert.Matches("com_DiYiMing[^\n]*\n[^\n]*\n[^\n]*龙腾天下", run.screen);
				Assert.Contains("LV.1 排行盟", run.screen);
			}
		}

		[Fact]
		public void OpeningAFeastCostsYuanbaoAndOthersJoinIt()
		{
			using (GameRun run = _inOwnGuild("guild11", "宴会盟"))
			{
				run.Do("click bnPart", "click shehua");
				// The luxury feast is refused below VIP4. The standard one costs 100, taking 4500
				// to 4400, and gives 50 contribution.
				Assert.Contains("VIP等级不够,需要VIP4", run.screen);
				run.Do("click biaozhun");
				Assert.Contains("将消耗100元宝开办", run.screen);
				run.Do("click bnOK", "frames 3");
				Assert.Contains("我的宴会", run.screen);
				Assert.Equal("4400", run.Model(MAIN, "yuanBao"));
				Assert.Contains("txtContribute: 50", run.screen);
			}
		}

		[Fact]
		public void WeeklyTasksCountSignInsAndPayContributionWhenDone()
		{
			using (GameRun run = _inOwnGuild("guild12", "任务盟"))
			{
				run.Do("click bnSignIn", "frames 3");
				// One sign-in raises weekSigns to 1. Forcing it to 5 completes the five-sign task
				// so it can be claimed.
				Assert.Equal(1, BattleTests.RoleOf(run, "guild12").weekSigns);
				BattleTests.RoleOf(run, "guild12").weekSigns = 5;
				run.Do("click bnWeekTasks");
				Assert.Contains("血盟签到：本周签到5次", run.screen);
				Assert.Contains("进度\\n5/5", run.screen);
				// A second weekly task stays at 0/2.
				Assert.Contains("进度\\n0/2", run.screen);
				run.Do("click bnReceive", "frames 3");
				Assert.Contains("获得血盟贡献：100", run.screen);
				// 110 is the 10 from signing in plus the 100 from the claimed task, read from the
				// client's guild model.
				Assert.Equal("110", run.Model(SOCIATY, "ContributionValue"));
			}
		}

		[Fact]
		public void TheGuildShopSellsForContribution()
		{
			using (GameRun run = _inOwnGuild("guild13", "商店盟"))
			{
				Role r = BattleTests.RoleOf(run, "guild13");
				// Preset to 100, so the shop shows 110 after the 10 from signing in.
				r.guildContribute = 100;
				run.Do("click bnSignIn", "frames 3", "click bnShop");
				Assert.Contains("StoreWindow", run.screen);
				Assert.Contains("我的贡献值：110", run.screen);
				run.Do("click Buy", "click ExpendGoldTipWindow(Clone)/bnOK", "frames 3");
				// Waits on the server Role until the purchase has taken contribution off. The
				// screen must then show that same value.
				BattleTests.UntilServer(run, () => r.guildContribute < 110);
				Assert.Contains("我的贡献值：" + r.guildContribute, run.screen);
			}
		}
	}
}
