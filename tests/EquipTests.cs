/*
 * Exercises the equipment windows and checks their effects on the pieces stored on the server.
 * Piece finds a piece by template id in the bag or among worn items and rereads it from the
 * server. Change edits a piece on the server and pushes a pack change, so the client shows the new
 * state before the test clicks. Tests that assign server.luck a Dice make the random outcomes
 * fixed, and ShortSettling shortens the host's settle time for screens that never settle.
 */
using System;
using System.Linq;
using GameServer;
using game.service.data;
using Xunit;

namespace Tests
{
	/// <summary>An equipment piece's hub, strengthening, blessing, smelting, the god-item lottery, devouring,
	/// inheriting a god attribute and transferring strengthen levels.</summary>
	public class EquipTests
	{
		/// <summary>Dice that always roll the given share of their range (0 lowest: every chance succeeds; 1 highest).</summary>
		private class Dice : Random
		{
			/// <summary>
			/// The share is the fraction, from 0 to 1, of the highest result n-1.
			/// </summary>
			private readonly double m_share;
			public Dice(double share) { m_share = share; }
			/// <summary>
			/// Only Next(int) is overridden. Next(100) gives 0 at share 0, 99 at share 1 and
			/// (int)49.5 = 49 at share 0.5.
			/// </summary>
			public override int Next(int n) { return (int)((n - 1) * m_share); }
		}

		/// <summary>Lives in the game's domain: sets how long the host settles after a line at most.</summary>
		public class Settling : MarshalByRefObject
		{
			/// <summary>
			/// MaxSettle is a host static in the game's domain, and it stays as set until something
			/// sets it again.
			/// </summary>
			public void set(double seconds) { Host.Program.MaxSettle = seconds; }
		}

		/// <summary>A god piece's looping effect keeps the screen from ever settling: its tests wait 1.5 s after a line.</summary>
		private static void ShortSettling(GameRun run)
		{
			// 1.5 s replaces the 20 s that GameDriver.boot sets.
			run.In<Settling>().set(1.5);
		}

		private static SturctItemInfo Piece(GameRun run, int templateId)
		{
			Role r = BattleTests.RoleOf(run);
			// Worn pieces are flattened from their per-slot lists after the bag. First throws when
			// no piece has the template id. findItem rereads the server's record by item id.
			return run.server.findItem(r, r.items.Concat(r.worn.Values.SelectMany(l => l)).First(i => i.ItemTempletId == templateId).ItemId);
		}

		/// <summary>Changes a bag piece on the server and pushes it to the client as the server does.</summary>
		private static void Change(GameRun run, SturctItemInfo piece, Action<SturctItemInfo> change)
		{
			change(piece);
			run.server.sync(run.server.sessionOf(BattleTests.RoleOf(run)), new MsgSysPackChangeResult { ItemInfos = { piece } });
			// The 10 frames let the client take in the pushed pack change before the test's next
			// click.
			run.Do("frames 10");
		}

		[Fact]
		public void APieceOfTheBagShowsItsAttributes()
		{
			using (GameRun run = GameRun.InMainCity("eqinfo"))
			{
				run.Do("click bnBag", "click item#0");
				Assert.Contains("Lv.10 骷髅头盔", run.screen);
				Assert.Contains("txtNormalProp: 魔防：10", run.screen);
				Assert.Contains("txtProp: [00CCFD]物防：5(+0)", run.screen);
				Assert.Contains("lblQianghua: 强化", run.screen);
				Assert.DoesNotContain("lblTunshi", run.screen);
			}
		}

		[Fact]
		public void StrengtheningRaisesTheLevelAndMainAttributeForSilverAndStones()
		{
			using (GameRun run = GameRun.InMainCity("eqstrong"))
			{
				run.Do("click bnBag", "click item#0", "click Button_Qianghua");
				Assert.Contains("NextLevelAtt: 魔防：11", run.screen);
				// The silver shown here is exactly what one strengthen takes, as the coin check
				// below confirms.
				Assert.Contains("txtNum: 银币：829", run.screen);
				Role r = BattleTests.RoleOf(run);
				int coin = r.coin, stones = run.server.count(r, 500001);
				run.Do("click Button_Strengthen");
				Assert.Contains("CurrentAtt: 魔防：11", run.screen);
				Assert.Contains("txtStrong: 1", run.screen);
				Assert.Equal(1, Piece(run, 101002).ItemStreng);
				Assert.Equal(coin - 829, r.coin);
				// One strengthen also uses one stone.
				Assert.Equal(stones - 1, run.server.count(r, 500001));
			}
		}

		[Fact]
		public void StrengtheningWithTooLittleSilverSendsNothing()
		{
			using (GameRun run = GameRun.InMainCity("eqpoor"))
			{
				Role r = BattleTests.RoleOf(run);
				// A negative amount brings the balance to exactly 100, and the session lets the
				// client see it.
				run.server.addCoin(run.server.sessionOf(r), r, 100 - r.coin);
				run.Do("click bnBag", "click item#0", "click Button_Qianghua");
				int stones = run.server.count(r, 500001);
				Assert.Contains("银币不足！", BattleTests.Toast(run, "click Button_Strengthen"));
				Assert.Equal(0, Piece(run, 101002).ItemStreng);
				// Nothing reached the server, so coin, stones and level are all unchanged.
				Assert.Equal(100, r.coin);
				Assert.Equal(stones, run.server.count(r, 500001));
			}
		}

		[Fact]
		public void AFailedStrengthenKeepsTheLevelAndRaisesTheRate()
		{
			using (GameRun run = GameRun.InMainCity("eqfail"))
			{
				Change(run, Piece(run, 101002), p => run.server.strengthenTo(p, 3));
				// Dice(1) rolls the top of every range, so the 93% strengthen fails.
				run.server.luck = new Dice(1);
				run.Do("click bnBag", "click item#0", "click Button_Qianghua");
				Assert.Contains("成功率：93%", run.screen);
				Assert.Contains("强化失败！", BattleTests.Toast(run, "click Button_Strengthen"));
				Assert.Contains("成功率：98%", run.screen);
				Assert.Equal(3, Piece(run, 101002).ItemStreng);
				// One failure is recorded on the piece and lifts the shown rate from 93% to 98%.
				Assert.Equal(1, Piece(run, 101002).ItemStrengFailedTime);
			}
		}

		[Fact]
		public void BlessingASlotGivesItAValueForSilver()
		{
			using (GameRun run = GameRun.InMainCity("eqbless"))
			{
				run.Do("click bnBag", "click item#0", "click Button_Xilian");
				Assert.Contains("txtValue0: 当前值： [FF0000]未激活[-]", run.screen);
				int coin = BattleTests.RoleOf(run).coin;
				run.Do("click bnActive0");
				int value = Piece(run, 101002).ItemWishValues[0];
				// The value is random, so only its range is checked; the screen must show that
				// same value.
				Assert.InRange(value, 1, 5);
				Assert.Contains("txtValue0: 当前值： [47e51c]" + value + "%[-]", run.screen);
				Assert.Contains("lblbnActive1: 激活", run.screen);
				// Each activation costs 10000 silver, so blessing the second piece brings the
				// total to 20000.
				Assert.Equal(coin - 10000, BattleTests.RoleOf(run).coin);
				ShortSettling(run);	// a second piece in the same login, the worn god weapon: its own slots
				run.Do("click EquipBlessWindow(Clone)/bnCloseWindow", "click EquipmentInfoWindow(Clone)/bnCloseWindow");
				// equip#0 on the role window opens the worn piece 111000.
				run.Do("click bnRole", "click equip#0", "click Button_Xilian", "click bnActive0");
				Assert.Equal(coin - 20000, BattleTests.RoleOf(run).coin);
				Assert.InRange(Piece(run, 111000).ItemWishValues[0], 1, 5);
			}
		}

		[Fact]
		public void SmeltingTwoPiecesIntoAThirdRaisesItsQualityAndGivesEnergy()
		{
			using (GameRun run = GameRun.InMainCity("eqsmelt"))
			{
				// Dice(0) makes every chance succeed, so the 6% smelt works.
				run.server.luck = new Dice(0);
				run.Do("click bnSmelt", "click mainEquip", "click type2", "click cell#0/mWCheckBox", "click Sure");
				Assert.Contains("spriteIcon: 101002", run.screen);
				run.Do("click ItemCell#0", "click cell#0/mWCheckBox", "click cell#1/mWCheckBox", "click Sure");
				Assert.Contains("txtRate: 成功率:6%", run.screen);
				// The bag is copied before smelting so the two consumed pieces can be counted
				// afterwards.
				var pieces = BattleTests.RoleOf(run).items.ToList();
				run.Do("click Sprite_RongZhu");
				Assert.Contains("CastValue: 60", run.screen);
				Role r = BattleTests.RoleOf(run);
				// The energy gained, 60, equals the CastValue shown.
				Assert.Equal(60, r.energy);
				Assert.Equal(3, Piece(run, 101002).ItemQulity);
				Assert.Equal(2, pieces.Count(i => !r.items.Contains(i)));
			}
		}

		[Fact]
		public void TheLotteryPaysSmeltEnergyForAnItem()
		{
			using (GameRun run = GameRun.InMainCity("eqlottery"))
			{
				Role r = BattleTests.RoleOf(run);
				// 50 energy less the 40 that one draw takes leaves the 10 checked below.
				r.energy = 50;
				run.server.luck = new Dice(0);
				run.Do("click bnSmelt", "click shenqiduihuan");
				Assert.Contains("qihunzhi: [00baff]器魂值：[-]50", run.screen);
				run.Do("click Btn_danci");
				Assert.Contains("qihunzhi: [00baff]器魂值：[-]10", run.screen);
				Assert.Equal(10, r.energy);
				Assert.Equal(4, run.server.count(r, 500071));
			}
		}

		[Fact]
		public void DevouringFeedsTheGodPieceExp()
		{
			using (GameRun run = GameRun.InMainCity("eqdevour"))
			{
				ShortSettling(run);
				run.Do("click bnRole", "click equip#0");
				Assert.Contains("神·属性等级：1", run.screen);
				run.Do("click Button_Tunshi", "click bnAuto");
				// bnAuto picks the feed itself, and the window shows 5 of 20 exp before the devour
				// starts.
				Assert.Contains("txtExpDesc: 5/20", run.screen);
				run.Do("click bnStart");
				Assert.Equal(5, Piece(run, 111000).Attribute.GodProperty.Exp);
				Assert.Equal(2, run.server.count(BattleTests.RoleOf(run), 500071));
			}
		}

		[Fact]
		public void InheritingMovesTheGodAttributeToAnotherWeapon()
		{
			using (GameRun run = GameRun.InMainCity("eqinherit"))
			{
				ShortSettling(run);
				// ItemCell_1 chooses the receiving weapon and cell#0 the piece that receives.
				run.Do("click bnRole", "click equip#0", "click Button_ChuanCheng", "click ItemCell_1", "click cell#0/mWCheckBox", "click Sure");
				Assert.Contains("jinbiValue: 10000", run.screen);
				int coin = BattleTests.RoleOf(run).coin;
				run.Do("click Button_inherit");
				Assert.DoesNotContain("lblButton_inherit", run.screen);
				Assert.Equal(0, Piece(run, 111000).ItemGodFlg);
				// The god flag moves from 111000 to 110100, and the 10000 shown is charged.
				Assert.Equal(1, Piece(run, 110100).ItemGodFlg);
				Assert.Equal(coin - 10000, BattleTests.RoleOf(run).coin);
			}
		}

		[Fact]
		public void AfterInheritingTheSourceShowsNoGodAttribute()
		{
			using (GameRun run = GameRun.InMainCity("eqinherit2"))
			{
				ShortSettling(run);
				run.Do("click bnRole", "click equip#0", "click Button_ChuanCheng", "click ItemCell_1", "click cell#0/mWCheckBox", "click Sure");
				Assert.Contains("Att: 神.属性", run.screen);
				run.Do("click Button_inherit");
				// Once inherited, the source's window no longer lists the god attribute.
				Assert.DoesNotContain("Att: 神.属性", run.screen);
			}
		}

		[Fact]
		public void TransferringMovesTheStrengthenLevelsToAnotherHelmet()
		{
			using (GameRun run = GameRun.InMainCity("eqtransfer"))
			{
				// The helmet is set to level 2 on the server and synced before the window opens.
				Change(run, Piece(run, 101002), p => run.server.strengthenTo(p, 2));
				run.Do("click bnBag", "click item#0", "click Button_QHCC", "click ItemCell_1", "click cell#0/mWCheckBox", "click Sure");
				Assert.Contains("jinbiValue: 银币：10000", run.screen);
				int coin = BattleTests.RoleOf(run).coin;
				run.Do("click Button_inherit");
				Assert.Equal(0, Piece(run, 101002).ItemStreng);
				// Both levels move to 100102, and the source drops to 0.
				Assert.Equal(2, Piece(run, 100102).ItemStreng);
				Assert.Equal(coin - 10000, BattleTests.RoleOf(run).coin);
			}
		}
	}
}
