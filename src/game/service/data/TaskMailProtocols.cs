// 游戏协议消息（客户端与替身服务器共用）：任务与邮件
using System.Collections.Generic;
using ProtoBuf;

namespace game.service.data
{
	[ProtoContract]
	public class MsgDeleteMailData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// The initializer keeps MailId non-null after decoding: protobuf-net writes nothing for an
		/// empty list and adds each decoded id to the existing list, so a request with no ids
		/// arrives as an empty list.
		/// </summary>
		[ProtoMember(2)] public List<int> MailId { get; set; } = new List<int>();
	}

	/// <summary>
	/// Each ProtoMember number is the field tag written on the wire, and both peers decode by tag,
	/// so the numbers must match on each side; property names never reach the wire.
	/// </summary>
	[ProtoContract]
	public class MsgDeleteMailResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public List<int> MailId { get; set; } = new List<int>();
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgFinishRoleTaskData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int RequestType { get; set; }
		[ProtoMember(3)] public int TaskMainID { get; set; }
	}

	[ProtoContract]
	public class MsgFinishRoleTaskResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int AwardExp { get; set; }
		[ProtoMember(3)] public int AwardMoney { get; set; }
		[ProtoMember(4)] public int AwardGold { get; set; }
		[ProtoMember(5)] public int AwardGuildExp { get; set; }
		[ProtoMember(6)] public int AwardGuildCondition { get; set; }
		/// <summary>
		/// AwardItems reuses StructMailItem, so a task reward item carries the same template id,
		/// Counts and Quailty fields as a mail attachment.
		/// </summary>
		[ProtoMember(7)] public List<StructMailItem> AwardItems { get; set; } = new List<StructMailItem>();
		[ProtoMember(8)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgGetActivityInfoData
	{
		[ProtoMember(1)] public int ActivityType { get; set; }
		[ProtoMember(2)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetActivityInfoResult
	{
		/// <summary>
		/// ThreeInfo takes tag 1 and Result tag 2 here, the reverse of most replies in these
		/// protocols, where Result is tag 1.
		/// </summary>
		[ProtoMember(1)] public List<StructRankingInfo> ThreeInfo { get; set; } = new List<StructRankingInfo>();
		[ProtoMember(2)] public string Result { get; set; }
	}

	[ProtoContract]
	public class MsgGetMailData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int MailId { get; set; }
	}

	[ProtoContract]
	public class MsgGetMailInfoData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetMailInfoResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public List<StructMail> Mails { get; set; } = new List<StructMail>();
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgGetMailResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int MailId { get; set; }
		[ProtoMember(3)] public int IsDelete { get; set; }
		[ProtoMember(4)] public int IsRead { get; set; }
		[ProtoMember(5)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgGetRoleTaskData
	{
		/// <summary>
		/// RequestType is tag 1 and CharacterId tag 2 here, the reverse of MsgFinishRoleTaskData,
		/// so the two requests do not share a tag layout.
		/// </summary>
		[ProtoMember(1)] public int RequestType { get; set; }
		[ProtoMember(2)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetRoleTaskResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int RequestType { get; set; }
		[ProtoMember(3)] public List<StructTaskInfo> AllTaskInfo { get; set; } = new List<StructTaskInfo>();
		[ProtoMember(4)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgSyncMailResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		/// <summary>
		/// Tag 2 holds a single StructMail despite the plural name; a null value is left off the
		/// wire and the receiver gets null, since the property has no initializer.
		/// </summary>
		[ProtoMember(2)] public StructMail Mails { get; set; }
	}

	[ProtoContract]
	public class MsgSyncRoleTaskStatusResult
	{
		/// <summary>
		/// The lowercase name has no effect on the encoding; only tag 1 does.
		/// </summary>
		[ProtoMember(1)] public StructTaskInfo task { get; set; }
	}

	[ProtoContract]
	public class StructMail
	{
		/// <summary>
		/// When the sender leaves MailContain null, the receiver also gets null, so readers must
		/// check it; a non-null but empty container is still written and arrives as an object.
		/// </summary>
		[ProtoMember(1)] public StructMailContain MailContain { get; set; }
		[ProtoMember(2)] public string Sender { get; set; }
		[ProtoMember(3)] public string Content { get; set; }
		[ProtoMember(4)] public string MailTime { get; set; }
		[ProtoMember(5)] public int IsRead { get; set; }
		[ProtoMember(6)] public int Id { get; set; }
	}

	[ProtoContract]
	public class StructMailContain
	{
		[ProtoMember(1)] public int Coin { get; set; }
		[ProtoMember(2)] public int Gold { get; set; }
		[ProtoMember(3)] public int AthleticPoint { get; set; }
		[ProtoMember(4)] public List<StructMailItem> MailItems { get; set; } = new List<StructMailItem>();
	}

	[ProtoContract]
	public class StructMailItem
	{
		[ProtoMember(1)] public int ItemTempletId { get; set; }
		[ProtoMember(2)] public int Counts { get; set; }
		[ProtoMember(3)] public int Quailty { get; set; }
	}

	[ProtoContract]
	public class StructTaskInfo
	{
		[ProtoMember(1)] public int TaskMainId { get; set; }
		[ProtoMember(2)] public int TaskSubId { get; set; }
		[ProtoMember(3)] public int TaskStatus { get; set; }
		[ProtoMember(4)] public int CompleteValue { get; set; }
		[ProtoMember(5)] public int TaskType { get; set; }
	}
}
