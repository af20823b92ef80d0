using System.Linq;
using GameServer;
using Xunit;

namespace Tests
{
	/// <summary>Buying silver coins, the bag, an item's tip, selling, quick-selling and expanding the bag.</summary>
	public class BagTests
	{
		/// <summary>The bag's size line as the server's bag reads (idle battles may drop pieces meanwhile).</summary>
		private static string Size(GameRun run)
		{
			Role r = BattleTests.RoleOf(run);
			// Only records of type 1 take bag cells, so items of other types are left out of the
			// count.
			return "txtSize: " + r.items.Count(i => Server.num(run.server.record("CEquipment", i.ItemTempletId), "type") == 1) + "/" + r.packSize;
		}

		private static string Coin(GameRun run)
		{
			return run.Model("game.modules.mainModule.model.MainModel", "coin");
		}

		[Fact]
		public void BuyingCoinsSpendsYuanbaoAndRaisesTheCoinInTheTopBar()
		{
			using (GameRun run = GameRun.InMainCity("bagcoins"))
			{
				Role r = BattleTests.RoleOf(run);
				// The coin amount grows with level: level 1 gives 20000, level 3 gives 2 * 1500 +
				// 20000 = 23000.
				int coin = r.coin, gain = (r.level - 1) * 1500 + 20000;
				Assert.Contains("购买[ff9812]" + gain + "[-]银币需消耗[ff9812]10元宝[-]", run.Do("click bnAddCoins"));
				run.Do("click Toggle", "click bnOK");
				Assert.Equal(coin + gain, r.coin);
				// 5000 less the 10 yuanbao price gives 4990.
				Assert.Equal(4990, r.yuanBao);
				Assert.Equal(r.coin.ToString(), Coin(run));
				// The count of coin buys left starts at 5 and one buy makes it 4; a refused buy
				// leaves it at 5.
				Assert.Equal("4", run.Model("game.modules.mainModule.model.MainModel", "BuyCoinTimes"));
				Assert.DoesNotContain("com_gou", run.Do("click bnBag", "click bnExtBag", "click bnExt"));	// the tick was the coins' only
			}
		}

		[Fact]
		public void TheBagShowsTheRolesPiecesAndItemsAndAnItemsTip()
		{
			using (GameRun run = GameRun.InMainCity("bagview"))
			{
				run.Do("click bnBag");
				Assert.Contains(Size(run), run.screen);
				Assert.Contains("spriteIcon: 101002", run.screen);
				run.Do("click tabItem");
				Assert.Contains("txtDesc: 强化石", run.screen);
				Assert.Contains("txtNum: x20", run.screen);
				run.Do("click item#0");
				Assert.Contains("ItemTipWindow", run.screen);
				Assert.Contains("万能碎片", run.screen);
				Assert.Contains("Label_1: x3", run.screen);
			}
		}

		[Fact]
		public void SellingAPieceTakesItOutOfTheBagForItsPrice()
		{
			using (GameRun run = GameRun.InMainCity("bagsell"))
			{
				Role r = BattleTests.RoleOf(run);
				lock (run.server) r.sellWhite = 1;	// a white piece that an idle fight drops meanwhile is sold at once, out of the bag
				run.Do("click bnBag", "click item#1");
				Assert.Contains("Lv.1 木剑", run.screen);
				// Swords are counted before the sale because the role may hold more than one; the
				// sale must remove exactly one.
				int swords = r.items.Count(i => i.ItemTempletId == 110100);
				Assert.Contains("物品出售，获得银币:300", BattleTests.Toast(run, "click bnSale"));
				// The sale lands on the server a little later, so the test waits for the count to
				// drop.
				BattleTests.UntilServer(run, () => r.items.Count(i => i.ItemTempletId == 110100) == swords - 1);
				Assert.Contains(Size(run), run.screen);
				Assert.Equal(r.coin.ToString(), Coin(run));
			}
		}

		[Fact]
		public void QuickSellSellsEveryPieceOfTheQuality()
		{
			using (GameRun run = GameRun.InMainCity("bagfast"))
			{
				run.Do("click bnBag");
				Role r = BattleTests.RoleOf(run);
				for (int n = 0; n < 2; n++)	// again in the same login on a sword given after the first sale
				{
					run.Do("frames 10", "click bnFastSell");
					// The white pieces are read after the quick-sell window opens, so the list
					// matches the count it shows.
					var whites = r.items.Where(i => i.ItemQulity == 1 && Server.num(run.server.record("CEquipment", i.ItemTempletId), "type") == 1).ToList();
					Assert.Contains("白色装备:" + whites.Count, run.screen);
					int coin = r.coin;
					run.Do("click bnSell1");
					Assert.Contains(Size(run), run.screen);
					// The coin rises by the sum of each sold piece's buyingRateCoin.
					Assert.Equal(coin + whites.Sum(i => Server.num(run.server.record("CEquipment", i.ItemTempletId), "buyingRateCoin")), r.coin);
					Assert.DoesNotContain(r.items, i => whites.Contains(i));
					lock (run.server) run.server.give(run.server.sessionOf(r), r, 110100, 1);
				}
			}
		}

		[Fact]
		public void ExpandingTheBagAddsTenCellsForAHundredYuanbao()
		{
			using (GameRun run = GameRun.InMainCity("bagext"))
			{
				run.Do("click bnBag", "click bnExtBag");
				// 60 cells plus the 10 bought gives 70.
				Assert.Contains("txtNextSize: 70", run.screen);
				Assert.Contains("你确定要花费100元宝来扩充10个背包格子吗？", run.Do("click bnExt"));
				run.Do("click bnOK");
				Assert.Contains("txtCrtSize: 70", run.screen);
				Assert.Contains(Size(run), run.screen);
				// 5000 less the 100 yuanbao price gives 4900.
				Assert.Equal(4900, BattleTests.RoleOf(run).yuanBao);
			}
		}

		[Fact]
		public void WithTooLittleYuanbaoExpandingAndBuyingCoinsAreRefused()
		{
			using (GameRun run = GameRun.InMainCity("bagpoor"))
			{
				Role r = BattleTests.RoleOf(run);
				// 5 yuanbao is below both the 10 for coins and the 100 for cells.
				r.yuanBao = 5;
				int coin = r.coin;
				run.Do("click bnAddCoins");
				Assert.Contains("元宝不足", BattleTests.Toast(run, "click bnOK"));
				Assert.Equal(coin, r.coin);
				Assert.Equal("5", run.Model("game.modules.mainModule.model.MainModel", "BuyCoinTimes"));
				run.Do("click bnBag", "click bnExtBag", "click bnExt");
				Assert.Contains("元宝不足，无法扩充背包", BattleTests.Toast(run, "click bnOK"));
				Assert.Equal(60, r.packSize);
				Assert.Equal("60", run.Model("game.modules.bag.model.BagModel", "PackSize"));
				Assert.Equal(5, r.yuanBao);
			}
		}
	}
}
