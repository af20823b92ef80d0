// 游戏协议消息（客户端与替身服务器共用）：世界BOSS与伏妖塔
using System.Collections.Generic;
using ProtoBuf;

namespace game.service.data
{
	/// <summary>
	/// MsgEnterInWordBossData and MsgEnterOutWordBossData both hold one int at tag 1, so their
	/// bytes are identical for the same CharacterId; the receiver must know the type apart from the
	/// bytes, as GameProtocols.Deserialize takes it as an argument.
	/// </summary>
	[ProtoContract]
	public class MsgEnterInWordBossData
	{
		/// <summary>
		/// A CharacterId of 0 is protobuf-net's implicit default and is not written, so such a
		/// request encodes to zero bytes and still decodes as 0.
		/// </summary>
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgEnterOutWordBossData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgEnterOutWordBossResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgGetFightTowerData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetFightTowerRankingData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetFightTowerRankingResult
	{
		/// <summary>
		/// This reply has no Result or ResultMsg, only the entries; an empty list is written as no
		/// bytes at all.
		/// </summary>
		[ProtoMember(1)] public List<StrucRoleFighTowerInfo> Enemys { get; set; } = new List<StrucRoleFighTowerInfo>();
	}

	[ProtoContract]
	public class MsgGetFightTowerReWardData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetFightTowerReWardResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		/// <summary>
		/// TowerGetRewardFlg is tag 2 here but tag 7 in MsgGetFightTowerResult and
		/// MsgResetFightTowerResult, so this reply cannot be read as either of those.
		/// </summary>
		[ProtoMember(2)] public int TowerGetRewardFlg { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	/// <summary>
	/// MsgGetFightTowerResult and MsgResetFightTowerResult declare the same eight fields with the
	/// same tags and types, so bytes written for one decode correctly as the other.
	/// </summary>
	[ProtoContract]
	public class MsgGetFightTowerResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int TowerLayer { get; set; }
		[ProtoMember(3)] public int TowerMaxLayer { get; set; }
		[ProtoMember(4)] public int TowerCoin { get; set; }
		[ProtoMember(5)] public int TowerResetFreeTimes { get; set; }
		[ProtoMember(6)] public int TowerResetTimes { get; set; }
		[ProtoMember(7)] public int TowerGetRewardFlg { get; set; }
		[ProtoMember(8)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgGetTeamFightData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	/// <summary>
	/// MsgGetTeamFightResult and MsgResetTeamFightResult hold the same fields under different tags
	/// (ResultMsg 3 here and 5 there, TeamResetFreeResidue 4 here and 3 there), so their bytes are
	/// not interchangeable.
	/// </summary>
	[ProtoContract]
	public class MsgGetTeamFightResult
	{
		[ProtoMember(1)] public int TeamFightResidue { get; set; }
		[ProtoMember(2)] public string Result { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
		[ProtoMember(4)] public int TeamResetFreeResidue { get; set; }
		[ProtoMember(5)] public int TeamResetResidue { get; set; }
	}

	[ProtoContract]
	public class MsgGetWorldBossInfoData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	/// <summary>
	/// IsAlive is tag 4 here but tag 1 in MsgSyncWorldBossStatusResult, and BossHp and BossMaxHp
	/// are 5 and 6 here against 4 and 5 there, so the two boss-state replies cannot be decoded as
	/// each other.
	/// </summary>
	[ProtoContract]
	public class MsgGetWorldBossInfoResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int CheerCounts { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
		[ProtoMember(4)] public int IsAlive { get; set; }
		[ProtoMember(5)] public int BossHp { get; set; }
		[ProtoMember(6)] public int BossMaxHp { get; set; }
	}

	[ProtoContract]
	public class MsgGetWorldBossTopTenData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetWorldBossTopTenResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultMsg { get; set; }
		/// <summary>
		/// The type sets no bound on how many entries the list holds.
		/// </summary>
		[ProtoMember(3)] public List<StructRankingInfo> RankingInfo { get; set; } = new List<StructRankingInfo>();
		[ProtoMember(4)] public int RoleRanking { get; set; }
		[ProtoMember(5)] public int RoleHurt { get; set; }
	}

	[ProtoContract]
	public class MsgMopUpFightTowerData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgMopUpFightTowerResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgRefreshTeamMemberData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgRefreshTeamMemberResult
	{
		/// <summary>
		/// Teams holds StructRoleSimpleInfo entries, the type StrucRoleFighTowerInfo.Enemy holds
		/// singly.
		/// </summary>
		[ProtoMember(1)] public List<StructRoleSimpleInfo> Teams { get; set; } = new List<StructRoleSimpleInfo>();
		[ProtoMember(2)] public string Result { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgResetFightTowerData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgResetFightTowerResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int TowerLayer { get; set; }
		[ProtoMember(3)] public int TowerMaxLayer { get; set; }
		[ProtoMember(4)] public int TowerCoin { get; set; }
		[ProtoMember(5)] public int TowerResetFreeTimes { get; set; }
		[ProtoMember(6)] public int TowerResetTimes { get; set; }
		[ProtoMember(7)] public int TowerGetRewardFlg { get; set; }
		[ProtoMember(8)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgResetTeamFightData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgResetTeamFightResult
	{
		[ProtoMember(1)] public int TeamFightResidue { get; set; }
		[ProtoMember(2)] public string Result { get; set; }
		[ProtoMember(3)] public int TeamResetFreeResidue { get; set; }
		[ProtoMember(4)] public int TeamResetResidue { get; set; }
		[ProtoMember(5)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgSyncTowerCoinResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		/// <summary>
		/// TowerCoin is tag 2 here but tag 4 in the full tower-state replies.
		/// </summary>
		[ProtoMember(2)] public int TowerCoin { get; set; }
	}

	[ProtoContract]
	public class MsgSyncWorldBossStatusResult
	{
		[ProtoMember(1)] public int IsAlive { get; set; }
		[ProtoMember(2)] public string Result { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
		[ProtoMember(4)] public int BossHp { get; set; }
		[ProtoMember(5)] public int BossMaxHp { get; set; }
	}

	[ProtoContract]
	public class MsgWorldBossCheerData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgWorldBossCheerResult
	{
		/// <summary>
		/// CheerCounts is tag 1 here but tag 2 in MsgGetWorldBossInfoResult.
		/// </summary>
		[ProtoMember(1)] public int CheerCounts { get; set; }
		[ProtoMember(2)] public string Result { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgWorldBossReviveData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgWorldBossReviveResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class StrucRoleFighTowerInfo
	{
		/// <summary>
		/// Enemy is a nested message with no initializer, so it decodes as null when the sender
		/// left it null.
		/// </summary>
		[ProtoMember(1)] public StructRoleSimpleInfo Enemy { get; set; }
		[ProtoMember(2)] public int FightTowerMax { get; set; }
		[ProtoMember(3)] public int FightTowerRanking { get; set; }
	}

	[ProtoContract]
	public class StructRankingInfo
	{
		/// <summary>
		/// StructRankingInfo also fills MsgGetActivityInfoResult.ThreeInfo, so a change to its tags
		/// affects both the activity and the boss ranking replies.
		/// </summary>
		[ProtoMember(1)] public string CharacterName { get; set; }
		[ProtoMember(2)] public int Profession { get; set; }
		[ProtoMember(3)] public int Sex { get; set; }
		[ProtoMember(4)] public int RoleLevel { get; set; }
		[ProtoMember(5)] public int Ranking { get; set; }
		[ProtoMember(6)] public int RankingValue { get; set; }
		[ProtoMember(7)] public string NickName { get; set; }
	}
}
