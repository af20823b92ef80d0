/*
 * Covers the ghost list, decomposing, altar summons, fragment exchange, the soul-jade shop and the
 * god beasts, checked both on screen and on the server's Role. Every test starts from a new role
 * in the main city except the drop-list test. That test shares one server across two logins so the
 * role persists between them. BattleTests.Toast is used wherever the only sign of a result is a
 * popup.
 */
using System.Linq;
using GameServer;
using Xunit;

namespace Tests
{
	/// <summary>Ghosts and god beasts, from the main city's 元神, 祭坛 and 神兽 buttons.</summary>
	public class GhostTests
	{
		[Fact]
		public void TheGhostWindowListsTheSeededGhosts()
		{
			using (GameRun run = GameRun.InMainCity("ghost2"))
			{
				Role r = BattleTests.RoleOf(run, "ghost2");
				run.Do("click bnPets");
				// The count comes from the server's Role, over the cap of 120 that the window
				// shows.
				Assert.Contains("元神数量：" + r.pets.Count + "/120", run.screen);
				// Every pet's level is followed by its coloured name.
				foreach (var p in r.pets) Assert.Contains("Lv" + p.Level + " [", run.screen);
				Assert.Contains("[47e51c]骷髅精灵[-]", run.screen);
				Assert.Contains("[1c8ee5]白野猪[-]", run.screen);
			}
		}

		[Fact]
		public void GhostsAreDecomposedOneAtATimeOrInABatchForSoulJade()
		{
			using (GameRun run = GameRun.InMainCity("ghost3"))
			{
				Role r = BattleTests.RoleOf(run, "ghost3");
				int soul = r.petSoul;
				run.Do("click bnPets");
				// Selling the third pet gives 50 and drops the count from 3 to 2.
				Assert.Contains("获得50魂玉", BattleTests.Toast(run, "click item#2/bnSell"));
				Assert.Contains("元神数量：2/120", run.screen);
				run.Do("click bnSell");
				// The doubled backslash matches a literal backslash-n in the screen text, not a
				// line break.
				Assert.Contains("可分解元神：2个\\n可获得魂玉：40", run.screen);
				Assert.Contains("获得40魂玉", BattleTests.Toast(run, "click bnDecompose"));
				Assert.Contains("元神数量：0/120", run.screen);
				// 50 from the single sale plus 40 from the batch gives 90 in all.
				Assert.Equal(soul + 90, r.petSoul);
			}
		}

		[Fact]
		public void TheAltarSummonsFreeOnceThenForYuanBao()
		{
			using (GameRun run = GameRun.InMainCity("ghost4"))
			{
				Role r = BattleTests.RoleOf(run, "ghost4");
				int gold = r.yuanBao;
				run.Do("click bnSkills");
				Assert.Contains("label txtOneCost: 免费召唤", run.screen);
				run.Do("click bnOne", "frames 100");
				Assert.Contains("GhostRecruitResultWindow", run.screen);
				Assert.Contains("label txtName: [", run.screen);
				Assert.Contains("label txtOneCost: 元宝:100", run.screen);
				// The first summon is free, so yuanbao is unchanged until the second summon costs
				// 100.
				Assert.Equal(gold, r.yuanBao);
				run.Do("click GhostRecruitResultWindow(Clone)/bnCloseWindow", "click bnOne", "frames 10");
				Assert.Equal(gold - 100, r.yuanBao);
				// petExtractTimes counts the free summon too, so it is 2.
				Assert.Equal(2, r.petExtractTimes);
			}
		}

		[Fact]
		public void AGhostIsComposedFromEnoughFragmentsOnly()
		{
			using (GameRun run = GameRun.InMainCity("ghost5"))
			{
				Role r = BattleTests.RoleOf(run, "ghost5");
				run.Do("click bnPets", "click bnExchange");
				Assert.Contains("[00FF00]数量:10/10[-]", run.screen);
				run.Do("click item/bnExchange", "frames 100");
				Assert.Contains("label txtName: [47e51c]骷髅精灵[-]", run.screen);
				Assert.Contains("元神数量：4/120", run.screen);
				// All 10 fragments go into one ghost, which takes the count to 4 and leaves no
				// fragments.
				Assert.Equal(0, run.server.count(r, 500031));
				run.Do("click GhostRecruitResultWindow(Clone)/bnCloseWindow");
				Assert.Contains("[FF0000]数量不足[-]", BattleTests.Toast(run, "click item/bnExchange"));
				// The second exchange is refused, so the count stays at 4.
				Assert.Equal(4, r.pets.Count);
			}
		}

		[Fact]
		public void TheDropListStartsTheBossFightOfAClearedStage()
		{
			// This test owns the server, so the role survives from one run to the next; finally
			// stops it even if an assert fails.
			Server server = new Server(GameRun.Root);
			server.Start(0, 0);
			try
			{
				using (GameRun run = GameRun.InMainCity("ghost6", null, server))
				{
					run.Do("click bnPets", "click bnExchange", "click item/bnDrops");
					Assert.Contains("银杏山谷的BOSS牛魔王", run.screen);
					Assert.Contains("label txtUnPass: 未通关", run.screen);
				}
				// The stage is marked cleared on the server between the two runs, so the second
				// login loads it.
				server.roleByName("ghost6角色").gameMaxLevel = 5000102;
				// A run given a shared server does not stop it on dispose, and this role already
				// exists, so it only logs in.
				using (GameRun run = new GameRun(server))
				{
					run.Login("ghost6");
					run.Do("frames 10", "click bnPets", "click bnExchange", "click item/bnDrops");
					Assert.DoesNotContain("未通关", run.screen);
					run.Do("click item/bnFight", "frames 10");
					Assert.DoesNotContain("GhostDropWindow", run.screen);
					Assert.DoesNotContain("GhostExchangeWindow", run.screen);
					// Starting the fight closes both ghost windows and opens the battle window.
					Assert.Contains("BattleWindow", run.screen);
				}
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void TheSoulJadeShopSellsForSoulJadeAndRefusesWhenShort()
		{
			using (GameRun run = GameRun.InMainCity("ghost7"))
			{
				Role r = BattleTests.RoleOf(run, "ghost7");
				int soul = r.petSoul;
				run.Do("click bnPets", "click bnShop", "frames 10");
				Assert.Contains("[47e51c]骷髅精灵碎片[-]", run.screen);
				run.Do("click item0/bnBuy");
				Assert.Contains("元神兑换成功", BattleTests.Toast(run, "click bnOK"));
				// One buy costs 50 soul jade.
				Assert.Equal(soul - 50, r.petSoul);
				Assert.Equal(15, run.server.count(r, 500031));
				// A delta sets petSoul to exactly 60, and the 10 frames let the client show it
				// before the refused buy.
				run.server.addPetSoul(run.server.sessionOf(r), r, 60 - r.petSoul);
				run.Do("frames 10");
				Assert.Contains("[ff0000]魂玉不足[-]", BattleTests.Toast(run, "click item1/bnBuy"));
				Assert.Equal(60, r.petSoul);
			}
		}

		[Fact]
		public void TheSoulJadeShopsFreeRefreshIsUsedWithoutAskingForSoulJade()
		{
			using (GameRun run = GameRun.InMainCity("ghost1"))
			{
				Role r = BattleTests.RoleOf(run, "ghost1");
				int soul = r.petSoul;
				run.Do("click bnPets", "click bnShop", "frames 10");
				Assert.Contains("label txtFreeTime: 免费刷新次数:1", run.screen);
				run.Do("click bnRefresh", "frames 10");
				Assert.DoesNotContain("ExpendGoldTipWindow", run.screen);
				// The free refresh is recorded on shop 6 without a prompt, and the soul jade is
				// unchanged.
				Assert.Equal(1, r.shops[6].freeUsed);
				Assert.Equal(soul, r.petSoul);
				// With the free refresh used, the label shows the soul-jade price of a refresh.
				Assert.Contains("label txtFreeTime: 魂玉:100", run.screen);
			}
		}

		[Fact]
		public void AGhostsRankIsRaisedForSilverAndStones()
		{
			using (GameRun run = GameRun.InMainCity("ghost8"))
			{
				Role r = BattleTests.RoleOf(run, "ghost8");
				run.Do("click bnPets", "click item/bnUpgrade");
				int coin = r.coin, stones = run.server.count(r, 500004);
				Assert.Contains("label txtCurrent: 当前品阶：0", run.screen);
				run.Do("click GhostUpgradeWindow(Clone)/bnUpgrade", "frames 10");
				Assert.Contains("label txtCurrent: 当前品阶：1", run.screen);
				Assert.Contains("[47e51c]骷髅精灵(+1)[-]", run.screen);
				// item/bnUpgrade acts on the first pet, which is now rank 1.
				Assert.Equal(1, r.pets.First().CyLevel);
				Assert.Equal(coin - 10000, r.coin);
				// One rank costs 10000 silver and 2 of the item counted above.
				Assert.Equal(stones - 2, run.server.count(r, 500004));
			}
		}

		[Fact]
		public void TheGodBeastWindowShowsTheFourBeastsAndTheShenHunStage()
		{
			using (GameRun run = GameRun.InMainCity("ghost9"))
			{
				run.Do("click bnGodMonster", "frames 10");
				Assert.Contains("GodMonsterWindow", run.screen);
				// Splitting gives one more piece than there are matches, so subtracting 1 counts
				// four beasts at LV.1.
				Assert.Equal(4, run.screen.Split(new[] { "label level: LV.1" }, System.StringSplitOptions.None).Length - 1);
				// The total level of 4 is the four beasts at level 1 each.
				Assert.Contains("[00baff]总等级：4\\n未激活[-]", run.screen);
			}
		}

		[Fact]
		public void FeedingGemsRaisesTheBeastsLevel()
		{
			using (GameRun run = GameRun.InMainCity("ghost10"))
			{
				Role r = BattleTests.RoleOf(run, "ghost10");
				run.Do("click bnGodMonster", "frames 10", "click beast0/icon");
				// Devouring with no gem chosen only toasts a prompt; shuaixuan then picks the
				// gems.
				Assert.Contains("请选择宝石，进行吞噬进阶！", BattleTests.Toast(run, "click tuishi"));
				run.Do("click shuaixuan");
				Assert.Contains("吞噬成功！", BattleTests.Toast(run, "click tuishi"));
				Assert.Contains("label Level: LV.3", run.screen);
				// The devour uses every gem of that item and lifts the beast to LV.3.
				Assert.Equal(0, run.server.count(r, 500010));
				run.Do("click GodMonsterDevourWindow(Clone)/bnCloseWindow", "frames 10");
				// Once the devour window is closed, the beast window shows the new level.
				Assert.Contains("label level: LV.3", run.screen);
			}
		}
	}
}
