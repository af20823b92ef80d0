// 游戏协议消息（客户端与替身服务器共用）：登录
using System.Collections.Generic;
using ProtoBuf;

namespace game.service.data
{
	/// <summary>
	/// Carries only a NoticeMsg string.
	/// </summary>
	[ProtoContract]
	public class MsgAccountNoticeResult
	{
		[ProtoMember(1)] public string NoticeMsg { get; set; }
	}

	[ProtoContract]
	public class MsgBuyCoinData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	/// <summary>
	/// BuyCoinTimes is returned here and also appears in MsgSyncVipExpResult and
	/// StructCharacterBase. BuyGetCoin is a separate int.
	/// </summary>
	[ProtoContract]
	public class MsgBuyCoinResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int BuyGetCoin { get; set; }
		[ProtoMember(3)] public int BuyCoinTimes { get; set; }
		[ProtoMember(4)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgConvertCDKeyData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// CDKey travels as a string. If it is null, it is not written and reads back null.
		/// </summary>
		[ProtoMember(2)] public string CDKey { get; set; }
	}

	[ProtoContract]
	public class MsgConvertCDKeyResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgGetPayRecorderData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	/// <summary>
	/// Puts its text in ResultInfo at tag 2, where most other replies use ResultMsg.
	/// PayTypeIdRecordes is a list of int ids.
	/// </summary>
	[ProtoContract]
	public class MsgGetPayRecorderResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultInfo { get; set; }
		[ProtoMember(3)] public List<int> PayTypeIdRecordes { get; set; } = new List<int>();
	}

	[ProtoContract]
	public class MsgGetRoleEnergyData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetRoleEnergyResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int Energy { get; set; }
	}

	[ProtoContract]
	public class MsgLoginData
	{
		[ProtoMember(1)] public int PlatformId { get; set; }
		/// <summary>
		/// UCPlatform is a nested StrucPlatformUC that holds a single Sid string. When null, it is
		/// not written and reads back null, so receivers must accept either form.
		/// </summary>
		[ProtoMember(2)] public StrucPlatformUC UCPlatform { get; set; }
		[ProtoMember(3)] public string UserAccount { get; set; }
		[ProtoMember(4)] public string UserPassWord { get; set; }
	}

	/// <summary>
	/// LoginResult and HasRole are strings, not bools. UserId at tag 5 is the same kind of value
	/// that MsgNewPlayerData and MsgRoleLoginData send at tag 1.
	/// </summary>
	[ProtoContract]
	public class MsgLoginResult
	{
		[ProtoMember(1)] public string LoginResult { get; set; }
		[ProtoMember(2)] public string HasRole { get; set; }
		[ProtoMember(3)] public int CharacterId { get; set; }
		[ProtoMember(4)] public string ResultMsg { get; set; }
		[ProtoMember(5)] public int UserId { get; set; }
	}

	/// <summary>
	/// Creates a role under UserId. The reply returns the new CharacterId and uses a Message field
	/// instead of ResultMsg for its text.
	/// </summary>
	[ProtoContract]
	public class MsgNewPlayerData
	{
		[ProtoMember(1)] public int UserId { get; set; }
		[ProtoMember(2)] public int Profession { get; set; }
		[ProtoMember(3)] public string NickName { get; set; }
		[ProtoMember(4)] public int Sex { get; set; }
		[ProtoMember(5)] public int Figure { get; set; }
	}

	[ProtoContract]
	public class MsgNewPlayerResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int CharacterId { get; set; }
		[ProtoMember(3)] public string Message { get; set; }
	}

	/// <summary>
	/// Needs both UserId and CharacterId. The reply's CharacterInfo is a nested StructCharacterBase
	/// and reads back null if it was not sent.
	/// </summary>
	[ProtoContract]
	public class MsgRoleLoginData
	{
		[ProtoMember(1)] public int UserId { get; set; }
		[ProtoMember(2)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgRoleLoginResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public StructCharacterBase CharacterInfo { get; set; }
	}

	/// <summary>
	/// HelpId here matches the last field of StructCharacterBase, tag 26.
	/// </summary>
	[ProtoContract]
	public class MsgSetHelpIdData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int HelpId { get; set; }
	}

	/// <summary>
	/// Each of these Sync*Result pushes carries only the changed values and no Result string,
	/// except MsgSyncVipExpResult.
	/// </summary>
	[ProtoContract]
	public class MsgSyncRoleCoinResult
	{
		[ProtoMember(1)] public int Coin { get; set; }
	}

	[ProtoContract]
	public class MsgSyncRoleExpResult
	{
		[ProtoMember(1)] public int Exp { get; set; }
		[ProtoMember(2)] public int MaxExp { get; set; }
	}

	[ProtoContract]
	public class MsgSyncRoleFightPowerResult
	{
		[ProtoMember(1)] public int FightPower { get; set; }
	}

	[ProtoContract]
	public class MsgSyncRoleGoldResult
	{
		[ProtoMember(1)] public int Gold { get; set; }
	}

	[ProtoContract]
	public class MsgSyncRoleLevelResult
	{
		[ProtoMember(1)] public int Level { get; set; }
	}

	/// <summary>
	/// Unlike the other sync messages, this one has a Result string plus VIP Level, Exp and MaxExp.
	/// It also carries BuyCoinTimes and FastFightTimes.
	/// </summary>
	[ProtoContract]
	public class MsgSyncVipExpResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int BuyCoinTimes { get; set; }
		[ProtoMember(3)] public int FastFightTimes { get; set; }
		[ProtoMember(4)] public int Level { get; set; }
		[ProtoMember(5)] public int Exp { get; set; }
		[ProtoMember(6)] public int MaxExp { get; set; }
	}

	[ProtoContract]
	public class StrucPlatformUC
	{
		[ProtoMember(1)] public string Sid { get; set; }
	}

	/// <summary>
	/// Role snapshot with 26 fields at tags 1 through 26. ServerTime is an int, not a DateTime.
	/// </summary>
	[ProtoContract]
	public class StructCharacterBase
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int Level { get; set; }
		[ProtoMember(3)] public int GameLevel { get; set; }
		[ProtoMember(4)] public int GameMaxLevel { get; set; }
		[ProtoMember(5)] public int FightBossTimes { get; set; }
		[ProtoMember(6)] public string NickName { get; set; }
		[ProtoMember(7)] public int Profession { get; set; }
		[ProtoMember(8)] public int Sex { get; set; }
		[ProtoMember(9)] public int FastFightTimes { get; set; }
		[ProtoMember(10)] public int VipLevel { get; set; }
		/// <summary>
		/// MaxExp and Exp are tags 11 and 12 here, but in MsgSyncRoleExpResult Exp is tag 1 and
		/// MaxExp tag 2. Decoding follows the tags, not the property order.
		/// </summary>
		[ProtoMember(11)] public int MaxExp { get; set; }
		[ProtoMember(12)] public int Exp { get; set; }
		[ProtoMember(13)] public int BuyCoinTimes { get; set; }
		[ProtoMember(14)] public int VipMaxExp { get; set; }
		[ProtoMember(15)] public int VipExp { get; set; }
		/// <summary>
		/// PetFreeRxtractTime and PetExtractTimes sit at tags 16 and 17. MsgPetExtractResult
		/// returns its extraction counters at tags 4 and 5.
		/// </summary>
		[ProtoMember(16)] public int PetFreeRxtractTime { get; set; }
		[ProtoMember(17)] public int PetExtractTimes { get; set; }
		[ProtoMember(18)] public int CyLevel { get; set; }
		[ProtoMember(19)] public int AthleticPoint { get; set; }
		[ProtoMember(20)] public int YuanBao { get; set; }
		[ProtoMember(21)] public int PetSoul { get; set; }
		[ProtoMember(22)] public int Coin { get; set; }
		[ProtoMember(23)] public int FightPower { get; set; }
		[ProtoMember(24)] public int WingSkin { get; set; }
		[ProtoMember(25)] public int ServerTime { get; set; }
		[ProtoMember(26)] public int HelpId { get; set; }
	}
}
