// The stand-in game server's hero tower (武神塔): a floor per role climbed by fights against the floor's CFightTower
// party (10% stronger each floor), tower coin per floor, the accumulated reward of the floors cleared (claimed once,
// ending the climb until a reset), the sweep up to the highest floor reached, resets (CSystemConfig 13, paid by
// CSystemExpend 72 after the free ones) and the ranking by highest floor.
using System;
using System.Collections;
using System.Collections.Generic;
using game.service.data;
using game.service.protocols;

namespace GameServer
{
	public partial class Role
	{
		/// <summary>the floor to fight next, the highest floor reached, resets used today</summary>
		public int towerLayer = 1, towerMaxLayer = 1, towerCoin, towerResets;
		public bool towerTopCleared, towerRewardTaken;
	}

	public partial class Server
	{
		public const int TOWER_RESET_CONFIG = 13, TOWER_RESET_EXPEND = 72, TOWER_REWARD_ITEM = 500004;

		private void _registerTower()
		{
			on<MsgGetFightTowerData>(SocketCommands.HEROTOWER_GETFIGHTDATA, (s, d) => s.send(SocketCommands.HEROTOWER_GETFIGHTDATA, _towerData(s.role)));
			on<MsgResetFightTowerData>(SocketCommands.RESET_TOWER, _towerReset);
			on<MsgGetFightTowerReWardData>(SocketCommands.HEROTOWER_GETREWARD, _towerReward);
			on<MsgMopUpFightTowerData>(SocketCommands.HEROTOWER_FAST_FIGHT, _towerSweep);
			on<MsgGetFightTowerRankingData>(SocketCommands.TOWER_RANK, (s, d) =>
			{
				List<Role> rank = new List<Role>(roles.Values);
				rank.Sort((a, b) => b.towerMaxLayer != a.towerMaxLayer ? b.towerMaxLayer.CompareTo(a.towerMaxLayer) : fightPower(b).CompareTo(fightPower(a)));
				MsgGetFightTowerRankingResult res = new MsgGetFightTowerRankingResult();
				for (int i = 0; i < rank.Count && i < 50; i++)
					res.Enemys.Add(new StrucRoleFighTowerInfo
					{
						FightTowerMax = rank[i].towerMaxLayer, FightTowerRanking = i + 1, Enemy = new StructRoleSimpleInfo
						{
							Id = rank[i].id, Level = rank[i].level, RoleName = rank[i].nickName, FightPower = fightPower(rank[i]), Profession = rank[i].profession, Sex = rank[i].sex
						}
					});
				s.send(SocketCommands.TOWER_RANK, res);
			});
			fightTypes[6] = _towerFight;
		}

		private int _towerFloors { get { return table("CFightTower").Count; } }

		private MsgGetFightTowerResult _towerData(Role r)
		{
			Hashtable c = record("CSystemConfig", TOWER_RESET_CONFIG);
			return new MsgGetFightTowerResult
			{
				Result = "TRUE", TowerLayer = r.towerLayer, TowerMaxLayer = r.towerMaxLayer, TowerCoin = r.towerCoin, TowerGetRewardFlg = r.towerRewardTaken ? 1 : 0,
				TowerResetFreeTimes = Math.Max(0, num(c, "freeTimes") - r.towerResets), TowerResetTimes = Math.Max(0, num(c, "canUseTimes") - r.towerResets)
			};
		}

		/// <summary>The current floor's fight; a win climbs a floor and earns its tower coin (the top floor stays, marked
		/// cleared; fought again it earns nothing). The tower's state follows the result.</summary>
		private void _towerFight(Session s, MsgFightData d)
		{
			Role r = s.role;
			Hashtable floor = record("CFightTower", r.towerLayer);
			MsgFightResult res;
			if (r.towerRewardTaken || floor == null)
				res = new MsgFightResult { Result = "FALSE", ResultInfo = "请重置后再挑战武神塔", FightType = 6 };
			else
			{
				res = fight(r, monsters(num(floor, "monsterParty"), 100 + (r.towerLayer - 1) * 10), 6);
				if (res.FResult == MsgFightResult.FightResult.TEAMA_WIN && !r.towerTopCleared)
				{
					r.towerCoin += num(floor, "dropTowerCoin");
					if (r.towerLayer < _towerFloors) r.towerLayer++;
					else r.towerTopCleared = true;
					r.towerMaxLayer = Math.Max(r.towerMaxLayer, r.towerLayer);
					s.send(SocketCommands.SYNC_HEROTOWER_COIN, new MsgSyncTowerCoinResult { Result = "TRUE", TowerCoin = r.towerCoin });
				}
			}
			res.GuanQia = r.gameLevel;
			s.send(SocketCommands.BATTLE_RESULT, res);
			s.send(SocketCommands.HEROTOWER_GETFIGHTDATA, _towerData(r));
		}

		/// <summary>The floors cleared in this climb: those below the current one, and the top one once cleared.</summary>
		private int _towerCleared(Role r) { return r.towerTopCleared ? r.towerLayer : r.towerLayer - 1; }

		private void _towerReward(Session s, MsgGetFightTowerReWardData d)
		{
			Role r = s.role;
			Hashtable floor = record("CFightTower", _towerCleared(r));
			MsgGetFightTowerReWardResult res = new MsgGetFightTowerReWardResult { Result = "FALSE", TowerGetRewardFlg = r.towerRewardTaken ? 1 : 0 };
			if (r.towerRewardTaken) res.ResultMsg = "奖励已经领取，请重置后再挑战";
			else if (floor == null) res.ResultMsg = "还没有通过任何一层";
			else
			{
				r.towerRewardTaken = true;
				addExp(s, r, num(floor, "fastFightExp"));
				addCoin(s, r, num(floor, "fastFightMoney"));
				give(s, r, TOWER_REWARD_ITEM, num(floor, "fastFightItemCount"));
				res.Result = "TRUE";
				res.TowerGetRewardFlg = 1;
			}
			s.send(SocketCommands.HEROTOWER_GETREWARD, res);
		}

		/// <summary>Clears the floors from the current one up to the highest reached without fighting (their tower coin
		/// earned), with a report (FAST_FIGHT_REPORT type 3).</summary>
		private void _towerSweep(Session s, MsgMopUpFightTowerData d)
		{
			Role r = s.role;
			MsgMopUpFightTowerResult res = new MsgMopUpFightTowerResult { Result = "FALSE" };
			if (r.towerRewardTaken) res.ResultMsg = "请重置后使用此功能！";
			else if (r.towerLayer >= r.towerMaxLayer) res.ResultMsg = "已达最大层，不能快速战斗！";
			else
			{
				MsgFastFightResult report = new MsgFastFightResult { Type = 3, Result = "TRUE", FightStartLevel = r.level, FightEndLevel = r.level, FastFightTimes = r.fastFightTimes };
				for (; r.towerLayer < r.towerMaxLayer; r.towerLayer++)
				{
					Hashtable floor = record("CFightTower", r.towerLayer);
					r.towerCoin += num(floor, "dropTowerCoin");
					report.Time += num(floor, "mopUpTime");
					report.FightCount++;
					report.FightWinCount++;
				}
				res.Result = "TRUE";
				s.send(SocketCommands.SYNC_HEROTOWER_COIN, new MsgSyncTowerCoinResult { Result = "TRUE", TowerCoin = r.towerCoin });
				s.send(SocketCommands.HEROTOWER_FAST_FIGHT, res);
				s.send(SocketCommands.FAST_FIGHT_REPORT, report);
				return;
			}
			s.send(SocketCommands.HEROTOWER_FAST_FIGHT, res);
		}

		private void _towerReset(Session s, MsgResetFightTowerData d)
		{
			Role r = s.role;
			Hashtable c = record("CSystemConfig", TOWER_RESET_CONFIG);
			Dictionary<int, int> cost = r.towerResets < num(c, "freeTimes") ? new Dictionary<int, int>() : expend(TOWER_RESET_EXPEND, r.towerResets + 1);
			MsgResetFightTowerResult res = new MsgResetFightTowerResult { Result = "FALSE" };
			if (r.towerResets >= num(c, "canUseTimes")) res.ResultMsg = "今日重置次数已经用完";
			else if (r.towerLayer == 1 && !r.towerRewardTaken) res.ResultMsg = "您当前位于第一层，无需重置";
			else if ((res.ResultMsg = pay(s, r, cost)) == null)
			{
				r.towerResets++;
				r.towerLayer = 1;
				r.towerTopCleared = r.towerRewardTaken = false;
				MsgGetFightTowerResult t = _towerData(r);
				res = new MsgResetFightTowerResult
				{
					Result = "TRUE", TowerLayer = t.TowerLayer, TowerMaxLayer = t.TowerMaxLayer, TowerCoin = t.TowerCoin, TowerResetFreeTimes = t.TowerResetFreeTimes,
					TowerResetTimes = t.TowerResetTimes, TowerGetRewardFlg = t.TowerGetRewardFlg
				};
			}
			s.send(SocketCommands.RESET_TOWER, res);
		}
	}
}
