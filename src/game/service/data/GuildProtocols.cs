// 游戏协议消息（客户端与替身服务器共用）：血盟
using System.Collections.Generic;
using ProtoBuf;

namespace game.service.data
{
	/// <summary>
	/// Guild dinners come back as StructGuildDinnerInfo entries. When there are none, the list
	/// reads back empty rather than null.
	/// </summary>
	[ProtoContract]
	public class MsgGetGuildDinnerResult
	{
		[ProtoMember(1)] public List<StructGuildDinnerInfo> GuildDinner { get; set; } = new List<StructGuildDinnerInfo>();
	}

	/// <summary>
	/// Combines the guild's own fields with two request lists. GuildRequestInfo entries describe
	/// characters through their Cha* fields, while UserRequestGuild entries hold only a GuildId.
	/// </summary>
	[ProtoContract]
	public class MsgGetGuildInfoResult
	{
		[ProtoMember(1)] public int GuildLevel { get; set; }
		[ProtoMember(2)] public string GuildIntro { get; set; }
		[ProtoMember(3)] public string GuildNotice { get; set; }
		[ProtoMember(4)] public int MemberJob { get; set; }
		/// <summary>
		/// GuildId is tag 5 here but tag 9 in StructGuildInfo, so the two guild shapes do not line
		/// up by tag.
		/// </summary>
		[ProtoMember(5)] public int GuildId { get; set; }
		[ProtoMember(6)] public int MemberCounts { get; set; }
		[ProtoMember(7)] public int MemberCountsMax { get; set; }
		[ProtoMember(8)] public int GuildFightPower { get; set; }
		[ProtoMember(9)] public string GuildName { get; set; }
		[ProtoMember(10)] public int GuildExp { get; set; }
		[ProtoMember(11)] public int GuildExpMax { get; set; }
		/// <summary>
		/// GuildContribute also appears in MsgGuildSignInResult and, per member, in
		/// StructGuildMemberInfo.
		/// </summary>
		[ProtoMember(12)] public int GuildContribute { get; set; }
		[ProtoMember(13)] public int GuildSignInFlg { get; set; }
		[ProtoMember(14)] public List<StructGuildRequestInfo> GuildRequestInfo { get; set; } = new List<StructGuildRequestInfo>();
		[ProtoMember(15)] public List<StructUserRequestGuild> UserRequestGuild { get; set; } = new List<StructUserRequestGuild>();
	}

	[ProtoContract]
	public class MsgGetGuildMemberResult
	{
		[ProtoMember(1)] public List<StructGuildMemberInfo> Member { get; set; } = new List<StructGuildMemberInfo>();
	}

	/// <summary>
	/// The sign-in reply carries Money and GuildContribute ints but no Result or ResultMsg strings.
	/// </summary>
	[ProtoContract]
	public class MsgGuildSignInResult
	{
		[ProtoMember(1)] public int Money { get; set; }
		[ProtoMember(2)] public int GuildContribute { get; set; }
	}

	/// <summary>
	/// DinnerId is the value that MsgJoinGuildDinnerData sends to pick a dinner. DinnerType matches
	/// the field of the same name in MsgOpenGuildDinnerData.
	/// </summary>
	[ProtoContract]
	public class StructGuildDinnerInfo
	{
		[ProtoMember(1)] public string OpenRoleName { get; set; }
		/// <summary>
		/// JoinRoles is a list of int ids sent alongside DinnerMaxRoles. An empty list is not
		/// written and reads back as empty.
		/// </summary>
		[ProtoMember(2)] public List<int> JoinRoles { get; set; } = new List<int>();
		[ProtoMember(3)] public int DinnerMaxRoles { get; set; }
		[ProtoMember(4)] public int DinnerType { get; set; }
		[ProtoMember(5)] public int DinnerContribute { get; set; }
		[ProtoMember(6)] public int DinnerMoney { get; set; }
		[ProtoMember(7)] public int DinnerId { get; set; }
		/// <summary>
		/// DinnerOpenTime is a plain int, not a DateTime, so any time conversion happens outside
		/// the message.
		/// </summary>
		[ProtoMember(8)] public int DinnerOpenTime { get; set; }
	}

	/// <summary>
	/// One row of the paged GuildInfo list in MsgGetGuildListResult.
	/// </summary>
	[ProtoContract]
	public class StructGuildInfo
	{
		[ProtoMember(1)] public int GuildLevel { get; set; }
		[ProtoMember(2)] public string GuildName { get; set; }
		[ProtoMember(3)] public string GuildMasterName { get; set; }
		[ProtoMember(4)] public int GuildFightPower { get; set; }
		[ProtoMember(5)] public int GuildRoleCounts { get; set; }
		[ProtoMember(6)] public int GuildRoleCountsMax { get; set; }
		[ProtoMember(7)] public int GuildRanking { get; set; }
		[ProtoMember(8)] public string GuildIntro { get; set; }
		[ProtoMember(9)] public int GuildId { get; set; }
	}

	[ProtoContract]
	public class StructGuildMemberInfo
	{
		[ProtoMember(1)] public int GuildJob { get; set; }
		[ProtoMember(2)] public int CharacterId { get; set; }
		[ProtoMember(3)] public int Profession { get; set; }
		[ProtoMember(4)] public int Sex { get; set; }
		[ProtoMember(5)] public int RoleLevel { get; set; }
		[ProtoMember(6)] public string RoleName { get; set; }
		[ProtoMember(7)] public int FightPower { get; set; }
		[ProtoMember(8)] public int GuildContribute { get; set; }
		/// <summary>
		/// OnlineFlg is an int rather than a bool.
		/// </summary>
		[ProtoMember(9)] public int OnlineFlg { get; set; }
	}

	/// <summary>
	/// An applicant's profile, with every field prefixed Cha. ChaId is the only id field it
	/// carries.
	/// </summary>
	[ProtoContract]
	public class StructGuildRequestInfo
	{
		[ProtoMember(1)] public int ChaProfession { get; set; }
		[ProtoMember(2)] public int ChaSex { get; set; }
		[ProtoMember(3)] public int ChaLevel { get; set; }
		[ProtoMember(4)] public string ChaNickName { get; set; }
		[ProtoMember(5)] public int ChaFightPower { get; set; }
		[ProtoMember(6)] public int ChaId { get; set; }
	}

	[ProtoContract]
	public class StructUserRequestGuild
	{
		/// <summary>
		/// Holds only a GuildId, with no name or level.
		/// </summary>
		[ProtoMember(1)] public int GuildId { get; set; }
	}

	/// <summary>
	/// Like most requests in these files, this one puts CharacterId at tag 1.
	/// </summary>
	[ProtoContract]
	public class MsgGetGuildInfoData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetGuildMemberData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetGuildListData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// PageIndex selects one page. The reply's GuildTotalPageIndex gives the page count the
		/// index ranges against.
		/// </summary>
		[ProtoMember(2)] public int PageIndex { get; set; }
	}

	[ProtoContract]
	public class MsgSearchGuildData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// Finds a guild by its numeric GuildId, not by name.
		/// </summary>
		[ProtoMember(2)] public int GuildId { get; set; }
	}

	[ProtoContract]
	public class MsgGetGuildRankingData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetGuildListResult
	{
		[ProtoMember(1)] public List<StructGuildInfo> GuildInfo { get; set; } = new List<StructGuildInfo>();
		[ProtoMember(2)] public int GuildTotalPageIndex { get; set; }
	}

	[ProtoContract]
	public class MsgCreateGuildData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// GuildName is a string, and a null value is left off the wire. Other guild requests name
		/// a guild only by GuildId.
		/// </summary>
		[ProtoMember(2)] public string GuildName { get; set; }
	}

	[ProtoContract]
	public class MsgJoinGuildData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int GuildId { get; set; }
	}

	[ProtoContract]
	public class MsgExitGuildData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgSetGuildMessageData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public string GuildNotice { get; set; }
		/// <summary>
		/// GuildNotice and GuildIntro are sent together, mirroring the two strings in
		/// MsgGetGuildInfoResult (tags 3 and 2 there).
		/// </summary>
		[ProtoMember(3)] public string GuildIntro { get; set; }
	}

	[ProtoContract]
	public class MsgSetGuildMemberJobData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int MemberId { get; set; }
		/// <summary>
		/// OperateType is a bare int code. The same field name, at the same tag 3, appears in
		/// MsgOperateJoinGuildData.
		/// </summary>
		[ProtoMember(3)] public int OperateType { get; set; }
	}

	[ProtoContract]
	public class MsgRemoveGuildMemberData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// MemberId names the target member, while CharacterId at tag 1 names the requester.
		/// </summary>
		[ProtoMember(2)] public int MemberId { get; set; }
	}

	[ProtoContract]
	public class MsgGuildSignInData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgOpenGuildDinnerData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int DinnerType { get; set; }
	}

	[ProtoContract]
	public class MsgGetGuildDinnerData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgJoinGuildDinnerData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int DinnerId { get; set; }
	}

	[ProtoContract]
	public class MsgOperateJoinGuildData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// RequestId sits beside an OperateType code at tag 3.
		/// </summary>
		[ProtoMember(2)] public int RequestId { get; set; }
		[ProtoMember(3)] public int OperateType { get; set; }
	}

	/// <summary>
	/// A plain reply with only Result at tag 1 and ResultMsg at tag 2. It has the same layout as
	/// MsgPetComposeResult, MsgConvertCDKeyResult and MsgStartMineResult.
	/// </summary>
	[ProtoContract]
	public class MsgGuildResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultMsg { get; set; }
	}
}
