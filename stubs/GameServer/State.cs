// The stand-in game server's in-memory state: accounts and their roles. Each module's file adds the
// fields it keeps to the partial Role class.
using System;
using System.Collections;
using System.Collections.Generic;
using game.service.data;

namespace GameServer
{
	public class Account
	{
		public int userId;
		public string name;
		public string password;
		public Role role;
	}

	public partial class Role
	{
		public int id;
		public string nickName;
		public int profession, sex, figure;
		public int level, exp, yuanBao, coin, vipLevel, vipExp, petSoul, athleticPoint, cyLevel;
		public int gameLevel, gameMaxLevel, fightBossTimes, fastFightTimes, buyCoinTimes, wingSkin, helpId;
		public int petFreeExtractTime, petExtractTimes;
	}

	public partial class Server
	{
		public readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		public readonly Dictionary<int, Role> roles = new Dictionary<int, Role>();
		private int m_nLastUserId = 10000, m_nLastRoleId = 20000;

		/// <summary>The records of config table NAME (record id → fields).</summary>
		public Hashtable table(string name) { return (Hashtable)tables[name] ?? new Hashtable(); }

		public Hashtable record(string tableName, int id) { return (Hashtable)table(tableName)[id.ToString()]; }

		public static int num(Hashtable rec, string field) { return rec == null || rec[field] == null ? 0 : (int)Convert.ToDouble(rec[field]); }

		/// <summary>seed.json's value of a field of a new role</summary>
		public int seed(string field) { return num(m_seed, field); }

		public ArrayList seedList(string field) { return (ArrayList)m_seed[field] ?? new ArrayList(); }

		/// <summary>A new role, started from the seed file.</summary>
		public Role newRole(string nickName, int profession, int sex, int figure)
		{
			Role r = new Role { id = ++m_nLastRoleId, nickName = nickName, profession = profession, sex = sex, figure = figure };
			r.level = seed("level");
			r.yuanBao = seed("yuanBao");
			r.coin = seed("coin");
			r.vipLevel = seed("vipLevel");
			r.vipExp = seed("vipExp");
			r.petSoul = seed("petSoul");
			r.gameLevel = r.gameMaxLevel = seed("gameLevel");
			r.fightBossTimes = seed("fightBossTimes");
			r.fastFightTimes = num(record("Cvip", r.vipLevel), "fastFight");
			r.cyLevel = 1;
			roles[r.id] = r;
			foreach (System.Reflection.MethodInfo mi in GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
				if (mi.Name.StartsWith("_seedRole")) mi.Invoke(this, new object[] { r });
			return r;
		}

		public int maxExp(Role r) { return Math.Max(1, num(record("CRoleUpgradeExp", r.level), "exp")); }

		/// <summary>the team's power: the role and its deployed ghosts (Role.cs)</summary>
		public int fightPower(Role r) { return teamPower(r); }

		public StructCharacterBase characterBase(Role r)
		{
			return new StructCharacterBase
			{
				CharacterId = r.id, NickName = r.nickName, Profession = r.profession, Sex = r.sex, Level = r.level,
				Exp = r.exp, MaxExp = maxExp(r), YuanBao = r.yuanBao, Coin = r.coin, VipLevel = r.vipLevel,
				VipExp = r.vipExp, VipMaxExp = num(record("Cvip", r.vipLevel + 1), "vipExp"), PetSoul = r.petSoul,
				AthleticPoint = r.athleticPoint, CyLevel = r.cyLevel, FightPower = fightPower(r), WingSkin = r.wingSkin,
				HelpId = r.helpId, GameLevel = r.gameLevel, GameMaxLevel = r.gameMaxLevel, FightBossTimes = r.fightBossTimes,
				FastFightTimes = r.fastFightTimes, BuyCoinTimes = r.buyCoinTimes, PetFreeRxtractTime = r.petFreeExtractTime,
				PetExtractTimes = r.petExtractTimes, ServerTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds()
			};
		}
	}
}
