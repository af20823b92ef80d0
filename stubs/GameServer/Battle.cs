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
	/// <summary>One unit on a battlefield; roleId is what the client draws it by (CRole id of a role, CPetTemplate id of a
	/// ghost, CMonster id of a monster).</summary>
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
		public int fightCounts, fightSeconds, fightWins, fightDrops, fightDropExp, fightDropCoin;
		public structBuff eventBuff;
		/// <summary>when the role last fought; since when it was offline (until its offline report)</summary>
		public long lastOnline, offlineFrom;
	}

	public partial class Server
	{
		public const int MAX_ROUNDS = 30;
		private readonly Random m_rnd = new Random();

		/// <summary>BATTLE_RESULT handlers by FightType for fights other than the stage's (world boss, tower, arena…):
		/// a module's _register method adds its own; each sends the BATTLE_RESULT reply.</summary>
		public readonly Dictionary<int, Action<Session, MsgFightData>> fightTypes = new Dictionary<int, Action<Session, MsgFightData>>();

		private void _registerBattle()
		{
			on<MsgGuanQiaData>(SocketCommands.MAP_INFO, (s, d) => s.send(SocketCommands.MAP_INFO, new MsgGuanQiaResult { GuanQiaMaxId = s.role.gameMaxLevel, GuanQiaId = s.role.gameLevel }));
			on<MsgFightData>(SocketCommands.BATTLE_RESULT, _battle);
			on<MsgSetFightSceneData>(SocketCommands.SWITCH_MAP, (s, d) => { if (d.GuanQiaId <= s.role.gameMaxLevel && record("CMap", d.GuanQiaId) != null) s.role.gameLevel = d.GuanQiaId; });
			on<MsgAddFightBossTimesData>(SocketCommands.USE_BOSS_ITEM, _useBossItem);
			on<MsgFastFightData>(SocketCommands.FAST_FIGHT_REPORT, _fastFight);
			on<MsgGetAutoFightIngoData>(SocketCommands.GET_BATTLE_SETTING, (s, d) => s.send(SocketCommands.GET_BATTLE_SETTING, new MsgGetAutoFightIngoResult
			{
				Result = "TRUE", SellWhiteEquip = s.role.sellWhite, SellGreenEquip = s.role.sellGreen, SellBluEquip = s.role.sellBlue, SellPurpleEquip = s.role.sellPurple
			}));
			on<MsgSetAutoFightInfoData>(SocketCommands.SET_BATTLE_SETTING, (s, d) =>
			{
				Role r = s.role;
				r.sellWhite = d.SellWhiteEquip; r.sellGreen = d.SellGreenEquip; r.sellBlue = d.SellBluEquip; r.sellPurple = d.SellPurpleEquip;
				s.send(SocketCommands.SET_BATTLE_SETTING, new MsgSetAutoFightInfoResult { Result = "TRUE" });
			});
			on<MsgEventsData>(SocketCommands.BATTLE_EVENT_RECIVE, _battleEvent);
		}

		internal static long _unixNow() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

		// ---- stage fights ----
		private void _battle(Session s, MsgFightData d)
		{
			Action<Session, MsgFightData> other;
			if (fightTypes.TryGetValue(d.FightType, out other)) { other(s, d); return; }
			Role r = s.role;
			bool boss = d.FightType == 2;
			MsgFightResult res;
			if (boss && (d.BossGuanQia > r.gameMaxLevel || record("CMap", d.BossGuanQia) == null))
				res = new MsgFightResult { Result = "FALSE", ResultInfo = "关卡尚未开启" };
			else if (boss && r.fightBossTimes <= 0)
				res = new MsgFightResult { Result = "FALSE", ResultInfo = "今日挑战boss次数已用完" };
			else
			{
				Hashtable map = record("CMap", boss ? d.BossGuanQia : r.gameLevel);
				int party = boss ? num(map, "monsterBossPaety") : _rollParty(map);
				res = stageFight(s, r, party, num(map, "dropOdds"), boss ? 2 : 1);
				if (res.FResult == MsgFightResult.FightResult.TEAMA_WIN) taskEvent(r, TASK_STAGE, 1, num(map, "id"));
				if (boss)
				{
					taskEvent(r, TASK_BOSS, 1);
					r.fightBossTimes--;
					int next = nextStage(d.BossGuanQia);
					if (res.FResult == MsgFightResult.FightResult.TEAMA_WIN && d.BossGuanQia == r.gameMaxLevel && next > 0)
						r.gameLevel = r.gameMaxLevel = next;
				}
			}
			res.GuanQia = r.gameLevel;
			res.FightBossTimes = r.fightBossTimes;
			s.send(SocketCommands.BATTLE_RESULT, res);
			_syncFightInfo(s, r);
		}

		/// <summary>The normal stage after mapId (CMap ids below 5100001), or 0 at the last.</summary>
		public int nextStage(int mapId)
		{
			int next = 0;
			foreach (string k in table("CMap").Keys)
			{
				int id = int.Parse(k);
				if (id > mapId && id < 5100001 && (next == 0 || id < next)) next = id;
			}
			return next;
		}

		private int _rollParty(Hashtable map)
		{
			int roll = m_rnd.Next(10000), party = num(map, "monsterParty1");
			for (int i = 1; i <= 4; i++)
			{
				roll -= num(map, "monsterParty" + i + "Prob");
				if (roll < 0 && num(map, "monsterParty" + i) > 0) return num(map, "monsterParty" + i);
			}
			return party;
		}

		/// <summary>The role against a monster party; a win gains the party's exp, silver and soul jade and the loot.</summary>
		public MsgFightResult stageFight(Session s, Role r, int partyId, int dropOdds, int fightType)
		{
			List<Fighter> mine = team(r);
			if (r.eventBuff != null && r.eventBuff.BuffRound > 0)
			{
				Hashtable b = record("Cbuff", r.eventBuff.BuffId);
				foreach (Fighter f in mine)
					if (num(b, "attType") == 1) f.atk += f.atk * num(b, "value") / 100;
					else if (num(b, "attType") == 4) f.def += f.def * num(b, "value") / 100;
					else f.maxHp += f.maxHp * num(b, "value") / 100;
				r.eventBuff.BuffRound--;
				s.send(SocketCommands.BATTLE_EVENT_BUFF, new MsgEventsBuffResult { EventBuff = r.eventBuff });
			}
			MsgFightResult res = fight(mine, monsters(partyId), fightType);
			r.fightCounts++;
			r.fightSeconds += _actions(res) + 15;
			if (r.offlineFrom == 0 && r.lastOnline > 0 && _unixNow() - r.lastOnline >= 60) r.offlineFrom = r.lastOnline;
			r.lastOnline = _unixNow();
			if (res.FResult != MsgFightResult.FightResult.TEAMA_WIN) return res;
			Hashtable party = record("CMonsterParty", partyId);
			r.fightWins++;
			res.Exp = num(party, "exp");
			res.Coin = num(party, "money");
			res.SkillPoints = num(party, "skillPoints");
			if (m_rnd.Next(10000) < dropOdds) res.LootInfo.AddRange(loot(s, r, num(party, "lootGroupId")));
			int sold = 0;
			foreach (StructLootInfo l in res.LootInfo) sold += l.Coin;
			if (res.LootInfo.Count > 0) r.fightDrops++;
			r.fightDropExp += res.Exp;
			r.fightDropCoin += res.Coin + sold;
			addExp(s, r, res.Exp);
			addCoin(s, r, res.Coin + sold);
			addPetSoul(s, r, res.SkillPoints);
			return res;
		}

		private static int _actions(MsgFightResult res)
		{
			int n = 0;
			foreach (StructRoundInfo ri in res.FightRoundGroup) n += ri.FightSetupGroup.Count;
			return n;
		}

		/// <summary>Rolls each item of a CLoot group; equipment of a quality the role auto-sells, or with the bag full, is sold
		/// (Coin set, not given).</summary>
		public List<StructLootInfo> loot(Session s, Role r, int groupId)
		{
			List<StructLootInfo> list = new List<StructLootInfo>();
			foreach (Hashtable l in table("CLoot").Values)
			{
				if (num(l, "lootGroupId") != groupId || num(l, "itemId") == 0 || m_rnd.Next(10000) >= num(l, "odds")) continue;
				Hashtable t = record("CEquipment", num(l, "itemId"));
				StructLootInfo li = new StructLootInfo { ItemId = num(l, "itemId"), ItemQuality = num(l, "itemQuality"), ItemCount = num(l, "itemNum") };
				int q = li.ItemQuality;
				bool full = num(t, "type") == 1 && r.items.Count >= r.packSize;
				if (full || num(t, "type") == 1 && (q == 1 ? r.sellWhite : q == 2 ? r.sellGreen : q == 3 ? r.sellBlue : q == 4 ? r.sellPurple : 0) == 1)
					li.Coin = num(t, "buyingRateCoin") * li.ItemCount;
				else
					give(s, r, li.ItemId, li.ItemCount);
				list.Add(li);
			}
			return list;
		}

		private void _syncFightInfo(Session s, Role r)
		{
			if (r.fightCounts == 0) return;
			int avg = Math.Max(1, r.fightSeconds / r.fightCounts), hours = Math.Max(1, r.fightSeconds);
			s.send(SocketCommands.BATTLE_SUM_INFO, new MsgSyncFightInfoResult
			{
				FightCounts = 3600 / avg, FightAverage = avg, FightWinOdds = r.fightWins * 100 / r.fightCounts, FightDropOdds = r.fightDrops * 100 / r.fightCounts,
				FightDropExp = (int)((long)r.fightDropExp * 3600 / hours), FightDropCoin = (int)((long)r.fightDropCoin * 3600 / hours)
			});
		}

		private void _useBossItem(Session s, MsgAddFightBossTimesData d)
		{
			MsgAddFightBossTimesResult res = new MsgAddFightBossTimesResult { Result = "FALSE", ResultMsg = "BOSS挑战券的数量不足" };
			if (take(s, s.role, 500003, 1))
			{
				s.role.fightBossTimes++;
				res = new MsgAddFightBossTimesResult { Result = "TRUE" };
			}
			s.send(SocketCommands.USE_BOSS_ITEM, res);
		}

		// ---- fast fight (type 1, two hours for yuanbao) and the offline report (type 2) ----
		private void _fastFight(Session s, MsgFastFightData d)
		{
			Role r = s.role;
			MsgFastFightResult res = new MsgFastFightResult { Type = d.FightType, Result = "TRUE" };
			int seconds = 0;
			if (d.FightType == 1)
			{
				int used = num(record("Cvip", r.vipLevel), "fastFight") - r.fastFightTimes;
				if (r.fastFightTimes <= 0) { res.Result = "FALSE"; res.ResultInfo = "今日次数已经用完"; }
				else if ((res.ResultInfo = pay(s, r, expend(1, used + 1))) != null) res.Result = "FALSE";
				else
				{
					r.fastFightTimes--;
					seconds = 7200;
				}
			}
			else if (d.FightType == 2)
			{
				long from = r.offlineFrom > 0 ? r.offlineFrom : r.lastOnline;
				seconds = from > 0 ? (int)Math.Min(8 * 3600, _unixNow() - from) : 0;
				r.offlineFrom = 0;
				r.lastOnline = _unixNow();
			}
			if (res.Result == "TRUE" && seconds >= 60) _sweep(s, r, seconds, res);
			res.FastFightTimes = r.fastFightTimes;
			s.send(SocketCommands.FAST_FIGHT_REPORT, res);
			if (res.FightCount > 0) _syncFightInfo(s, r);
		}

		/// <summary>The fights of so many seconds at the role's stage, one every 30 seconds, into the report.</summary>
		private void _sweep(Session s, Role r, int seconds, MsgFastFightResult res)
		{
			Hashtable map = record("CMap", r.gameLevel);
			res.Time = seconds;
			res.FightStartLevel = r.level;
			Dictionary<int, StructFightGetEquipInfo> equips = new Dictionary<int, StructFightGetEquipInfo>();
			int coin = r.coin;
			for (int i = 0; i < seconds / 30; i++)
			{
				MsgFightResult f = stageFight(s, r, _rollParty(map), num(map, "dropOdds"), 1);
				res.FightCount++;
				if (f.FResult != MsgFightResult.FightResult.TEAMA_WIN) continue;
				res.FightWinCount++;
				res.FightExp += f.Exp;
				foreach (StructLootInfo l in f.LootInfo)
				{
					StructFightGetEquipInfo e;
					if (!equips.TryGetValue(l.ItemQuality, out e)) res.GetEquipInfo.Add(equips[l.ItemQuality] = e = new StructFightGetEquipInfo { Quality = l.ItemQuality });
					e.Count += l.ItemCount;
					if (l.Coin > 0) { e.SellCount += l.ItemCount; e.Money += l.Coin; }
				}
			}
			res.FightMoney = r.coin - coin;
			res.FightEndLevel = r.level;
		}

		// ---- battle events (the fire gauge) ----
		private void _battleEvent(Session s, MsgEventsData d)
		{
			Role r = s.role;
			List<Hashtable> rows = new List<Hashtable>();
			int total = 0;
			foreach (Hashtable e in table("CEventGroup").Values)
				if (num(e, "groupId") == num(record("CEventInfo", 1), "eventGroupId") && (num(e, "eventType") == 1 || num(e, "eventType") == 2)) { rows.Add(e); total += num(e, "odds"); }
			MsgEventsResult res = new MsgEventsResult { Result = "FALSE" };
			int roll = m_rnd.Next(Math.Max(1, total));
			foreach (Hashtable e in rows)
				if ((roll -= num(e, "odds")) < 0)
				{
					res.Result = "TRUE";
					res.EventType = num(e, "eventType");
					if (res.EventType == 1)
					{
						Hashtable party = record("CMonsterParty", num(record("CMap", r.gameLevel), "monsterParty1"));
						res.EventChests = new structChests { Coin = num(e, "mainValue") };
						res.EventChests.LootInfo.AddRange(loot(s, r, num(party, "lootGroupId")));
						foreach (StructLootInfo l in res.EventChests.LootInfo) res.EventChests.Coin += l.Coin;
						addCoin(s, r, res.EventChests.Coin);
					}
					else
					{
						res.EventBuff = r.eventBuff = new structBuff { BuffId = num(e, "mainValue"), BuffRound = num(e, "subValue") };
						s.send(SocketCommands.BATTLE_EVENT_BUFF, new MsgEventsBuffResult { EventBuff = r.eventBuff });
					}
					break;
				}
			s.send(SocketCommands.BATTLE_EVENT_RECIVE, res);
		}

		// ---- the fight ----
		/// <summary>The role's team: the role itself (position 1) and its deployed ghosts, with the stats the role window
		/// shows (stats: level growth, rank, worn equipment) and the skills of their rank (the role's chosen rage skill).</summary>
		public List<Fighter> team(Role r)
		{
			Hashtable cy = record("CUserCy", r.profession * 10000 + r.cyLevel);
			List<Fighter> list = new List<Fighter> { _fighter(r, 0, 1000000 + (r.profession - 1) * 2 + Math.Max(1, r.sex), StructFightRoleInitInfo.RoleType.PLAYER, 1,
				num(cy, "normalSkill"), r.rageSkill > 0 ? r.rageSkill : num(cy, "spSkill1")) };
			int pos = 2;
			foreach (StructPetFightFlg p in r.pets)
				if (p.FightFlg == 1 && pos <= 3)
				{
					Hashtable pcy = record("CPetCy", p.PetTemletId * 100 + p.CyLevel);
					list.Add(_fighter(r, p.PetId, p.PetTemletId, StructFightRoleInitInfo.RoleType.PET, pos++, num(pcy, "normalSkill"), num(pcy, "spSkill")));
				}
			return list;
		}

		private Fighter _fighter(Role r, int petId, int drawId, StructFightRoleInitInfo.RoleType type, int pos, int normalSkill, int specialSkill)
		{
			MsgGetPetInfoResult x = stats(r, petId);
			Fighter f = new Fighter
			{
				name = x.RoleName, roleId = drawId, level = x.Level, type = type, position = pos, maxHp = x.Hp, maxMp = x.Mp,
				atk = (x.AttackMin + x.AttackMax + x.ScAttackMin + x.ScAttackMax + x.McAttackMin + x.McAttackMax) / 2,
				def = (x.AttackDefMin + x.AttackDefMax) / 2, cri = x.Cri, dodge = x.Dodge
			};
			foreach (int k in new[] { normalSkill, specialSkill }) if (record("CSkill", k) != null) f.skills.Add(k);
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
					t.Hit = m_rnd.Next(100) < Math.Min(20, to.dodge / 3) ? 2 : 1;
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
