// The stand-in game server's dig mine (采矿): each role's mine level and exp, miners, and mines (CMiningTemplete)
// with a start time and duration type; a harvest before the time is refused, after it pays out. Commands MINE_* 7100-7105.
using System;
using System.Collections;
using System.Collections.Generic;
using game.service.data;
using game.service.protocols;

namespace GameServer
{
	public partial class Role
	{
		public int mineLevel, mineExp, miners, minersUse, mineClearTimes;
		public string mineDay;
		public List<StructMining> mines = new List<StructMining>();
	}

	public partial class Server
	{
		private readonly Random m_mineRandom = new Random();

		private void _registerMine()
		{
			on<MsgGetMineInfoData>(SocketCommands.MINE_GETINFO_DATA, (s, d) => s.send(SocketCommands.MINE_GETINFO_DATA, new MsgGetMineInfoResult { Result = "TRUE", MineInfo = mineInfo(s.role) }));
			on<MsgEmployMinerData>(SocketCommands.MINE_EMPLOYMINE_DATA, _employMiner);
			on<MsgStartMineData>(SocketCommands.MINE_STARTMINE_DATA, _startMine);
			on<MsgClearTimeMineData>(SocketCommands.MINE_CLEARTIME_DATA, _clearTimeMine);
			on<MsgHarvestMineData>(SocketCommands.MINE_HARVESTMINE_DATA, _harvestMine);
			on<MsgBombMineData>(SocketCommands.MINIE_BOMBMINE_DATA, _bombMine);
		}

		private void _seedRoleMine(Role r)
		{
			r.mineLevel = 1;
		}

		/// <summary>The role's mining state; the mines its mine level opens are listed, the speed-ups start again each day.</summary>
		public StructChaMiningInfo mineInfo(Role r)
		{
			if (r.mineDay != DateTime.Now.ToString("yyyy-MM-dd"))
			{
				r.mineDay = DateTime.Now.ToString("yyyy-MM-dd");
				r.mineClearTimes = seed("mineClearTimes");
			}
			foreach (Hashtable t in table("CMiningTemplete").Values)
				if (num(t, "level") <= r.mineLevel && !r.mines.Exists(m => m.MineId == num(t, "id")))
					r.mines.Add(new StructMining { MineId = num(t, "id") });
			StructChaMiningInfo info = new StructChaMiningInfo
			{
				MineLevel = r.mineLevel, MineExp = r.mineExp, Miners = r.miners, MinersUse = r.minersUse,
				MinersMax = num(record("Cvip", r.vipLevel), "minerCounts"), MinersClearCDTimes = r.mineClearTimes
			};
			info.MineInfo.AddRange(r.mines);
			return info;
		}

		/// <summary>The first miner is free, each next one costs 500 yuanbao per miner already hired; VIP sets the most.</summary>
		private void _employMiner(Session s, MsgEmployMinerData d)
		{
			Role r = s.role;
			int max = num(record("Cvip", r.vipLevel), "minerCounts"), cost = r.miners * 500;
			MsgEmployMinerResult res = new MsgEmployMinerResult { Result = "FALSE", MaxMiners = max };
			if (r.miners >= max) res.ResultMsg = "矿工招募数已经用完，请提升VIP等级";
			else if (r.yuanBao < cost) res.ResultMsg = "元宝不足";
			else
			{
				addGold(s, r, -cost);
				r.miners++;
				res.Result = "TRUE";
			}
			s.send(SocketCommands.MINE_EMPLOYMINE_DATA, res);
		}

		private static string _mineSuffix(int timeType) { return timeType <= 1 ? string.Empty : timeType.ToString(); }

		/// <summary>Seconds left until the mine is done (0 when done or idle).</summary>
		private int _mineLeft(StructMining m)
		{
			if (m.MineTime == 0) return 0;
			int duration = num(record("CMiningTemplete", m.MineId), "intervalTime" + _mineSuffix(m.MineTimeType)) * 60;
			return Math.Max(0, duration - ((int)_unixNow() - m.MineTime));
		}

		private void _startMine(Session s, MsgStartMineData d)
		{
			Role r = s.role;
			mineInfo(r);
			StructMining m = r.mines.Find(x => x.MineId == d.MineId);
			MsgStartMineResult res = new MsgStartMineResult { Result = "FALSE" };
			if (m == null) res.ResultMsg = "该矿点还没有开启";
			else if (m.MineTime > 0) res.ResultMsg = "该矿点正在开采";
			else if (d.MineTimeType < 1 || d.MineTimeType > 3) res.ResultMsg = "请选择开采时间";
			else if (r.minersUse >= r.miners) res.ResultMsg = "没有足够的矿工";
			else
			{
				m.MineTime = (int)_unixNow();
				m.MineTimeType = d.MineTimeType;
				m.MineHarvest = 0;
				r.minersUse++;
				res.Result = "TRUE";
			}
			s.send(SocketCommands.MINE_STARTMINE_DATA, res);
		}

		/// <summary>Finishes a mine at once for ceil(max(minutes left, 1) / buyTimeBase * buyTimeBaseGold) yuanbao.</summary>
		private void _clearTimeMine(Session s, MsgClearTimeMineData d)
		{
			Role r = s.role;
			mineInfo(r);
			StructMining m = r.mines.Find(x => x.MineId == d.MineId);
			Hashtable t = record("CMiningTemplete", d.MineId);
			int cost = m == null ? 0 : (int)Math.Ceiling(Math.Max(_mineLeft(m) / 60.0f, 1) / num(t, "buyTimeBase") * num(t, "buyTimeBaseGold"));
			MsgClearTimeMineResult res = new MsgClearTimeMineResult { Result = "FALSE" };
			if (m == null || m.MineTime == 0) res.ResultMsg = "该矿点没有在开采";
			else if (_mineLeft(m) == 0) res.ResultMsg = "该矿点已经开采完成";
			else if (r.mineClearTimes <= 0) res.ResultMsg = "今日加速次数已经用完";
			else if (r.yuanBao < cost) res.ResultMsg = "元宝不足";
			else
			{
				addGold(s, r, -cost);
				r.mineClearTimes--;
				m.MineTime -= _mineLeft(m);
				m.MineHarvest = 1;
				res.Result = "TRUE";
				res.ExpendGold = cost;
			}
			s.send(SocketCommands.MINE_CLEARTIME_DATA, res);
		}

		/// <summary>One draw from loot group (table CLoot) by odds: its item and count, or null.</summary>
		private Hashtable _mineLoot(int group)
		{
			List<Hashtable> list = new List<Hashtable>();
			int total = 0;
			foreach (Hashtable l in table("CLoot").Values)
				if (num(l, "lootGroupId") == group) { list.Add(l); total += num(l, "odds"); }
			int roll = m_mineRandom.Next(Math.Max(1, total));
			foreach (Hashtable l in list)
				if ((roll -= num(l, "odds")) < 0) return l;
			return null;
		}

		private void _harvestMine(Session s, MsgHarvestMineData d)
		{
			Role r = s.role;
			StructMining m = r.mines.Find(x => x.MineId == d.MineId);
			MsgHarvestMineResult res = new MsgHarvestMineResult { Result = "FALSE" };
			if (m == null || m.MineTime == 0) res.ResultMsg = "该矿点没有在开采";
			else if (_mineLeft(m) > 0) res.ResultMsg = "矿还没有开采完成，请稍后再来";
			else
			{
				Hashtable t = record("CMiningTemplete", m.MineId);
				string n = _mineSuffix(m.MineTimeType);
				res.Result = "TRUE";
				res.MineItemTempleteId = num(t, "dropItemTempId");
				res.MineItemNums = num(t, "dropNumber" + n);
				give(s, r, res.MineItemTempleteId, res.MineItemNums);
				taskEvent(r, TASK_MINE, 1);
				Hashtable loot = _mineLoot(num(t, "dropGroup" + n));
				if (loot != null)
				{
					res.LootInfo.Add(new StructLootInfo { ItemId = num(loot, "itemId"), ItemCount = num(loot, "itemNum"), ItemQuality = num(loot, "itemQuality") });
					give(s, r, num(loot, "itemId"), num(loot, "itemNum"));
				}
				r.mineExp += num(t, "getExp" + n);
				while (record("CMineLevel", r.mineLevel + 1) != null && r.mineExp >= num(record("CMineLevel", r.mineLevel), "exp"))
					r.mineExp -= num(record("CMineLevel", r.mineLevel++), "exp");
				m.MineTime = m.MineTimeType = m.MineHarvest = 0;
				r.minersUse--;
			}
			s.send(SocketCommands.MINE_HARVESTMINE_DATA, res);
		}

		/// <summary>BowbType is a CMiningBomb id: one bomb from the bag blasts dropNumber draws of its loot group.</summary>
		private void _bombMine(Session s, MsgBombMineData d)
		{
			Role r = s.role;
			Hashtable b = record("CMiningBomb", d.BowbType);
			MsgBombMineResult res = new MsgBombMineResult { Result = "FALSE" };
			if (b == null) res.ResultMsg = "没有该炸弹";
			else if (!take(s, r, num(b, "itemTempletId"), 1)) res.ResultMsg = "炸弹数量不够！";
			else
			{
				res.Result = "TRUE";
				for (int i = 0; i < num(b, "dropNumber"); i++)
				{
					Hashtable loot = _mineLoot(num(b, "dropGroup"));
					if (loot == null) continue;
					StructGetMine got = res.Mines.Find(x => x.MineItemTempleteId == num(loot, "itemId"));
					if (got == null) res.Mines.Add(got = new StructGetMine { MineItemTempleteId = num(loot, "itemId") });
					got.MineItemNums += num(loot, "itemNum");
				}
				foreach (StructGetMine got in res.Mines) give(s, r, got.MineItemTempleteId, got.MineItemNums);
			}
			s.send(SocketCommands.MINIE_BOMBMINE_DATA, res);
		}
	}
}
