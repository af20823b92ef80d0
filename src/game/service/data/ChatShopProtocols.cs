// 游戏协议消息（客户端与替身服务器共用）：聊天与商城
using System.Collections.Generic;
using ProtoBuf;

namespace game.service.data
{
	/// <summary>
	/// ProtoMember numbers are protobuf field tags, and both ends must agree on them.
	/// </summary>
	[ProtoContract]
	public class MsgGetShopData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int ShopId { get; set; }
	}

	[ProtoContract]
	public class MsgGetShopResult
	{
		/// <summary>
		/// CanUseFreeRefesh and CanUseRefesh are ints, not bools, at tags 1 and 5.
		/// </summary>
		[ProtoMember(1)] public int CanUseFreeRefesh { get; set; }
		[ProtoMember(2)] public int ShopId { get; set; }
		[ProtoMember(3)] public int RefreshCounts { get; set; }
		/// <summary>
		/// Items are wrapped once more, so the list is reached as ShopItems.ShopItems. The wrapper
		/// is null if the reply omits it.
		/// </summary>
		[ProtoMember(4)] public StructShopItems ShopItems { get; set; }
		[ProtoMember(5)] public int CanUseRefesh { get; set; }
		[ProtoMember(6)] public string Result { get; set; }
	}

	[ProtoContract]
	public class MsgSendTalMsgData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int TalkType { get; set; }
		/// <summary>
		/// TalkType is tag 2 and TalkMsg tag 3 here, while MsgWorldTalkMsgResult puts TalkMsg at 1
		/// and TalkType at 2.
		/// </summary>
		[ProtoMember(3)] public string TalkMsg { get; set; }
	}

	[ProtoContract]
	public class MsgSendTalMsgResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgShopBuyData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int ShopId { get; set; }
		[ProtoMember(3)] public int ShopItemId { get; set; }
	}

	[ProtoContract]
	public class MsgShopBuyResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		/// <summary>
		/// ShopId comes back in both buy and refresh replies, so each reply names its shop.
		/// </summary>
		[ProtoMember(2)] public int ShopId { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgShopRefreshData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int ShopId { get; set; }
	}

	[ProtoContract]
	public class MsgShopRefreshResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int ShopId { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgWorldTalkMsgResult
	{
		[ProtoMember(1)] public string TalkMsg { get; set; }
		[ProtoMember(2)] public int TalkType { get; set; }
		[ProtoMember(3)] public int CharacterId { get; set; }
		/// <summary>
		/// Sender details travel with each message: id, nickname, profession and sex.
		/// </summary>
		[ProtoMember(4)] public string NickName { get; set; }
		[ProtoMember(5)] public int Profession { get; set; }
		[ProtoMember(6)] public int Sex { get; set; }
	}

	[ProtoContract]
	public class StructShopItemInfo
	{
		/// <summary>
		/// Flat price and stock fields, plus a full SturctItemInfo at tag 10 for item details.
		/// </summary>
		[ProtoMember(1)] public int ItemTempletId { get; set; }
		[ProtoMember(2)] public int ItemQuailty { get; set; }
		[ProtoMember(3)] public int Level { get; set; }
		[ProtoMember(4)] public int MoneyType { get; set; }
		[ProtoMember(5)] public int Price { get; set; }
		[ProtoMember(6)] public int RemainCounts { get; set; }
		[ProtoMember(7)] public int Rebate { get; set; }
		[ProtoMember(8)] public int ItemType { get; set; }
		[ProtoMember(9)] public int Id { get; set; }
		[ProtoMember(10)] public SturctItemInfo ItemInfo { get; set; }
		[ProtoMember(11)] public int Counts { get; set; }
	}

	[ProtoContract]
	public class StructShopItems
	{
		/// <summary>
		/// Wrapper that holds only the item list, empty rather than null.
		/// </summary>
		[ProtoMember(1)] public List<StructShopItemInfo> ShopItems { get; set; } = new List<StructShopItemInfo>();
	}
}
