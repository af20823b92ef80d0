// 游戏协议消息（客户端与替身服务器共用）：战斗
using System.Collections.Generic;
using ProtoBuf;

namespace game.service.data
{
	/// <summary>
	/// ProtoMember numbers are protobuf field tags. Keep them stable, since the other side decodes
	/// by tag.
	/// </summary>
	[ProtoContract]
	public class MsgAddFightBossTimesData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgAddFightBossTimesResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgEventsBuffResult
	{
		[ProtoMember(1)] public structBuff EventBuff { get; set; }
	}

	[ProtoContract]
	public class MsgEventsData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	/// <summary>
	/// This type has no members. protobuf-net skips unknown fields, so any payload decodes to this
	/// empty object and only its arrival matters.
	/// </summary>
	[ProtoContract]
	public class MsgEventsInfoResult
	{
	}

	[ProtoContract]
	public class MsgEventsResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		/// <summary>
		/// EventType is sent with three nested parts. Any part a reply omits stays null, so readers
		/// must check before use.
		/// </summary>
		[ProtoMember(2)] public int EventType { get; set; }
		[ProtoMember(3)] public structChests EventChests { get; set; }
		[ProtoMember(4)] public structBuff EventBuff { get; set; }
		[ProtoMember(5)] public structFight EventFight { get; set; }
	}

	[ProtoContract]
	public class MsgFastFightData
	{
		/// <summary>
		/// FightType comes before CharacterId here (tags 1 and 2), the reverse of MsgFightData.
		/// </summary>
		[ProtoMember(1)] public int FightType { get; set; }
		[ProtoMember(2)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgFastFightResult
	{
		/// <summary>
		/// Fast fight summary: counts, exp, money, start and end level, and per-quality equipment
		/// entries, with FastFightTimes at tag 12.
		/// </summary>
		[ProtoMember(1)] public int Type { get; set; }
		[ProtoMember(2)] public int Time { get; set; }
		[ProtoMember(3)] public int FightCount { get; set; }
		[ProtoMember(4)] public int FightWinCount { get; set; }
		[ProtoMember(5)] public int FightExp { get; set; }
		[ProtoMember(6)] public int FightStartLevel { get; set; }
		[ProtoMember(7)] public int FightEndLevel { get; set; }
		[ProtoMember(8)] public int FightMoney { get; set; }
		[ProtoMember(9)] public List<StructFightGetEquipInfo> GetEquipInfo { get; set; } = new List<StructFightGetEquipInfo>();
		[ProtoMember(10)] public string Result { get; set; }
		[ProtoMember(11)] public string ResultInfo { get; set; }
		[ProtoMember(12)] public int FastFightTimes { get; set; }
	}

	[ProtoContract]
	public class MsgFightData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int FightType { get; set; }
		[ProtoMember(3)] public int BossGuanQia { get; set; }
		[ProtoMember(4)] public int RivalId { get; set; }
		/// <summary>
		/// TeamMember is a list of ints, empty rather than null when none are sent.
		/// </summary>
		[ProtoMember(5)] public List<int> TeamMember { get; set; } = new List<int>();
		[ProtoMember(6)] public int TeamFightGuanQia { get; set; }
		[ProtoMember(7)] public int TeamFightDifficulty { get; set; }
	}

	[ProtoContract]
	public class MsgFightResult
	{
		/// <summary>
		/// TEAMA_WIN and FightSuccess are both 1, so comparisons treat them alike and ToString may
		/// print either name. The wire carries only the number.
		/// </summary>
		public enum FightResult { TEAMB_WIN = 0, TEAMA_WIN = 1, FightSuccess = 1, FORCE_OVER = 2 }
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultInfo { get; set; }
		[ProtoMember(3)] public int GuanQia { get; set; }
		[ProtoMember(4)] public int FightBossTimes { get; set; }
		[ProtoMember(5)] public FightResult FResult { get; set; }
		/// <summary>
		/// Playback data nests. Each StructRoundInfo holds StructFightInfo entries, and each of
		/// those is a UserInfo plus an EffectGroup list of StructBattlefieldUserInfo.
		/// </summary>
		[ProtoMember(6)] public List<StructRoundInfo> FightRoundGroup { get; set; } = new List<StructRoundInfo>();
		[ProtoMember(7)] public int FightType { get; set; }
		[ProtoMember(8)] public int Coin { get; set; }
		[ProtoMember(9)] public int Exp { get; set; }
		[ProtoMember(10)] public int SkillPoints { get; set; }
		[ProtoMember(11)] public int AthleticPoint { get; set; }
		[ProtoMember(12)] public List<StructLootInfo> LootInfo { get; set; } = new List<StructLootInfo>();
		/// <summary>
		/// Starting HP, MP, position, side and level per unit, as StructFightRoleInitInfo.
		/// </summary>
		[ProtoMember(13)] public List<StructFightRoleInitInfo> FightRoleInfo { get; set; } = new List<StructFightRoleInitInfo>();
	}

	[ProtoContract]
	public class MsgGetAutoFightIngoData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetAutoFightIngoResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		/// <summary>
		/// Four sell settings as ints at tags 2 to 5. MsgSetAutoFightInfoData uses the same tags,
		/// with CharacterId instead of Result at tag 1.
		/// </summary>
		[ProtoMember(2)] public int SellWhiteEquip { get; set; }
		[ProtoMember(3)] public int SellGreenEquip { get; set; }
		[ProtoMember(4)] public int SellBluEquip { get; set; }
		[ProtoMember(5)] public int SellPurpleEquip { get; set; }
	}

	[ProtoContract]
	public class MsgGetWorldEventStatsData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetWorldEventStatsResult
	{
		/// <summary>
		/// WorldEvents lists id and state pairs as StructWorldEventsStats.
		/// </summary>
		[ProtoMember(1)] public List<StructWorldEventsStats> WorldEvents { get; set; } = new List<StructWorldEventsStats>();
		[ProtoMember(2)] public string Result { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgGuanQiaData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGuanQiaResult
	{
		/// <summary>
		/// Two stage ids, each an int that decodes as 0 when absent.
		/// </summary>
		[ProtoMember(1)] public int GuanQiaMaxId { get; set; }
		[ProtoMember(2)] public int GuanQiaId { get; set; }
	}

	[ProtoContract]
	public class MsgSetAutoFightInfoData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int SellWhiteEquip { get; set; }
		[ProtoMember(3)] public int SellGreenEquip { get; set; }
		[ProtoMember(4)] public int SellBluEquip { get; set; }
		[ProtoMember(5)] public int SellPurpleEquip { get; set; }
	}

	[ProtoContract]
	public class MsgSetAutoFightInfoResult
	{
		[ProtoMember(1)] public string Result { get; set; }
	}

	[ProtoContract]
	public class MsgSetFightSceneData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int SeceneId { get; set; }
		[ProtoMember(3)] public int GuanQiaId { get; set; }
	}

	[ProtoContract]
	public class MsgSyncFightInfoResult
	{
		[ProtoMember(1)] public int FightCounts { get; set; }
		[ProtoMember(2)] public int FightAverage { get; set; }
		[ProtoMember(3)] public int FightWinOdds { get; set; }
		[ProtoMember(4)] public int FightDropOdds { get; set; }
		/// <summary>
		/// Six aggregate fight statistics, all ints.
		/// </summary>
		[ProtoMember(5)] public int FightDropExp { get; set; }
		[ProtoMember(6)] public int FightDropCoin { get; set; }
	}

	[ProtoContract]
	public class StructBattlefieldUserInfo
	{
		/// <summary>
		/// MY and MINE are both 1, so either name reads the same value from the wire.
		/// </summary>
		public enum HordeType { NONE = 0, MY = 1, MINE = 1, ENEMY = 2 }
		[ProtoMember(1)] public string RoleName { get; set; }
		[ProtoMember(2)] public int HpChange { get; set; }
		/// <summary>
		/// IsBeCri and IsSkipFight are carried as ints rather than bools.
		/// </summary>
		[ProtoMember(3)] public int IsBeCri { get; set; }
		[ProtoMember(4)] public int Hit { get; set; }
		[ProtoMember(5)] public int ImmuneHurt { get; set; }
		[ProtoMember(6)] public int RemainHp { get; set; }
		/// <summary>
		/// Horde is the enum here but a plain int in StructFightRoleInitInfo. Both go over the wire
		/// as the same varint value.
		/// </summary>
		[ProtoMember(7)] public HordeType Horde { get; set; }
		[ProtoMember(8)] public int Position { get; set; }
		[ProtoMember(9)] public int RemainMp { get; set; }
		[ProtoMember(10)] public int Armor { get; set; }
		[ProtoMember(11)] public List<int> BuffList { get; set; } = new List<int>();
		/// <summary>
		/// Triggered buffs as pairs of id and effect value, while BuffList holds bare ids.
		/// </summary>
		[ProtoMember(12)] public List<StructTiggerBuff> TiggerBuff { get; set; } = new List<StructTiggerBuff>();
		[ProtoMember(13)] public int SkillId { get; set; }
		[ProtoMember(14)] public int IsSkipFight { get; set; }
		[ProtoMember(15)] public int MpChange { get; set; }
	}

	[ProtoContract]
	public class StructFightGetEquipInfo
	{
		[ProtoMember(1)] public int Money { get; set; }
		[ProtoMember(2)] public int Quality { get; set; }
		[ProtoMember(3)] public int Count { get; set; }
		[ProtoMember(4)] public int SellCount { get; set; }
	}

	[ProtoContract]
	public class StructFightInfo
	{
		[ProtoMember(1)] public StructBattlefieldUserInfo UserInfo { get; set; }
		/// <summary>
		/// EffectGroup is empty, not null, when no entries are sent.
		/// </summary>
		[ProtoMember(2)] public List<StructBattlefieldUserInfo> EffectGroup { get; set; } = new List<StructBattlefieldUserInfo>();
	}

	[ProtoContract]
	public class StructFightRoleInitInfo
	{
		/// <summary>
		/// NONE is 0, the value an absent Type field decodes to.
		/// </summary>
		public enum RoleType { NONE = 0, PLAYER = 1, PVE = 2, PET = 3 }
		[ProtoMember(1)] public int Hp { get; set; }
		[ProtoMember(2)] public int MaxHp { get; set; }
		[ProtoMember(3)] public int Mp { get; set; }
		[ProtoMember(4)] public int MaxMp { get; set; }
		[ProtoMember(5)] public int RoleId { get; set; }
		[ProtoMember(6)] public string RoleName { get; set; }
		[ProtoMember(7)] public RoleType Type { get; set; }
		[ProtoMember(8)] public int Position { get; set; }
		[ProtoMember(9)] public int Horde { get; set; }
		[ProtoMember(10)] public int Level { get; set; }
	}

	[ProtoContract]
	public class StructLootInfo
	{
		[ProtoMember(1)] public int ItemId { get; set; }
		[ProtoMember(2)] public int ItemQuality { get; set; }
		[ProtoMember(3)] public int ItemCount { get; set; }
		/// <summary>
		/// StructLootInfo is shared by fight loot, chest contents and energy lottery replies.
		/// </summary>
		[ProtoMember(4)] public int Coin { get; set; }
	}

	[ProtoContract]
	public class StructRoundInfo
	{
		/// <summary>
		/// One round, an ordered list of StructFightInfo steps.
		/// </summary>
		[ProtoMember(1)] public List<StructFightInfo> FightSetupGroup { get; set; } = new List<StructFightInfo>();
	}

	[ProtoContract]
	public class StructTiggerBuff
	{
		[ProtoMember(1)] public int BUFFId { get; set; }
		[ProtoMember(2)] public int EffectValue { get; set; }
	}

	[ProtoContract]
	public class StructWorldEventsStats
	{
		[ProtoMember(1)] public int EventsId { get; set; }
		[ProtoMember(2)] public int EventsStats { get; set; }
	}

	[ProtoContract]
	public class structBuff
	{
		/// <summary>
		/// Buff id with a round count, reused by MsgEventsBuffResult and MsgEventsResult.
		/// </summary>
		[ProtoMember(1)] public int BuffId { get; set; }
		[ProtoMember(2)] public int BuffRound { get; set; }
	}

	[ProtoContract]
	public class structChests
	{
		/// <summary>
		/// Chest contents: a loot item list plus Coin and Gold amounts.
		/// </summary>
		[ProtoMember(1)] public List<StructLootInfo> LootInfo { get; set; } = new List<StructLootInfo>();
		[ProtoMember(2)] public int Coin { get; set; }
		[ProtoMember(3)] public int Gold { get; set; }
	}
}
