/*
 * Exercises the mine window: hiring miners, starting a timed dig, speeding it up, harvesting, and
 * blasting with bombs. _withMiner opens the window and hires one miner, and most tests start from
 * it. A finished dig is reached by moving the server's MineTime back by the dig's length rather
 * than waiting. Expected amounts match the window's own preview, for example 12 ore for the
 * two-hour option.
 */
using GameServer;
using Xunit;

namespace Tests
{
	/// <summary>Dig mine (采矿): from the main city's bnDigMine.</summary>
	public class MineTests
	{
		private const string MAIN = "game.modules.mainModule.model.MainModel";

		/// <summary>A new role in the main city with the mine window open and one miner hired.</summary>
		private static GameRun _withMiner(string account)
		{
			GameRun run = GameRun.InMainCity(account);
			run.Do("click bnDigMine", "click zhaomu", "frames 3");
			return run;
		}

		[Fact]
		public void TheMineWindowShowsTheOpenMineAndTheNextLockedOne()
		{
			using (GameRun run = GameRun.InMainCity("mine1"))
			{
				run.Do("click bnDigMine");
				// A new role's first mine is LV.1 with 0 of 100 exp and no miners hired.
				Assert.Contains("LV.1  0/100", run.screen);
				Assert.Contains("空闲矿工：[-]0/0", run.screen);
				Assert.Contains("矿点名称：[-]铜矿", run.screen);
				Assert.Contains("label mButtonName: 派遣矿工", run.screen);
				// The second mine stays locked until mining level 3.
				Assert.Contains("采矿等级3级开启", run.screen);
			}
		}

		[Fact]
		public void HiringAMinerRaisesTheCountUpToTheVipLimit()
		{
			using (GameRun run = _withMiner("mine2"))
			{
				Assert.Contains("招募成功", run.screen);
				Assert.Contains("空闲矿工：[-]1/1", run.screen);
				// A second hire is refused at the VIP limit, so the server's miners count stays 1.
				run.Do("click zhaomu", "frames 3");
				Assert.Contains("矿工招募数已经用完，请提升VIP等级", run.screen);
				Assert.Equal(1, BattleTests.RoleOf(run, "mine2").miners);
			}
		}

		[Fact]
		public void StartingAMineForAChosenTimeShowsItsTimer()
		{
			using (GameRun run = _withMiner("mine3"))
			{
				run.Do("click bn_start");
				// The preview for the two-hour option promises 12 copper ore.
				Assert.Contains("采矿[EE8900]2小时0分钟[-]\\n获得[00ff00]铜矿[-]12", run.screen);
				run.Do("click t2/bnStart", "frames 3");
				// The timer may have ticked a little, so anything from 01:5x:xx up to 02:00:00 is
				// accepted.
				Assert.Matches(@"开采时间\[-\]\\n(01:5\d:\d\d|02:00:00)", run.screen);
				Assert.Contains("label mButtonName: 加速", run.screen);
				Assert.Contains("空闲矿工：[-]0/1", run.screen);
				// Choosing t2 stores MineTimeType 2 on the first mine.
				Assert.Equal(2, BattleTests.RoleOf(run, "mine3").mines[0].MineTimeType);
			}
		}

		[Fact]
		public void SpeedingUpCostsYuanbaoAndFinishesTheMine()
		{
			using (GameRun run = _withMiner("mine4"))
			{
				// Speeding up this dig costs 1 yuanbao, leaving 4999 of the 5000 a new role holds.
				run.Do("click bn_start", "click t1/bnStart", "frames 3", "click bn_jiasu");
				Assert.Contains("你确定要消耗[ff9812]1元宝[-]来加速采矿吗?", run.screen);
				run.Do("click bnOK", "frames 3");
				Assert.Contains("消耗元宝1", run.screen);
				Assert.Equal("4999", run.Model(MAIN, "yuanBao"));
				Assert.Contains("label mButtonName: 立刻收矿", run.screen);
				// Speeding up turns the button into an instant harvest.
				Assert.Contains("开采完成", run.Do("frames 40"));	// the cell's timer sees the time run out, not a countdown
			}
		}

		[Fact]
		public void HarvestingADoneMinePaysOutAndFreesTheMiner()
		{
			using (GameRun run = _withMiner("mine5"))
			{
				run.Do("click bn_start", "click t1/bnStart", "frames 3");
				// Moving MineTime back 3600 seconds makes the t1 dig count as done before putong
				// and bn_shouhuo are clicked.
				BattleTests.RoleOf(run, "mine5").mines[0].MineTime -= 3600;
				run.Do("click putong", "frames 3", "click bn_shouhuo", "frames 3");
				Assert.Contains("ExplodeMineAwardWindow", run.screen);
				Assert.Contains("采矿收获", run.screen);
				Assert.Contains("铜矿石  x5", run.screen);
				// One harvest gives 5 ore and 10 mine exp and frees the miner again.
				Assert.Contains("LV.1  10/100", run.screen);
				Assert.Contains("空闲矿工：[-]1/1", run.screen);
				// At least 5 of item 500020 must reach the server bag.
				Assert.True(run.server.count(BattleTests.RoleOf(run, "mine5"), 500020) >= 5);
				run.Do("click sure", "click bn_start", "click t2/bnStart", "frames 3");
				// The same is done for t2, moved back 7200 seconds. Its harvest must match the 12
				// from the preview and list two award items.
				BattleTests.RoleOf(run, "mine5").mines[0].MineTime -= 7200;
				run.Do("click putong", "frames 3", "click bn_shouhuo", "frames 3");
				Assert.Contains("铜矿石  x12", run.screen);
				Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(run.screen, "sprite mAwardItem").Count);
			}
		}

		[Fact]
		public void HarvestingBeforeTheTimeIsRefusedByTheServer()
		{
			using (GameRun run = _withMiner("mine6"))
			{
				run.Do("click bn_start", "click t1/bnStart", "frames 3");
				BattleTests.RoleOf(run, "mine6").mines[0].MineTime -= 3600;
				run.Do("click putong", "frames 3");
				// The time is put back after the client has seen the dig as done. The harvest is
				// then refused with no 500020 given, and only the server's time check can cause
				// that.
				BattleTests.RoleOf(run, "mine6").mines[0].MineTime += 3600;
				run.Do("click bn_shouhuo", "frames 3");
				Assert.Contains("矿还没有开采完成，请稍后再来", run.screen);
				Assert.DoesNotContain("ExplodeMineAwardWindow", run.screen);
				Assert.Equal(0, run.server.count(BattleTests.RoleOf(run, "mine6"), 500020));
			}
		}

		[Fact]
		public void ABombFromTheBagBlastsOutAnAward()
		{
			using (GameRun run = GameRun.InMainCity("mine7"))
			{
				run.Do("click bnDigMine", "click baopo", "frames 3");
				Assert.Contains("label mName: 大炸弹\n  label mCout: x0", run.screen);
				Assert.Contains("label mName: 小炸弹\n  label mCout: x3", run.screen);
				// The first list entry shows x0, so using it is refused.
				run.Do("click mbaopoList/item/mIcon");
				Assert.Contains("炸弹数量不够！", run.screen);
				run.Do("click mbaopoList/item#1/mIcon", "frames 30");
				Assert.Contains("ExplodeMineAwardWindow", run.screen);
				Assert.Contains("爆矿收货", run.screen);
				// Two of item 500007 left matches the x3 shown less the one used.
				Assert.Equal(2, run.server.count(BattleTests.RoleOf(run, "mine7"), 500007));
				Role r = BattleTests.RoleOf(run, "mine7");
				// Ore counts are taken before the second blast. The award varies, so the test
				// counts which of the three ores grew and expects one award sprite for each.
				int[] ores = { 500020, 500021, 500022 }, had = System.Array.ConvertAll(ores, id => run.server.count(r, id));
				run.Do("click sure", "click DigMineWindow/bnCloseWindow", "click bnDigMine", "click baopo", "frames 3", "click mbaopoList/item#1/mIcon", "frames 30");
				int got = 0;
				for (int i = 0; i < ores.Length; i++) if (run.server.count(r, ores[i]) > had[i]) got++;
				Assert.Equal(got, System.Text.RegularExpressions.Regex.Matches(run.screen, "sprite mAwardItem").Count);
			}
		}
	}
}
