// 游戏协议消息（客户端与替身服务器共用）：背包
using System.Collections.Generic;
using ProtoBuf;

namespace game.service.data
{
	/// <summary>
	/// ProtoMember numbers are protobuf field tags and must match on both sides. An int absent from
	/// the payload decodes as 0.
	/// </summary>
	[ProtoContract]
	public class MsgCompoundItemData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// Item ids to combine. An empty list is written as no field at all and decodes back to an
		/// empty list, never null.
		/// </summary>
		[ProtoMember(2)] public List<int> ItemIdList { get; set; } = new List<int>();
	}

	[ProtoContract]
	public class MsgCompoundItemResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int Energy { get; set; }
		[ProtoMember(3)] public int GetEnergy { get; set; }
		[ProtoMember(4)] public int StrengthenItems { get; set; }
		/// <summary>
		/// A single nested item, null if the reply omits it.
		/// </summary>
		[ProtoMember(5)] public SturctItemInfo EquipmentInfo { get; set; }
	}

	[ProtoContract]
	public class MsgExtendPackageData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgExtendPackageResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int PackageCount { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgPackItemInfoData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgPackItemInfoResult
	{
		[ProtoMember(1)] public int PackSize { get; set; }
		/// <summary>
		/// PackSize and the item list arrive together, so the bag's capacity and contents come from
		/// one reply.
		/// </summary>
		[ProtoMember(2)] public List<SturctItemInfo> ItemInfo { get; set; } = new List<SturctItemInfo>();
	}

	[ProtoContract]
	public class MsgSellItemData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// Each StructSellItem pairs a count with an item id, so several items can be sold in one
		/// request.
		/// </summary>
		[ProtoMember(2)] public List<StructSellItem> SellItems { get; set; } = new List<StructSellItem>();
	}

	[ProtoContract]
	public class MsgSellItemResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int Coin { get; set; }
	}

	[ProtoContract]
	public class MsgSysPackChangeResult
	{
		/// <summary>
		/// Three independent lists, and any of them may be empty in a given message.
		/// </summary>
		[ProtoMember(1)] public List<int> ItemIds { get; set; } = new List<int>();
		[ProtoMember(2)] public List<SturctItemInfo> ItemInfos { get; set; } = new List<SturctItemInfo>();
		[ProtoMember(3)] public List<SturctItemInfo> NewItemInfos { get; set; } = new List<SturctItemInfo>();
	}

	[ProtoContract]
	public class MsgUseItemData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int ItemId { get; set; }
		[ProtoMember(3)] public int ItemCount { get; set; }
		/// <summary>
		/// EquipPosition, EquipType and PetId share this message with plain item use. Any field
		/// left unset decodes as 0.
		/// </summary>
		[ProtoMember(4)] public int EquipPosition { get; set; }
		[ProtoMember(5)] public int EquipType { get; set; }
		[ProtoMember(6)] public int PetId { get; set; }
	}

	[ProtoContract]
	public class MsgUseItemResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		/// <summary>
		/// This reply names its text ResultInfo rather than ResultMsg.
		/// </summary>
		[ProtoMember(2)] public string ResultInfo { get; set; }
		[ProtoMember(3)] public int ItemType { get; set; }
	}

	[ProtoContract]
	public class StructSellItem
	{
		[ProtoMember(1)] public int ItemCount { get; set; }
		[ProtoMember(2)] public int ItemId { get; set; }
	}
}
