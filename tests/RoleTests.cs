/*
 * Checks the role window against values from the server: stats, equipment slots, ghosts,
 * formation, soul stages, wing training and skins, and the rage skill. Numbers that depend on
 * templates come from run.server (stats, record, count) rather than being written in. Each action
 * is checked both on screen and on the server Role. _enter builds a role through BattleTests.Enter
 * with its first worn set emptied and an optional setup applied.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;
using Xunit;

namespace Tests
{
	/// <summary>Role, wing and skill, from the main city's 角色 button.</summary>
	public class RoleTests
	{
		/// <summary>A role made on the server past the tutorial, wearing nothing (a worn god piece's glow keeps the screen from settling, so a toast
		/// would be gone before the screen is read), logged into the main city.</summary>
		private static GameRun _enter(string account, Action<Role> setup = null)
		{
			// Setup runs after the clear, so anything it puts on stays worn.
			return BattleTests.Enter(account, r => { r.worn[0].Clear(); if (setup != null) setup(r); });
		}

		[Fact]
		public void TheRoleWindowShowsTheRolesStatsAndEmptySlots()
		{
			using (GameRun run = GameRun.InMainCity("role2"))
			{
				Role r = BattleTests.RoleOf(run, "role2");
				run.Do("click bnRole");
				Assert.Contains("RoleWindow", run.screen);
				Assert.Contains("label txtLv: LV." + r.level, run.screen);
				// Stats for the role's first set; the window must print the same HP and magic
				// defence.
				var x = run.server.stats(r, 0);
				Assert.Contains("[04cddf]生命:[-]" + x.Hp + "\\n", run.screen);
				Assert.Contains("[04cddf]魔防:[-]" + x.McAttackDefMin, run.screen);
				foreach (var i in r.worn[0]) Assert.Contains("sprite spriteIcon: " + i.ItemTempletId, run.screen);
				// There are six slots and each empty one shows a default_ icon; for example, two
				// worn pieces leave four.
				Assert.Equal(6 - r.worn[0].Count, Regex.Matches(run.screen, "sprite spriteIcon: default_").Count);
			}
		}

		[Fact]
		public void WearingAHelmetFromTheBagRaisesTheMagicDefence()
		{
			using (GameRun run = _enter("role3"))
			{
				Role r = BattleTests.RoleOf(run, "role3");
				// The expected gain is the baseMagicDefense of CEquipment record 101002, the
				// helmet worn below.
				int def = run.server.stats(r, 0).McAttackDefMin, add = Server.num(run.server.record("CEquipment", 101002), "baseMagicDefense");
				// equip#2 is the slot that offers the bronze helmet from the bag.
				run.Do("click bnRole", "click equip#2");
				Assert.Contains("[ffffff]青铜头盔[-]", run.screen);
				Assert.Contains("魔防:[-]" + def, run.screen);
				// The text Toast returns after the click must list the same defence gain.
				string toast = BattleTests.Toast(run, "click item/bnUse");
				Assert.Contains("魔防:[-]" + (def + add), run.screen);
				Assert.Contains("sprite spriteIcon: 101002", run.screen);
				Assert.Contains("[00FF00]魔防  +" + add + "[-]", toast);
				Assert.Equal(101002, r.worn[0].Single().ItemTempletId);
				// Wearing moves the item: it leaves r.items and becomes the only worn piece.
				Assert.DoesNotContain(r.items, i => i.ItemTempletId == 101002);
			}
		}

		[Fact]
		public void ATakenOffPieceGoesBackToTheBag()
		{
			using (GameRun run = _enter("role4"))
			{
				Role r = BattleTests.RoleOf(run, "role4");
				int def = run.server.stats(r, 0).McAttackDefMin;
				// frames 10 after wearing lets the window settle before the slot is reopened to
				// take the helmet off.
				run.Do("click bnRole", "click equip#2", "click item/bnUse", "frames 10", "click equip#2");
				Assert.Contains("EquipmentInfoWindow", run.screen);
				run.Do("click bnUnwear", "frames 10");
				Assert.Contains("魔防:[-]" + def, run.screen);
				Assert.Contains("sprite spriteIcon: default_hat", run.screen);
				Assert.Empty(r.worn[0]);
				// Taking it off returns the defence to the base read before wearing, and puts the
				// helmet back in the bag.
				Assert.Contains(r.items, i => i.ItemTempletId == 101002);
			}
		}

		[Fact]
		public void TheDetailsShowTheRankTableAndSkills()
		{
			using (GameRun run = GameRun.InMainCity("role5"))
			{
				run.Do("click bnRole", "click bnDetails");
				Assert.Contains("RoleInfoWindow", run.screen);
				Assert.Contains("[47e51c]1品：生命+200 攻击+20，解锁怒气技[-]", run.screen);
				Assert.Contains("烈火剑法(怒)", run.screen);
				Assert.Contains("[FF0000]3阶开启[-]", run.screen);
			}
		}

		[Fact]
		public void AGhostIsDeployedButASecondOfItsKindIsRefused()
		{
			using (GameRun run = _enter("role6"))
			{
				run.Do("click bnRole", "click role1/addFlag");
				Assert.Contains("RoleSelectedGhostWindow", run.screen);
				run.Do("click item/bnAttack", "frames 10");
				Assert.Contains("sprite icon: pet1001", run.screen);
				run.Do("click role2/addFlag");
				// item#1 is refused with the same-kind message exactly once, and only one ghost
				// fights.
				Assert.Equal(1, Regex.Matches(BattleTests.Toast(run, "click item#1/bnAttack"), "同类型的元神已经上阵！").Count);
				Assert.Equal(1, BattleTests.RoleOf(run, "role6").pets.Count(p => p.FightFlg == 1));
				// item#2 is accepted, giving two fighters.
				run.Do("click item#2/bnAttack", "frames 10");
				Assert.Contains("sprite icon: pet1002", run.screen);
				Assert.Equal(2, BattleTests.RoleOf(run, "role6").pets.Count(p => p.FightFlg == 1));
			}
		}

		[Fact]
		public void AFighterMovedInTheFormationStaysThereAfterReopening()
		{
			using (GameRun run = _enter("role7"))
			{
				Role r = BattleTests.RoleOf(run, "role7");
				run.Do("click bnRole", "click bnDeploy", "frames 10");
				// Keeps the whole "fighters: 1/…" line to compare after reopening.
				string count = Regex.Match(run.screen, "label txtFightCount: 上阵人数：1/.*").Value;
				Assert.NotEmpty(count);
				Assert.Equal(1, r.matrix[0]);
				// Clicking pos1 moves the fighter; after the window closes, the server's matrix[0]
				// reads 2 instead of 1.
				run.Do("click pos1", "frames 20", "click RoleFightMatrixWindow(Clone)/bnCloseWindow", "frames 10");
				Assert.Equal(2, r.matrix[0]);
				run.Do("click bnDeploy", "frames 10");
				// After reopening, the same count line is followed by an empty add slot and then
				// the moved fighter's avatar, showing the layout was kept.
				Assert.Contains(count + "\n  label Label: 添加\n  sprite spAvatar: iconQuality5", run.screen);
			}
		}

		[Fact]
		public void TwoGhostsAddedInTheFormationTakeTheTwoFreeSlots()
		{
			// Setup makes pets[2] fight at index 2 and adds a ghost of template 1003 with a fresh
			// id taken from lastPetId.
			using (GameRun run = _enter("role1", r => { r.pets[2].FightFlg = 1; r.pets[2].FightIndex = 2; r.pets.Add(new game.service.data.StructPetFightFlg { PetId = ++r.lastPetId, PetTemletId = 1003, Level = r.level, Quailty = 3 }); }))
			{
				run.Do("click bnRole", "click bnDeploy", "frames 10", "click pos3", "click item/bnAttack", "click pos4", "click item#3/bnAttack");
				run.Do("click RoleFightMatrixWindow(Clone)/bnCloseWindow", "frames 10");
				Role r = BattleTests.RoleOf(run, "role1");
				// With index 2 already taken, the two added ghosts must land on 1 and 3.
				Assert.Equal("1,2,3", string.Join(",", r.pets.Where(p => p.FightFlg == 1).Select(p => p.FightIndex).OrderBy(i => i)));
			}
		}

		[Fact]
		public void TheSoulButtonsShowTheNextQiangHunAndShenHunStages()
		{
			using (GameRun run = GameRun.InMainCity("role8"))
			{
				run.Do("click bnRole", "click bnQiangHun");
				// Each soul button shows its next stage's requirement in red, followed by the
				// bonus.
				Assert.Contains("[ff0000]全身装备强化等级达到3[-][ffd200]\\n生命+300\\n攻击+30[-]", run.screen);
				run.Do("click SoulView(Clone)/bnCloseWindow", "click bnShenHun");
				Assert.Contains("[ff0000]神兽培养总等级达到8[-][ffd200]\\n生命+500\\n物防+30[-]", run.screen);
			}
		}

		[Fact]
		public void TrainingTheWingAddsExpAndTakesTheCombs()
		{
			using (GameRun run = _enter("role9", r => r.level = 32))
			{
				Role r = BattleTests.RoleOf(run, "role9");
				System.Collections.Hashtable t = run.server.record("CWingTemplete", r.wingLevel);
				// Expected values come from the CWingTemplete row for the current wing level,
				// together with the bag's count of item 500002.
				int exp = r.wingExp, feed = Server.num(t, "itemExp"), combs = run.server.count(r, 500002);
				string level = "label txtWingExp: Lv." + r.wingLevel + "  ", max = "/" + Server.num(t, "wingExp");
				run.Do("click bnRole", "click bnWing", "frames 10");
				Assert.Contains(level + exp + max, run.screen);
				Assert.Contains("获得经验：" + feed, BattleTests.Toast(run, "click bnNormal"));
				Assert.Contains(level + (exp + feed) + max, run.screen);
				run.Do("click bnAdvanced", "frames 10");
				// Advanced training adds ten feeds at once. After the one normal feed, the bar
				// shows exp + 11 * feed and 11 of item 500002 are gone; for example, a feed of 10
				// gives +110.
				Assert.Contains(level + (exp + 11 * feed) + max, run.screen);
				Assert.Equal(combs - 11, run.server.count(r, 500002));
			}
		}

		[Fact]
		public void AWingSkinIsPutOnAndTakenOff()
		{
			using (GameRun run = _enter("role10", r => r.level = 32))
			{
				Role r = BattleTests.RoleOf(run, "role10");
				run.Do("click bnRole", "click bnWing", "frames 10", "click bnList");
				Assert.Contains("翅膀20级解锁", run.screen);
				run.Do("click item", "frames 10", "click WingListWindow(Clone)/bnCloseWindow");
				Assert.Contains("天使之翼\\n战斗中伤害+5%", run.screen);
				// Choosing the listed skin sets wingSkin to 1, and taking it off sets it back to
				// 0.
				Assert.Equal(1, r.wingSkin);
				run.Do("click bnTakeOff", "frames 10");
				Assert.Contains("没装备翅膀", run.screen);
				Assert.Equal(0, r.wingSkin);
			}
		}

		[Fact]
		public void ARageSkillOfTheRankIsChosen()
		{
			using (GameRun run = GameRun.InMainCity("role11"))
			{
				run.Do("click bnRole", "click bnDetails", "click bnUse3", "frames 10");
				Assert.Equal(1103, BattleTests.RoleOf(run, "role11").rageSkill);
				// Splitting on the in-use label and subtracting one counts how often it appears;
				// only the chosen skill may carry it.
				Assert.Equal(1, run.screen.Split(new[] { "label qita: 使用中" }, System.StringSplitOptions.None).Length - 1);
			}
		}
	}
}
