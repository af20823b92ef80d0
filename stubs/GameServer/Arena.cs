// The stand-in game server's arena (竞技场): one ranking of every role it knows and of the seed's computer
// opponents, the role's tries and their purchase (ARENA_BUY_TIMES 3704), arena points (SYNC_ARENA_POINT 115),
// the status and opponents (GET_ATHLETICINFO_DATA 3700), the top ranks (GET_ATHLETICRANKINGINFO_DATA 3701),
// another role's team (OTHER_USER_INFO 3703) and arena fights (BATTLE_RESULT 4501 with FightType 3).
using System;
using System.Collections;
using System.Collections.Generic;
using game.service.data;
using game.service.protocols;

namespace GameServer
{
	public partial class Role
	{
		/// <summary>arena tries left, tries bought today, the day they count for</summary>
		public int arenaTimes, arenaBought;
		public DateTime arenaDay;
	}

	public partial class Server
	{
		/// <summary>the arena ranking, best first: rank = index + 1</summary>
		public readonly List<Role> arenaRanks = new List<Role>();
		private const int ARENA_OPPONENTS = 4;

		private void _registerArena()
		{
			on<MsgGetAthleticInfoData>(SocketCommands.GET_ATHLETICINFO_DATA, _arenaInfo);
			on<MsgGetAthleticRankingInfoData>(SocketCommands.GET_ATHLETICRANKINGINFO_DATA, _arenaRanking);
			on<MsgBuyArenaSurplustimesData>(SocketCommands.ARENA_BUY_TIMES, _arenaBuyTimes);
			on<MsgGetCharacterDetailedData>(SocketCommands.OTHER_USER_INFO, _arenaRoleDetail);
			fightTypes[3] = (s, d) => s.send(SocketCommands.BATTLE_RESULT, arenaFight(s, s.role, d));
		}

		/// <summary>A new role joins the ranking last; the computer opponents head it, made once from the seed.</summary>
		private void _seedRoleArena(Role r)
		{
			if (arenaRanks.Count == 0)
				foreach (Hashtable o in seedList("arenaOpponents"))
				{
					Role bot = new Role { id = 90000 + arenaRanks.Count + 1, cyLevel = 1, nickName = (string)o["name"], level = num(o, "level"), profession = num(o, "profession"), sex = num(o, "sex") };
					List<SturctItemInfo> worn = bot.worn[0] = new List<SturctItemInfo>();
					foreach (object tid in (ArrayList)o["equips"] ?? new ArrayList())
					{
						SturctItemInfo it = newItem(bot, (int)Convert.ToDouble(tid), 1);
						it.Position = num(record("CEquipment", it.ItemTempletId), "bodyType");
						worn.Add(it);
					}
					arenaRanks.Add(bot);
				}
			r.arenaTimes = seed("arenaTimes");
			r.athleticPoint = seed("athleticPoint");
			r.arenaDay = DateTime.Today;
			arenaRanks.Add(r);
		}

		public int arenaRank(Role r) { return arenaRanks.IndexOf(r) + 1; }

		/// <summary>The role of an id: a player's role or a computer opponent.</summary>
		public Role arenaRole(int id)
		{
			return arenaRanks.Find(x => x.id == id);
		}

		/// <summary>Free tries come back and purchases start over each day.</summary>
		private void _arenaNewDay(Role r)
		{
			if (r.arenaDay == DateTime.Today) return;
			r.arenaDay = DateTime.Today;
			r.arenaTimes = Math.Max(r.arenaTimes, seed("arenaTimes"));
			r.arenaBought = 0;
		}

		/// <summary>purchases a day: the VIP level's fightArena</summary>
		private int _arenaBuyLimit(Role r) { return num(record("Cvip", r.vipLevel), "fightArena"); }

		private StrucRoleAthleticRankingInfo _arenaEntry(int index)
		{
			Role r = arenaRanks[index];
			return new StrucRoleAthleticRankingInfo
			{
				AthleticRanking = index + 1,
				Enemy = new StructRoleSimpleInfo { Id = r.id, Level = r.level, RoleName = r.nickName, FightPower = teamPower(r), Profession = r.profession, Sex = r.sex }
			};
		}

		private void _arenaInfo(Session s, MsgGetAthleticInfoData d)
		{
			Role r = s.role;
			_arenaNewDay(r);
			moneys[2].add(s, r, 0); // arena points (Shop.cs's money type 2) pushed for PalaistraModel
			int i = arenaRanks.IndexOf(r);
			MsgGetAthleticInfoResult res = new MsgGetAthleticInfoResult
			{
				Result = "TRUE", AthleticRanking = i + 1, Surplustimes = r.arenaTimes, Totaltimes = _arenaBuyLimit(r), BuySurplustimes = r.arenaBought
			};
			// the opponents just above; at the top, those just below
			int from = Math.Max(0, Math.Min(i - ARENA_OPPONENTS, arenaRanks.Count - 1 - ARENA_OPPONENTS));
			for (int k = from; k < arenaRanks.Count && res.Enemys.Count < ARENA_OPPONENTS; k++)
				if (k != i) res.Enemys.Add(_arenaEntry(k));
			s.send(SocketCommands.GET_ATHLETICINFO_DATA, res);
		}

		private void _arenaRanking(Session s, MsgGetAthleticRankingInfoData d)
		{
			MsgGetAthleticRankingInfoResult res = new MsgGetAthleticRankingInfoResult { Result = "TRUE" };
			for (int k = Math.Max(1, d.RankingLow); k <= Math.Min(d.RankingMax, arenaRanks.Count); k++)
				res.Enemys.Add(_arenaEntry(k - 1));
			s.send(SocketCommands.GET_ATHLETICRANKINGINFO_DATA, res);
		}

		private void _arenaBuyTimes(Session s, MsgBuyArenaSurplustimesData d)
		{
			Role r = s.role;
			_arenaNewDay(r);
			// the price of the day's next purchase (CSystemExpend 41) through the shop's reckoning and payment
			MsgBuyArenaSurplustimesResult res = new MsgBuyArenaSurplustimesResult { Result = "FALSE" };
			res.ResultMsg = r.arenaBought >= _arenaBuyLimit(r) ? "今日购买次数已经用完" : pay(s, r, expend(41, r.arenaBought + 1));
			if (res.ResultMsg == null)
			{
				r.arenaBought++;
				r.arenaTimes++;
				res.Result = "TRUE";
			}
			res.BuySurplustimes = r.arenaBought;
			res.Totaltimes = _arenaBuyLimit(r);
			res.Surplustimes = r.arenaTimes;
			s.send(SocketCommands.ARENA_BUY_TIMES, res);
		}

		/// <summary>Another role's team (OTHER_USER_INFO): the role and its deployed ghosts with their stats and worn
		/// equipment (Role.cs's stats), god beasts and formation.</summary>
		private void _arenaRoleDetail(Session s, MsgGetCharacterDetailedData d)
		{
			Role r = arenaRole(d.QueryId);
			MsgGetCharacterDetailedResult res = new MsgGetCharacterDetailedResult { Result = r == null ? "FALSE" : "TRUE", ResultMsg = r == null ? "该玩家不存在" : null };
			if (r != null)
			{
				StructAthleticRoleInfo role = new StructAthleticRoleInfo { Id = r.id, Sex = r.sex, Profession = r.profession, WingSkin = r.wingSkin, RoleEquipSkill = r.rageSkill, GodBeast = _beasts(r) };
				_arenaCopy(stats(r, 0), role);
				res.Enemy = new structFight { EnemyRole = role, MatrixInfo = _matrix(r).MatrixInfo };
				foreach (StructPetFightFlg p in r.pets.FindAll(p => p.FightFlg == 1))
				{
					StructAthleticPetInfo pet = new StructAthleticPetInfo { PetTemletId = p.PetTemletId, RoleID = p.PetId, FightIndex = p.FightIndex };
					_arenaCopy(stats(r, p.PetId), pet);
					res.Enemy.EnemyPets.Add(pet);
				}
			}
			s.send(SocketCommands.OTHER_USER_INFO, res);
		}

		/// <summary>Copies the stats (level, name, attributes, power, equipment) into the arena's record of the same fields.</summary>
		private static void _arenaCopy(MsgGetPetInfoResult from, object to)
		{
			foreach (System.Reflection.PropertyInfo pi in to.GetType().GetProperties())
			{
				System.Reflection.PropertyInfo src = typeof(MsgGetPetInfoResult).GetProperty(pi.Name);
				if (src != null && pi.CanWrite && src.PropertyType == pi.PropertyType) pi.SetValue(to, src.GetValue(from, null), null);
			}
		}

		/// <summary>An arena fight (BATTLE_RESULT with FightType 3) of the role's team against RivalId's (Battle.cs's
		/// fight): refused without tries or against an unknown rival or oneself; else a try is spent, points are
		/// given (win or lose), and on a win over a better-ranked rival the two swap ranks.</summary>
		public MsgFightResult arenaFight(Session s, Role r, MsgFightData d)
		{
			_arenaNewDay(r);
			Role rival = arenaRole(d.RivalId);
			string refusal = r.arenaTimes <= 0 ? "你的战斗次数已用完！" : rival == null || rival == r ? "对手不存在" : null;
			if (refusal != null) return new MsgFightResult { Result = "FALSE", ResultInfo = refusal, FightType = d.FightType };
			MsgFightResult res = fight(r, team(rival), d.FightType);
			bool win = res.FResult == MsgFightResult.FightResult.TEAMA_WIN;
			r.arenaTimes--;
			taskEvent(r, TASK_ARENA, 1);
			res.AthleticPoint = seed(win ? "arenaWinPoint" : "arenaLosePoint");
			moneys[2].add(s, r, res.AthleticPoint);
			int mine = arenaRanks.IndexOf(r), theirs = arenaRanks.IndexOf(rival);
			if (win && theirs < mine)
			{
				arenaRanks[mine] = rival;
				arenaRanks[theirs] = r;
			}
			return res;
		}
	}
}
