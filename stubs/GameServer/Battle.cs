// The stand-in game server's battles: the fight computation (rounds of attacks until one side falls), the idle
// stage fights and boss challenges (loot from CLoot, exp and silver from CMonsterParty), stage choice, fast fight and
// the offline report, auto-sell rules, battle statistics and battle events.
using System;
using System.Collections;
using System.Collections.Generic;
using game.service.data;
using game.service.protocols;

namespace GameServer
{
	/// <summary>One unit on a battlefield.</summary>
	public class Fighter
	{
		public string name;
		public int roleId, level, hp, maxHp, mp, maxMp, atk, def, cri, dodge, position;
		public StructFightRoleInitInfo.RoleType type;
		public List<int> skills = new List<int>();
		internal int horde, actions;
	}

	public partial class Role
	{
		public int sellWhite, sellGreen, sellBlue, sellPurple;
		public int fightCounts, fightWins, fightDrops, fightDropExp, fightDropCoin;
		public int ghostGauge;
		public structBuff eventBuff;
		public long lastOnline;
	}

	public partial class Server
	{
		public const int MAX_ROUNDS = 30;
		private readonly Random m_rnd = new Random();

		// ---- the fight ----
		/// <summary>The role's team: the role itself (position 1) and its deployed ghosts.</summary>
		public List<Fighter> team(Role r)
		{
			List<Fighter> list = new List<Fighter> { _fighter(r.nickName, r.id, r.level, r.profession, "CRoleUpgrade", 1000, StructFightRoleInitInfo.RoleType.PLAYER, 1) };
			int pos = 2;
			foreach (StructPetFightFlg p in r.pets)
				if (p.FightFlg == 1 && pos <= 3)
				{
					Hashtable t = record("CPetTemplate", p.PetTemletId);
					list.Add(_fighter(t == null ? "元神" : t["name"].ToString(), p.PetId, Math.Max(1, p.Level), Math.Max(1, num(t, "profession")), "CPetUpgrade", 500, StructFightRoleInitInfo.RoleType.PET, pos++));
				}
			return list;
		}

		/// <summary>A role or ghost: CRoleUpgrade/CPetUpgrade growth per level on top of a starting base.</summary>
		private Fighter _fighter(string name, int id, int level, int profession, string growth, int baseHp, StructFightRoleInitInfo.RoleType type, int pos)
		{
			Hashtable g = record(growth, profession);
			int atk = (num(g, "perLevelAtkMin") + num(g, "perLevelAtkMax") + num(g, "perLevelMcAtkMin") + num(g, "perLevelMcAtkMax") + num(g, "perLevelScAtkMin") + num(g, "perLevelScAtkMax")) * level / 2;
			Fighter f = new Fighter
			{
				name = name, roleId = id, level = level, type = type, position = pos, maxHp = num(g, "perLevelHp") * level + baseHp,
				maxMp = num(g, "preLevelMp") * level + 100, atk = atk + baseHp / 10, def = (num(g, "perLevelDefAtkMin") + num(g, "perLevelDefAtkMax")) * level / 2 + baseHp / 20,
				cri = num(g, "perLevelCri") * level, dodge = num(g, "perLevelDog") * level
			};
			Hashtable sk = record("CRoleSkills", profession);
			for (int i = 1; i <= 2; i++) if (num(sk, "skill" + i) > 0) f.skills.Add(num(sk, "skill" + i));
			return f;
		}

		/// <summary>The monsters of a CMonsterParty, each stat times scale (percent).</summary>
		public List<Fighter> monsters(int partyId, int scale = 100)
		{
			List<Fighter> list = new List<Fighter>();
			Hashtable party = record("CMonsterParty", partyId);
			for (int i = 1; i <= 6 && list.Count < Math.Max(1, num(party, "fightNum")); i++)
			{
				Hashtable m = record("CMonster", num(party, "monsterId" + i));
				if (m == null) continue;
				Fighter f = new Fighter
				{
					name = m["name"].ToString(), roleId = num(m, "id"), level = num(m, "level"), type = StructFightRoleInitInfo.RoleType.PVE, position = list.Count + 1,
					maxHp = num(m, "hp") * scale / 100, maxMp = num(m, "mp"), atk = Math.Max(num(m, "attack"), Math.Max(num(m, "mc_attack"), num(m, "sc_attack"))) * scale / 100,
					def = num(m, "attack_def") * scale / 100, cri = num(m, "cri"), dodge = num(m, "dodge")
				};
				Hashtable sk = record("CMonsterSkills", num(m, "monsterSkillGroup"));
				for (int k = 1; k <= 4; k++) if (num(sk, "skill" + k) > 0) f.skills.Add(num(sk, "skill" + k));
				list.Add(f);
			}
			return list;
		}

		/// <summary>The role's team against the enemy (e.g. monsters(party), or team(otherRole) in the arena).</summary>
		public MsgFightResult fight(Role r, List<Fighter> enemy, int fightType = 0, int maxRounds = MAX_ROUNDS)
		{
			return fight(team(r), enemy, fightType, maxRounds);
		}

		/// <summary>
		/// Side A (the player's, horde 1) against side B (horde 2): each round every living unit, in position order
		/// alternating sides, strikes a living enemy (every third action with its second skill, 150%); damage
		/// atk²/(atk+def) ±10%, a crit 150%, a dodge none. Ends when a side falls (FResult TEAMA_WIN/TEAMB_WIN) or after
		/// maxRounds (FORCE_OVER). The units' hp is left as it ends.
		/// </summary>
		public MsgFightResult fight(List<Fighter> a, List<Fighter> b, int fightType = 0, int maxRounds = MAX_ROUNDS)
		{
			MsgFightResult res = new MsgFightResult { Result = "TRUE", FightType = fightType, FResult = MsgFightResult.FightResult.FORCE_OVER };
			List<Fighter> order = new List<Fighter>();
			for (int i = 0; i < Math.Max(a.Count, b.Count); i++)
			{
				if (i < a.Count) { a[i].horde = 1; order.Add(a[i]); }
				if (i < b.Count) { b[i].horde = 2; order.Add(b[i]); }
			}
			foreach (Fighter f in order)
			{
				if (f.hp <= 0 || f.hp > f.maxHp) f.hp = f.maxHp;
				f.mp = f.maxMp;
				res.FightRoleInfo.Add(new StructFightRoleInitInfo
				{
					Hp = f.hp, MaxHp = f.maxHp, Mp = f.mp, MaxMp = f.maxMp, RoleId = f.roleId, RoleName = f.name, Type = f.type, Position = f.position, Horde = f.horde, Level = f.level
				});
			}
			for (int round = 0; round < maxRounds && _alive(a) && _alive(b); round++)
			{
				StructRoundInfo ri = new StructRoundInfo();
				foreach (Fighter f in order)
				{
					List<Fighter> foes = (f.horde == 1 ? b : a).FindAll(x => x.hp > 0);
					if (f.hp <= 0 || foes.Count == 0) continue;
					Fighter to = foes[m_rnd.Next(foes.Count)];
					bool special = ++f.actions % 3 == 0 && f.skills.Count > 1;
					StructFightInfo fi = new StructFightInfo { UserInfo = _unitInfo(f) };
					fi.UserInfo.SkillId = f.skills.Count == 0 ? 0 : f.skills[special ? 1 : 0];
					StructBattlefieldUserInfo t = _unitInfo(to);
					t.Hit = m_rnd.Next(100) < Math.Min(20, to.dodge / 3) ? 0 : 1;
					t.IsBeCri = t.Hit == 1 && m_rnd.Next(100) < Math.Min(30, f.cri / 2) ? 2 : 1;
					if (t.Hit == 1)
					{
						long dmg = (long)f.atk * f.atk / Math.Max(1, f.atk + to.def) * (90 + m_rnd.Next(21)) / 100;
						if (special) dmg = dmg * 3 / 2;
						if (t.IsBeCri == 2) dmg = dmg * 3 / 2;
						int hurt = (int)Math.Max(1, Math.Min(dmg, to.hp));
						to.hp -= hurt;
						t.HpChange = -hurt;
						t.RemainHp = to.hp;
					}
					fi.EffectGroup.Add(t);
					ri.FightSetupGroup.Add(fi);
				}
				res.FightRoundGroup.Add(ri);
			}
			if (!_alive(b)) res.FResult = MsgFightResult.FightResult.TEAMA_WIN;
			else if (!_alive(a)) res.FResult = MsgFightResult.FightResult.TEAMB_WIN;
			return res;
		}

		private static bool _alive(List<Fighter> side) { return side.Exists(f => f.hp > 0); }

		private static StructBattlefieldUserInfo _unitInfo(Fighter f)
		{
			return new StructBattlefieldUserInfo
			{
				RoleName = f.name, Horde = (StructBattlefieldUserInfo.HordeType)f.horde, Position = f.position, RemainHp = f.hp, RemainMp = f.mp, Hit = 1
			};
		}
	}
}
