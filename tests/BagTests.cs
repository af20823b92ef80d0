using System.Linq;
using GameServer;
using Xunit;

namespace Tests
{
	/// <summary>Jobs 5-9: buying silver coins, the bag, an item's tip, selling, quick-selling and expanding the bag.</summary>
	public class BagTests
	{
		internal static Role RoleOf(GameRun run)
		{
			return run.server.roles.Values.Single();
		}

		[Fact]
		public void BuyingCoinsSpendsYuanbaoAndRaisesTheCoinInTheTopBar()
		{
			using (GameRun run = GameRun.InMainCity("bagcoins"))
			{
				Assert.Contains("购买[ff9812]63500[-]银币需消耗[ff9812]10元宝[-]", run.Do("click bnAddCoins"));
				run.Do("click bnOK");
				Role r = RoleOf(run);
				Assert.Equal(163500, r.coin);
				Assert.Equal(4990, r.yuanBao);
				Assert.Contains("txtCoin: 163500", run.screen);
				Assert.Equal("6", run.Model("game.modules.mainModule.model.MainModel", "BuyCoinTimes"));
			}
		}

		[Fact]
		public void TheBagShowsTheRolesPiecesAndItemsAndAnItemsTip()
		{
			using (GameRun run = GameRun.InMainCity("bagview"))
			{
				run.Do("click bnBag");
				Assert.Contains("txtSize: 6/60", run.screen);
				Assert.Contains("spriteIcon: 101002", run.screen);
				run.Do("click tabItem");
				Assert.Contains("txtDesc: 强化石", run.screen);
				Assert.Contains("txtNum: x20", run.screen);
				run.Do("click item#1");
				Assert.Contains("ItemTipWindow", run.screen);
				Assert.Contains("用于强化装备，强化等级越高消耗越多", run.screen);
			}
		}

		[Fact]
		public void SellingAPieceTakesItOutOfTheBagForItsPrice()
		{
			using (GameRun run = GameRun.InMainCity("bagsell"))
			{
				run.Do("click bnBag", "click item#2");
				Assert.Contains("Lv.1 木剑", run.screen);
				run.Do("click bnSale");
				Assert.Contains("txtSize: 5/60", run.screen);
				Role r = RoleOf(run);
				Assert.DoesNotContain(r.items, i => i.ItemTempletId == 110100);
				Assert.Equal(100300, r.coin);
				Assert.Contains("txtCoin: 100300", run.Do("click bnCloseWindow", "click bnHome"));
			}
		}

		[Fact]
		public void QuickSellSellsEveryPieceOfTheQuality()
		{
			using (GameRun run = GameRun.InMainCity("bagfast"))
			{
				run.Do("click bnBag", "click bnFastSell");
				Assert.Contains("白色装备:4", run.screen);
				Assert.Contains("绿色装备:1", run.screen);
				run.Do("click bnSell1");
				Assert.Contains("txtSize: 2/60", run.screen);
				Role r = RoleOf(run);
				Assert.Equal(101200, r.coin);
				Assert.DoesNotContain(r.items, i => i.ItemQulity == 1);
			}
		}

		[Fact]
		public void ExpandingTheBagAddsTenCellsForAHundredYuanbao()
		{
			using (GameRun run = GameRun.InMainCity("bagext"))
			{
				run.Do("click bnBag", "click bnExtBag");
				Assert.Contains("txtNextSize: 70", run.screen);
				Assert.Contains("你确定要花费100元宝来扩充10个背包格子吗？", run.Do("click bnExt"));
				run.Do("click bnOK");
				Assert.Contains("txtCrtSize: 70", run.screen);
				Assert.Contains("txtSize: 6/70", run.screen);
				Assert.Equal(4900, RoleOf(run).yuanBao);
			}
		}

		[Fact]
		public void WithTooLittleYuanbaoExpandingAndBuyingCoinsAreRefused()
		{
			using (GameRun run = GameRun.InMainCity("bagpoor"))
			{
				Role r = RoleOf(run);
				r.yuanBao = 5;
				run.Do("click bnAddCoins", "click bnOK");
				Assert.Equal(100000, r.coin);
				Assert.Equal("7", run.Model("game.modules.mainModule.model.MainModel", "BuyCoinTimes"));
				run.Do("click bnBag", "click bnExtBag", "click bnExt", "click bnOK");
				Assert.Equal(60, r.packSize);
				Assert.Equal("60", run.Model("game.modules.bag.model.BagModel", "PackSize"));
				Assert.Equal(5, r.yuanBao);
			}
		}
	}
}
