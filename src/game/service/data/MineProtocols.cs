// 游戏协议消息（客户端与替身服务器共用）：采矿
using System.Collections.Generic;
using ProtoBuf;

namespace game.service.data
{
	/// <summary>
	/// BowbType is an int code. The reply lists what was found as StructGetMine pairs of template
	/// id and count.
	/// </summary>
	[ProtoContract]
	public class MsgBombMineData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int BowbType { get; set; }
	}

	[ProtoContract]
	public class MsgBombMineResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public List<StructGetMine> Mines { get; set; } = new List<StructGetMine>();
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgClearTimeMineData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// Takes the MineId of one StructMining entry. The reply reports ExpendGold as an int.
		/// </summary>
		[ProtoMember(2)] public int MineId { get; set; }
	}

	[ProtoContract]
	public class MsgClearTimeMineResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int ExpendGold { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgEmployMinerData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgEmployMinerResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		/// <summary>
		/// The reply's MaxMiners is tag 2 here. StructChaMiningInfo carries its own MinersMax at
		/// tag 6.
		/// </summary>
		[ProtoMember(2)] public int MaxMiners { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgGetMineInfoData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetMineInfoResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		/// <summary>
		/// MineInfo is a nested StructChaMiningInfo and reads back null if the reply omits it.
		/// </summary>
		[ProtoMember(2)] public StructChaMiningInfo MineInfo { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgHarvestMineData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int MineId { get; set; }
	}

	/// <summary>
	/// Reports loot in two ways: a StructLootInfo list, and one flat MineItemTempleteId and
	/// MineItemNums pair using the same names as StructGetMine.
	/// </summary>
	[ProtoContract]
	public class MsgHarvestMineResult
	{
		[ProtoMember(1)] public List<StructLootInfo> LootInfo { get; set; } = new List<StructLootInfo>();
		[ProtoMember(2)] public int MineItemTempleteId { get; set; }
		[ProtoMember(3)] public int MineItemNums { get; set; }
		[ProtoMember(4)] public string Result { get; set; }
		[ProtoMember(5)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgStartMineData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int MineId { get; set; }
		/// <summary>
		/// MineId and MineTimeType have the same names as the StructMining fields that describe the
		/// mine afterwards.
		/// </summary>
		[ProtoMember(3)] public int MineTimeType { get; set; }
	}

	[ProtoContract]
	public class MsgStartMineResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultMsg { get; set; }
	}

	/// <summary>
	/// Miners, MinersUse and MinersMax are separate counts. MineInfo holds StructMining entries
	/// identified by the MineId that the start, harvest and clear-time requests send.
	/// </summary>
	[ProtoContract]
	public class StructChaMiningInfo
	{
		[ProtoMember(1)] public int MinersUse { get; set; }
		[ProtoMember(2)] public int Miners { get; set; }
		[ProtoMember(3)] public int MinersClearCDTimes { get; set; }
		[ProtoMember(4)] public int MineLevel { get; set; }
		[ProtoMember(5)] public int MineExp { get; set; }
		[ProtoMember(6)] public int MinersMax { get; set; }
		[ProtoMember(7)] public List<StructMining> MineInfo { get; set; } = new List<StructMining>();
	}

	[ProtoContract]
	public class StructGetMine
	{
		[ProtoMember(1)] public int MineItemTempleteId { get; set; }
		[ProtoMember(2)] public int MineItemNums { get; set; }
	}

	[ProtoContract]
	public class StructMining
	{
		/// <summary>
		/// MineTime is a plain int, and MineHarvest is an int rather than a bool.
		/// </summary>
		[ProtoMember(1)] public int MineTime { get; set; }
		[ProtoMember(2)] public int MineTimeType { get; set; }
		[ProtoMember(3)] public int MineHarvest { get; set; }
		[ProtoMember(4)] public int MineId { get; set; }
	}
}
