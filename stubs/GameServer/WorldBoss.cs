// The stand-in game server's world boss: one boss (the CMonster of map 5999999's party) whose HP the players' fights
// lower, open in the CWorldEvents windows of eventMainType 1; cheers (+10% attack each, at most 10), revives, the
// damage ranking, and the CArenaAward (arenaType 2) rewards when it falls.
using System;
using System.Collections;
using System.Collections.Generic;
using game.service.data;
using game.service.protocols;

namespace GameServer
{
	public partial class Role
	{
		public bool inWorldBoss;
		public int bossCheers, bossHurt;
	}

	public partial class Server
	{
		public const int WORLD_BOSS_MAP = 5999999, WORLD_BOSS_COST = 20, WORLD_BOSS_MAX_CHEERS = 10;
		/// <summary>the boss: its unit (hp lowered by each fight)</summary>
		public Fighter worldBoss;

		private void _registerWorldBoss()
		{
			worldBoss = monsters(num(record("CMap", WORLD_BOSS_MAP), "monsterBossPaety"))[0];
			worldBoss.hp = worldBoss.maxHp;
			on<MsgGetWorldEventStatsData>(SocketCommands.WORLD_EVENT_INFO, (s, d) =>
			{
				MsgGetWorldEventStatsResult res = new MsgGetWorldEventStatsResult { Result = "TRUE" };
				foreach (Hashtable e in table("CWorldEvents").Values)
					if (num(e, "eventMainType") == 1)
						res.WorldEvents.Add(new StructWorldEventsStats { EventsId = num(e, "id"), EventsStats = worldBoss.hp <= 0 ? 2 : _eventOpen(e) ? 1 : 0 });
				s.send(SocketCommands.WORLD_EVENT_INFO, res);
			});
			on<MsgEnterInWordBossData>(SocketCommands.ENTER_WORLD_BOSS, (s, d) =>
			{
				MsgSyncWorldBossStatusResult res = _bossStatus();
				if (worldBoss.hp <= 0) { res.Result = "FALSE"; res.ResultMsg = "世界BOSS已被击杀"; }
				else if (!worldBossOpen()) { res.Result = "FALSE"; res.ResultMsg = "世界BOSS尚未开启"; }
				else if (s.role.level < num(record("CMap", WORLD_BOSS_MAP), "needLevel")) { res.Result = "FALSE"; res.ResultMsg = "等级不足"; }
				else s.role.inWorldBoss = true;
				s.send(SocketCommands.ENTER_WORLD_BOSS, res);
			});
			on<MsgGetWorldBossInfoData>(SocketCommands.GET_WORLD_BOSS_INFO, (s, d) => s.send(SocketCommands.GET_WORLD_BOSS_INFO, new MsgGetWorldBossInfoResult
			{
				Result = "TRUE", CheerCounts = s.role.bossCheers, IsAlive = worldBoss.hp > 0 ? 1 : 0, BossHp = Math.Max(0, worldBoss.hp), BossMaxHp = worldBoss.maxHp
			}));
			on<MsgWorldBossCheerData>(SocketCommands.WORLD_BOSS_CHEER, (s, d) =>
			{
				Role r = s.role;
				MsgWorldBossCheerResult res = new MsgWorldBossCheerResult { Result = "FALSE", CheerCounts = r.bossCheers };
				if (num(record("Cvip", r.vipLevel), "worldBossWish") == 0) res.ResultMsg = "需要至少VIP2";
				else if (r.bossCheers >= WORLD_BOSS_MAX_CHEERS) res.ResultMsg = "鼓舞值已满";
				else if ((res.ResultMsg = pay(s, r, new Dictionary<int, int> { { 0, WORLD_BOSS_COST } })) == null)
				{
					res.CheerCounts = ++r.bossCheers;
					res.Result = "TRUE";
				}
				s.send(SocketCommands.WORLD_BOSS_CHEER, res);
			});
			on<MsgWorldBossReviveData>(SocketCommands.WORLD_BOSS_REVIVE, (s, d) =>
			{
				Role r = s.role;
				MsgWorldBossReviveResult res = new MsgWorldBossReviveResult { Result = "FALSE" };
				if (num(record("Cvip", r.vipLevel), "worldBossRevive") == 0) res.ResultMsg = "需要VIP2，请提升VIP等级";
				else if (!r.inWorldBoss || worldBoss.hp <= 0) res.ResultMsg = "不在世界BOSS战斗中";
				else if ((res.ResultMsg = pay(s, r, new Dictionary<int, int> { { 0, WORLD_BOSS_COST } })) == null) res.Result = "TRUE";
				s.send(SocketCommands.WORLD_BOSS_REVIVE, res);
			});
			on<MsgEnterOutWordBossData>(SocketCommands.WORLD_BOSS_QUIT, (s, d) =>
			{
				s.role.inWorldBoss = false;
				s.role.bossCheers = 0;
				s.send(SocketCommands.WORLD_BOSS_QUIT, new MsgEnterOutWordBossResult { Result = "TRUE" });
			});
			on<MsgGetWorldBossTopTenData>(SocketCommands.WORLD_BOSS_TOPTEN, (s, d) =>
			{
				List<Role> rank = _bossRanking();
				MsgGetWorldBossTopTenResult res = new MsgGetWorldBossTopTenResult { Result = "TRUE", RoleHurt = s.role.bossHurt, RoleRanking = rank.IndexOf(s.role) + 1 };
				for (int i = 0; i < rank.Count && i < 10; i++)
					res.RankingInfo.Add(new StructRankingInfo
					{
						CharacterName = rank[i].nickName, NickName = rank[i].nickName, Profession = rank[i].profession, Sex = rank[i].sex, RoleLevel = rank[i].level, Ranking = i + 1, RankingValue = rank[i].bossHurt
					});
				s.send(SocketCommands.WORLD_BOSS_TOPTEN, res);
			});
			fightTypes[4] = _worldBossFight;
		}

		private static bool _eventOpen(Hashtable e)
		{
			DateTime now = DateTime.Now;
			return DateTime.Parse(e["startTime"].ToString()) < now && DateTime.Parse(e["endTime"].ToString()) > now
				&& DateTime.Parse(e["startDate"].ToString()) <= now.Date && DateTime.Parse(e["endDate"].ToString()) >= now.Date;
		}

		/// <summary>Whether a world boss window (CWorldEvents of eventMainType 1) is open now.</summary>
		public bool worldBossOpen()
		{
			foreach (Hashtable e in table("CWorldEvents").Values)
				if (num(e, "eventMainType") == 1 && _eventOpen(e)) return true;
			return false;
		}

		private MsgSyncWorldBossStatusResult _bossStatus()
		{
			return new MsgSyncWorldBossStatusResult { Result = "TRUE", IsAlive = worldBoss.hp > 0 ? 1 : 0, BossHp = Math.Max(0, worldBoss.hp), BossMaxHp = worldBoss.maxHp };
		}

		private List<Role> _bossRanking()
		{
			List<Role> rank = new List<Role>();
			foreach (Role r in roles.Values) if (r.bossHurt > 0) rank.Add(r);
			rank.Sort((a, b) => b.bossHurt.CompareTo(a.bossHurt));
			return rank;
		}

		/// <summary>The role's team (each cheer +10% attack) against the boss for at most 10 rounds; the damage lowers the
		/// boss's HP, earns as much silver, and is pushed to everyone in the fight.</summary>
		private void _worldBossFight(Session s, MsgFightData d)
		{
			Role r = s.role;
			if (!r.inWorldBoss || worldBoss.hp <= 0 || !worldBossOpen())
			{
				s.send(SocketCommands.BATTLE_RESULT, new MsgFightResult { Result = "FALSE", ResultInfo = "世界BOSS战已经结束", FightType = 4 });
				return;
			}
			List<Fighter> mine = team(r);
			foreach (Fighter f in mine) f.atk += f.atk * r.bossCheers / 10;
			int before = worldBoss.hp;
			MsgFightResult res = fight(mine, new List<Fighter> { worldBoss }, 4, 10);
			int hurt = before - Math.Max(0, worldBoss.hp);
			r.bossHurt += hurt;
			res.Coin = hurt;
			res.GuanQia = r.gameLevel;
			addCoin(s, r, hurt);
			s.send(SocketCommands.BATTLE_RESULT, res);
			if (worldBoss.hp <= 0) _bossKilled(s, r);
			foreach (Session o in online)
				if (o.role.inWorldBoss) o.send(SocketCommands.SYNC_WORLD_BOSS_STATUS, _bossStatus());
		}

		/// <summary>The killer's reward (the CArenaAward of arenaType 2 ranked 0-0) and each ranked role's reward.</summary>
		private void _bossKilled(Session s, Role killer)
		{
			List<Role> rank = _bossRanking();
			foreach (Hashtable a in table("CArenaAward").Values)
			{
				if (num(a, "arenaType") != 2) continue;
				if (num(a, "rankingLow") == 0) _award(s, killer, a);
				else
					for (int i = num(a, "rankingLow"); i <= num(a, "rankingMax") && i <= rank.Count; i++)
						_award(sessionOf(rank[i - 1]), rank[i - 1], a);
			}
		}

		private void _award(Session s, Role r, Hashtable a)
		{
			addCoin(s, r, num(a, "money"));
			if (num(a, "gold") > 0) addGold(s, r, num(a, "gold"));
			if (num(a, "itemCounts") > 0) give(s, r, num(a, "itemTempletId"), num(a, "itemCounts"));
		}
	}
}
