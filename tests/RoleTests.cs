using System.Linq;
using GameServer;
using Xunit;

namespace Tests
{
	/// <summary>Role, wing and skill (jobs 20-29), from the main city's 角色 button.</summary>
	public class RoleTests
	{
		private static Role _role(GameRun run, string account) { return run.server.roleByName(account + "角色"); }

		[Fact]
		public void TheRoleWindowShowsTheRolesStatsAndEmptySlots()
		{
			using (GameRun run = GameRun.InMainCity("role20"))
			{
				run.Do("click bnRole");
				Assert.Contains("RoleWindow", run.screen);
				Assert.Contains("label txtLv: LV.35", run.screen);
				Assert.Contains("[04cddf]生命:[-]2300\\n[04cddf]物攻:[-]160", run.screen);
				Assert.Contains("sprite spriteIcon: default_weapon", run.screen);
			}
		}

		[Fact]
		public void WearingAHelmetFromTheBagRaisesTheMagicDefence()
		{
			using (GameRun run = GameRun.InMainCity("role21"))
			{
				run.Do("click bnRole", "click equip#2");
				Assert.Contains("[ffffff]青铜头盔[-]", run.screen);
				Assert.Contains("魔防:[-]80", run.screen);
				string toast = BattleTests.Toast(run, "click item/bnUse");
				Assert.Contains("魔防:[-]90", run.screen);
				Assert.Contains("sprite spriteIcon: 101002", run.screen);
				Assert.Contains("[00FF00]魔防  +10[-]", toast);
				Role r = _role(run, "role21");
				Assert.Equal(101002, r.worn[0].Single().ItemTempletId);
				Assert.DoesNotContain(r.items, i => i.ItemTempletId == 101002);
			}
		}

		[Fact]
		public void ATakenOffPieceGoesBackToTheBag()
		{
			using (GameRun run = GameRun.InMainCity("role22"))
			{
				run.Do("click bnRole", "click equip#2", "click item/bnUse", "frames 10", "click equip#2");
				Assert.Contains("EquipmentInfoWindow", run.screen);
				run.Do("click bnUnwear", "frames 10");
				Assert.Contains("魔防:[-]80", run.screen);
				Assert.Contains("sprite spriteIcon: default_hat", run.screen);
				Role r = _role(run, "role22");
				Assert.Empty(r.worn[0]);
				Assert.Contains(r.items, i => i.ItemTempletId == 101002);
			}
		}

		[Fact]
		public void TheDetailsShowTheRankTableAndSkills()
		{
			using (GameRun run = GameRun.InMainCity("role23"))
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
			using (GameRun run = GameRun.InMainCity("role24"))
			{
				run.Do("click bnRole", "click role1/addFlag");
				Assert.Contains("RoleSelectedGhostWindow", run.screen);
				run.Do("click item/bnAttack", "frames 10");
				Assert.Contains("sprite icon: pet1001", run.screen);
				run.Do("click role2/addFlag");
				Assert.Contains("同类型的元神已经上阵！", BattleTests.Toast(run, "click item#1/bnAttack"));
				Assert.Equal(1, _role(run, "role24").pets.Count(p => p.FightFlg == 1));
			}
		}

		[Fact]
		public void AFighterMovedInTheFormationStaysThereAfterReopening()
		{
			using (GameRun run = GameRun.InMainCity("role25"))
			{
				Role r = _role(run, "role25");
				run.Do("click bnRole", "click bnDeploy", "frames 10");
				Assert.Contains("上阵人数：1/4", run.screen);
				Assert.Equal(1, r.matrix[0]);
				run.Do("click pos1", "frames 20", "click RoleFightMatrixWindow(Clone)/bnCloseWindow", "frames 10");
				Assert.Equal(2, r.matrix[0]);
				run.Do("click bnDeploy", "frames 10");
				Assert.Contains("label txtFightCount: 上阵人数：1/4\n  label Label: 添加\n  sprite spAvatar: iconQuality5", run.screen);
			}
		}

		[Fact]
		public void TheSoulButtonsShowTheNextQiangHunAndShenHunStages()
		{
			using (GameRun run = GameRun.InMainCity("role26"))
			{
				run.Do("click bnRole", "click bnQiangHun");
				Assert.Contains("[ff0000]全身装备强化等级达到3[-][ffd200]\\n生命+300\\n攻击+30[-]", run.screen);
				run.Do("click SoulView(Clone)/bnCloseWindow", "click bnShenHun");
				Assert.Contains("[ff0000]神兽培养总等级达到8[-][ffd200]\\n生命+500\\n物防+30[-]", run.screen);
			}
		}

		[Fact]
		public void TrainingTheWingAddsExpAndTakesTheCombs()
		{
			using (GameRun run = GameRun.InMainCity("role27"))
			{
				Role r = _role(run, "role27");
				run.Do("click bnRole", "click bnWing", "frames 10");
				Assert.Contains("label txtWingExp: Lv.10  0/120", run.screen);
				Assert.Contains("获得经验：5", BattleTests.Toast(run, "click bnNormal"));
				Assert.Contains("label txtWingExp: Lv.10  5/120", run.screen);
				run.Do("click bnAdvanced", "frames 10");
				Assert.Contains("label txtWingExp: Lv.10  55/120", run.screen);
				Assert.Equal(9, run.server.count(r, 500002));
			}
		}

		[Fact]
		public void AWingSkinIsPutOnAndTakenOff()
		{
			using (GameRun run = GameRun.InMainCity("role28"))
			{
				Role r = _role(run, "role28");
				run.Do("click bnRole", "click bnWing", "frames 10", "click bnList");
				Assert.Contains("翅膀20级解锁", run.screen);
				run.Do("click item", "frames 10", "click WingListWindow(Clone)/bnCloseWindow");
				Assert.Contains("天使之翼\\n战斗中伤害+5%", run.screen);
				Assert.Equal(1, r.wingSkin);
				run.Do("click bnTakeOff", "frames 10");
				Assert.Contains("没装备翅膀", run.screen);
				Assert.Equal(0, r.wingSkin);
			}
		}

		[Fact]
		public void ARageSkillOfTheRankIsChosen()
		{
			using (GameRun run = GameRun.InMainCity("role29"))
			{
				run.Do("click bnRole", "click bnDetails", "click bnUse3", "frames 10");
				Assert.Equal(1103, _role(run, "role29").rageSkill);
				Assert.Equal(2, run.screen.Split(new[] { "label qita: 使用中" }, System.StringSplitOptions.None).Length - 1);
			}
		}
	}
}
