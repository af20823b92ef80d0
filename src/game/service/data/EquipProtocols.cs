// 游戏协议消息（客户端与替身服务器共用）：装备
using System.Collections.Generic;
using ProtoBuf;

namespace game.service.data
{
	/// <summary>
	/// ProtoMember numbers are protobuf field tags. Keep them stable, since the other side decodes
	/// by tag.
	/// </summary>
	[ProtoContract]
	public class MsgBaptizeItemChangeData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// The request names only the item, and the reply returns the item's updated
		/// SturctItemInfo.
		/// </summary>
		[ProtoMember(2)] public int ItemId { get; set; }
	}

	[ProtoContract]
	public class MsgBaptizeItemChangeResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public SturctItemInfo EquipmentInfo { get; set; }
	}

	[ProtoContract]
	public class MsgBaptizeItemData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int ItemId { get; set; }
		/// <summary>
		/// LockAtt is one int and AttributeTypeId a list of ints, empty rather than null when none
		/// are sent.
		/// </summary>
		[ProtoMember(3)] public int LockAtt { get; set; }
		[ProtoMember(4)] public List<int> AttributeTypeId { get; set; } = new List<int>();
	}

	[ProtoContract]
	public class MsgBaptizeItemResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultMsg { get; set; }
		[ProtoMember(3)] public SturctItemInfo EquipmentInfo { get; set; }
	}

	[ProtoContract]
	public class MsgEnergyLotteryData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// LotteryType is a plain int, and the reply lists loot as StructLootInfo entries.
		/// </summary>
		[ProtoMember(2)] public int LotteryType { get; set; }
	}

	[ProtoContract]
	public class MsgEnergyLotteryResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public List<StructLootInfo> LootInfo { get; set; } = new List<StructLootInfo>();
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgEqiupWishData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int ItemId { get; set; }
		/// <summary>
		/// WishPosition is sent with the item id, and the reply carries the whole updated item.
		/// </summary>
		[ProtoMember(3)] public int WishPosition { get; set; }
	}

	[ProtoContract]
	public class MsgEqiupWishResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public SturctItemInfo EquipmentInfo { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgEquipmentData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgEquipmentResult
	{
		/// <summary>
		/// Equipment list, empty rather than null when the reply has none.
		/// </summary>
		[ProtoMember(1)] public List<SturctItemInfo> EquipmentInfo { get; set; } = new List<SturctItemInfo>();
	}

	[ProtoContract]
	public class MsgGodEatData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// One GodItemId plus a list of other item ids in the same request.
		/// </summary>
		[ProtoMember(2)] public int GodItemId { get; set; }
		[ProtoMember(3)] public List<int> ItemIdList { get; set; } = new List<int>();
	}

	[ProtoContract]
	public class MsgGodEatResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		/// <summary>
		/// StrengthenItems also appears in MsgCompoundItemResult, at tag 4 there.
		/// </summary>
		[ProtoMember(2)] public int StrengthenItems { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
		[ProtoMember(4)] public SturctItemInfo EquipmentInfo { get; set; }
	}

	[ProtoContract]
	public class MsgGodInheritData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// From and to ids. The god variant returns both items, and the strengthen variant returns
		/// only InheritToItem.
		/// </summary>
		[ProtoMember(2)] public int InheritFromId { get; set; }
		[ProtoMember(3)] public int InheritToId { get; set; }
	}

	[ProtoContract]
	public class MsgGodInheritResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultMsg { get; set; }
		[ProtoMember(3)] public SturctItemInfo InheritFromItem { get; set; }
		[ProtoMember(4)] public SturctItemInfo InheritToItem { get; set; }
	}

	[ProtoContract]
	public class MsgSetEquipSkillData
	{
		/// <summary>
		/// SkillId is a list at tag 1, ahead of CharacterId at tag 2.
		/// </summary>
		[ProtoMember(1)] public List<int> SkillId { get; set; } = new List<int>();
		[ProtoMember(2)] public int CharacterId { get; set; }
		[ProtoMember(3)] public int SkillType { get; set; }
	}

	[ProtoContract]
	public class MsgSetEquipSkillResult
	{
		[ProtoMember(1)] public string Result { get; set; }
	}

	[ProtoContract]
	public class MsgStrengthenInheritData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int InheritFromId { get; set; }
		[ProtoMember(3)] public int InheritToId { get; set; }
	}

	[ProtoContract]
	public class MsgStrengthenInheritResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultMsg { get; set; }
		[ProtoMember(3)] public SturctItemInfo InheritToItem { get; set; }
	}

	[ProtoContract]
	public class MsgStrengthenItemData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int ItemId { get; set; }
	}

	[ProtoContract]
	public class MsgStrengthenItemResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		/// <summary>
		/// StrengResult is an int separate from the Result string, so a reply can report both.
		/// </summary>
		[ProtoMember(2)] public int StrengResult { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
		[ProtoMember(4)] public SturctItemInfo EquipmentInfo { get; set; }
	}

	[ProtoContract]
	public class MsgUnLoadEquipData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// EquipPosition, EquipType and PetId match MsgUseItemData by name but sit at tags 2 to 4
		/// here instead of 4 to 6.
		/// </summary>
		[ProtoMember(2)] public int EquipPosition { get; set; }
		[ProtoMember(3)] public int EquipType { get; set; }
		[ProtoMember(4)] public int PetId { get; set; }
	}

	[ProtoContract]
	public class MsgUnLoadEquipResult
	{
		[ProtoMember(1)] public string Result { get; set; }
	}

	[ProtoContract]
	public class StructAttribute
	{
		/// <summary>
		/// Attribute with a value range, a template range and an int HaveTwoValue.
		/// </summary>
		[ProtoMember(1)] public int Type { get; set; }
		[ProtoMember(2)] public int MinValue { get; set; }
		[ProtoMember(3)] public int MaxValue { get; set; }
		[ProtoMember(4)] public int MinTempletValue { get; set; }
		[ProtoMember(5)] public int MaxTempletValue { get; set; }
		[ProtoMember(6)] public int HaveTwoValue { get; set; }
	}

	[ProtoContract]
	public class StructEquipAttribute
	{
		/// <summary>
		/// Addition and base attribute lists sit at tags 1 and 3, around GodProperty at tag 2.
		/// GodProperty is null if omitted.
		/// </summary>
		[ProtoMember(1)] public List<StructAttribute> AdditionAttribute { get; set; } = new List<StructAttribute>();
		[ProtoMember(2)] public StructGodProperty GodProperty { get; set; }
		[ProtoMember(3)] public List<StructAttribute> BaseAttribute { get; set; } = new List<StructAttribute>();
	}

	[ProtoContract]
	public class StructGodProperty
	{
		/// <summary>
		/// Type, value, level and exp fields, with LevelUpExp at tag 5.
		/// </summary>
		[ProtoMember(1)] public int Type { get; set; }
		[ProtoMember(2)] public int Value { get; set; }
		[ProtoMember(3)] public int Level { get; set; }
		[ProtoMember(4)] public int Exp { get; set; }
		[ProtoMember(5)] public int LevelUpExp { get; set; }
	}

	[ProtoContract]
	public class SturctItemInfo
	{
		/// <summary>
		/// Item shape shared by the bag, arena, shop and equipment protocols, so changing a tag
		/// here changes all of them.
		/// </summary>
		[ProtoMember(1)] public int ItemId { get; set; }
		[ProtoMember(2)] public int ItemStack { get; set; }
		[ProtoMember(3)] public int ItemQulity { get; set; }
		[ProtoMember(4)] public int ItemGodFlg { get; set; }
		[ProtoMember(5)] public int ItemStreng { get; set; }
		[ProtoMember(6)] public int ItemTempletId { get; set; }
		/// <summary>
		/// Attribute is a nested message and may be null for items sent without it.
		/// </summary>
		[ProtoMember(7)] public StructEquipAttribute Attribute { get; set; }
		[ProtoMember(8)] public int ItemFightPower { get; set; }
		[ProtoMember(9)] public int Position { get; set; }
		/// <summary>
		/// ItemWishValues is a list of ints, empty rather than null when absent.
		/// </summary>
		[ProtoMember(10)] public List<int> ItemWishValues { get; set; } = new List<int>();
		[ProtoMember(11)] public int ItemStrengFailedTime { get; set; }
	}
}
