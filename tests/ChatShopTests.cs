/*
 * Tests chat channels, the system-message marquee, the yuanbao mall and its refreshes through host
 * lines, each test starting from a new role made in the main city. GameCalls derives from
 * MarshalByRefObject so that, once made in the game's domain, its calls act on that domain's
 * statics and models. pay sets the SDK test flag before asking PlatformModel to pay. Server
 * effects are read from the Role and the server's item counts once the screen has changed.
 */
using System;
using GameServer;
using Xunit;

namespace Tests
{
	/// <summary>The test's own calls in the game's AppDomain.</summary>
	public class GameCalls : MarshalByRefObject
	{
		/// <summary>Pays through the UC SDK stand-in, the player paying (or not).</summary>
		public void pay(bool paid, float cost)
		{
			// paidForTest is a static in the game's domain, so it is set from code running there,
			// before the pay call reads it.
			game.modules.platform.model.UCGameSdk.paidForTest = paid;
			teltabex.mvc.MVCCharge.Instance.fetchModel<game.modules.platform.model.PlatformModel>().pay(cost, "60元宝");
		}

		/// <summary>
		/// A null lease never expires, so the proxy stays usable for the whole run.
		/// </summary>
		public override object InitializeLifetimeService() { return null; }
	}

	public class ChatShopTests
	{
		[Fact]
		public void AWorldLineIsListedAndAnEmptyOrGuildlessLineIsRefused()
		{
			using (GameRun run = GameRun.InMainCity("chat1", "说话人"))
			{
				// Sending with an empty input is refused before anything is listed.
				run.Do("click bnChat", "click bnSend");
				Assert.Contains("请输入内容", run.screen);
				run.Do("type txtInput 大家好", "click bnSend");
				Assert.Contains("[66FFFF]说话人[-]：大家好", run.screen);
				run.Do("click worldType", "type txtInput 血盟的兄弟们", "click bnSend");
				Assert.Contains("你还没有加入血盟", run.screen);
				// After worldType is clicked, the earlier world line is gone from the list, so the
				// list follows the chosen channel.
				Assert.DoesNotContain("大家好", run.screen);
				Role me = BattleTests.RoleOf(run);
				// The role is given a guild on the server with itself as a member, and the next
				// send on the same channel then goes through.
				me.guild = new Guild { id = 7, name = "测试盟" };
				me.guild.members.Add(me);
				run.Do("type txtInput 血盟的兄弟们", "click bnSend");
				Assert.Contains("[66FFFF]说话人[-]：血盟的兄弟们", run.screen);
			}
		}

		[Fact]
		public void TheRecentChattersListTheSpeakers()
		{
			using (GameRun run = GameRun.InMainCity("chat2", "听众"))
			{
				// A second role speaks on channel 0 from the server side, so it counts as a recent
				// chatter without a second client.
				run.server.say(run.server.newRole("路人甲", 2, 2, 1), 0, "有人组队吗");
				run.Do("click bnChat", "click spListBG");
				Assert.Contains("label txtName: 路人甲", run.screen);
				Assert.Contains("sprite icon: daoshi_nvs", run.screen);
				run.Do("click ui");
				Assert.Contains("ArenaRoleWindow", run.screen);
				Assert.Contains("路人甲(+1)", run.screen);
			}
		}

		[Fact]
		public void ASystemMessageScrollsInTheMarquee()
		{
			using (GameRun run = GameRun.InMainCity("chat3", "看公告"))
			{
				run.server.systemMessage("服务器将于今晚维护");
				run.Do("frames 10");
				// Assert.Matches takes a regular expression, so " +" allows one or more spaces
				// before the text.
				Assert.Matches("label txtContent: +服务器将于今晚维护", run.screen);
				run.Do("click bnChat");
				Assert.Contains("[FF0000]系统[-]：服务器将于今晚维护", run.screen);
			}
		}

		[Fact]
		public void BuyingInTheMallTakesTheGoldAndFillsTheBag()
		{
			using (GameRun run = GameRun.InMainCity("shop1", "买家"))
			{
				Role role = BattleTests.RoleOf(run);
				int stones = run.server.count(role, 500001);
				run.Do("click bnBag", "click tabItem", "click BagUI(Clone)/bnCloseWindow", "click bnHome", "click bnShop", "click Buy");
				Assert.Contains("你确定要消耗20元宝，购买", run.screen);
				run.Do("click bnOK");
				Assert.Contains("商品购买成功", run.screen);
				Assert.Contains("label txtYuanBao: 4980", run.screen);
				Assert.Contains("label lblBuy: 已购买", run.screen);
				// One purchase adds 10 of the item counted at the start.
				Assert.Equal(stones + 10, run.server.count(role, 500001));
				// Only the server's Role changes here; the refused buy leaves the balance at
				// exactly 40.
				role.yuanBao = 40;
				run.Do("click StoreCell#1/Buy", "click bnOK");
				Assert.Contains("元宝不足", run.screen);
				Assert.Equal(40, role.yuanBao);
				run.Do("click StoreWindow(Clone)/bnCloseWindow", "click bnBag", "click tabItem");	// opened again, the bag shows the purchase
				Assert.Contains("强化石\n  label txtNum: x" + (stones + 10), run.screen);
			}
		}

		[Fact]
		public void TheFirstRefreshIsFreeTheNextCostsGold()
		{
			using (GameRun run = GameRun.InMainCity("shop2", "刷新者"))
			{
				run.Do("click bnShop", "click Buy", "click bnOK");
				// The first refresh is shown as free.
				Assert.Contains("label lblXiaohao: 免费1次", run.screen);
				run.Do("click Refresh");
				Assert.DoesNotContain("已购买", run.screen);
				Assert.Contains("label lblXiaohao: 20", run.screen);
				run.Do("click Refresh");
				Assert.Contains("你确定要消耗[ff9812]20元宝[-]刷新商店吗", run.screen);
				run.Do("click bnOK");
				// 4980 - 20 = 4960 after the paid refresh.
				Assert.Contains("label txtYuanBao: 4960", run.screen);
				// After one free and one paid refresh, refreshCounts is 1.
				Assert.Equal(1, BattleTests.RoleOf(run).shops[1].refreshCounts);
			}
		}

		[Fact]
		public void UntickingDontAskAgainKeepsAskingBeforeSpendingGold()
		{
			using (GameRun run = GameRun.InMainCity("shop3", "反悔者"))
			{
				// Clicking the toggle twice leaves "don't ask again" unticked.
				run.Do("click bnShop", "click Buy", "click ExpendGoldTipWindow(Clone)/Toggle", "click ExpendGoldTipWindow(Clone)/Toggle", "click bnOK");
				Assert.Contains("label txtYuanBao: 4980", run.screen);
				// Because the prompt is still asked for, the second buy opens it again and spends
				// nothing yet, so the balance stays 4980.
				run.Do("click StoreCell#1/Buy");
				Assert.Contains("ExpendGoldTipWindow", run.screen);
				Assert.Contains("label txtYuanBao: 4980", run.screen);
			}
		}
	}
}
