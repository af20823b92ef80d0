// 游戏协议消息（客户端与替身服务器共用）：元神
using System.Collections.Generic;
using ProtoBuf;

namespace game.service.data
{
	[ProtoContract]
	public class MsgGetPetInfoData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int PetId { get; set; }
	}

	/// <summary>
	/// Full stat sheet for the pet named by PetId. Several stat names also appear in
	/// MsgAttributeResult, but the tags differ (Level is tag 15 here and tag 1 there), so the two
	/// messages cannot be read as each other.
	/// </summary>
	[ProtoContract]
	public class MsgGetPetInfoResult
	{
		[ProtoMember(1)] public int PetId { get; set; }
		[ProtoMember(2)] public int AtkLuck { get; set; }
		[ProtoMember(3)] public int AttackDefMax { get; set; }
		[ProtoMember(4)] public int AttackDefMin { get; set; }
		[ProtoMember(5)] public int AttackMax { get; set; }
		[ProtoMember(6)] public int AttackMin { get; set; }
		[ProtoMember(7)] public int Cri { get; set; }
		[ProtoMember(8)] public int CyLevel { get; set; }
		[ProtoMember(9)] public int Dodge { get; set; }
		[ProtoMember(10)] public int FightPower { get; set; }
		[ProtoMember(11)] public int FightSpeed { get; set; }
		[ProtoMember(12)] public int Hit { get; set; }
		[ProtoMember(13)] public int Hp { get; set; }
		[ProtoMember(14)] public int Initiativeskills { get; set; }
		[ProtoMember(15)] public int Level { get; set; }
		[ProtoMember(16)] public int McAttackDefMax { get; set; }
		[ProtoMember(17)] public int McAttackDefMin { get; set; }
		[ProtoMember(18)] public int McAttackMax { get; set; }
		[ProtoMember(19)] public int McAttackMin { get; set; }
		[ProtoMember(20)] public int Mp { get; set; }
		/// <summary>
		/// The initialiser keeps this list non-null after construction. An empty list is not
		/// written to the wire and reads back as an empty list, not null.
		/// </summary>
		[ProtoMember(21)] public List<int> Passivityskills { get; set; } = new List<int>();
		[ProtoMember(22)] public string RoleName { get; set; }
		[ProtoMember(23)] public int ScAttackMax { get; set; }
		[ProtoMember(24)] public int ScAttackMin { get; set; }
		[ProtoMember(25)] public int SkillPoints { get; set; }
		[ProtoMember(26)] public int Toughness { get; set; }
		/// <summary>
		/// Holds SturctItemInfo messages and follows the same empty-list rule as Passivityskills.
		/// </summary>
		[ProtoMember(27)] public List<SturctItemInfo> EquipmentInfo { get; set; } = new List<SturctItemInfo>();
	}

	/// <summary>
	/// Has the same three fields and tags as MsgRoleCyUpResult: CyLevel 1, Result 2, ResultMsg 3.
	/// Result is a string rather than a bool or numeric code.
	/// </summary>
	[ProtoContract]
	public class MsgPetCyUpResult
	{
		[ProtoMember(1)] public int CyLevel { get; set; }
		[ProtoMember(2)] public string Result { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgQueryPetFightFlgData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	/// <summary>
	/// Each StructPetFightFlg entry carries FightFlg and FightIndex, the same two values that
	/// MsgSetFightPetData sends for a single PetId.
	/// </summary>
	[ProtoContract]
	public class MsgQueryPetFightFlgResult
	{
		[ProtoMember(1)] public List<StructPetFightFlg> PetFightFlgs { get; set; } = new List<StructPetFightFlg>();
	}

	[ProtoContract]
	public class MsgResolvePetData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// Several pet ids travel in one request, but the reply holds a single GetPetSoul int
		/// rather than one value per pet.
		/// </summary>
		[ProtoMember(2)] public List<int> PetList { get; set; } = new List<int>();
	}

	[ProtoContract]
	public class MsgResolvePetResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int GetPetSoul { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgSetFightPetData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int FightFlg { get; set; }
		[ProtoMember(3)] public int FightIndex { get; set; }
		[ProtoMember(4)] public int PetId { get; set; }
	}

	[ProtoContract]
	public class MsgSetFightPetResult
	{
		[ProtoMember(1)] public string Result { get; set; }
	}

	/// <summary>
	/// Carries only the PetSoul value, with no Result or ResultMsg.
	/// </summary>
	[ProtoContract]
	public class MsgSyncPetSoulResult
	{
		[ProtoMember(1)] public int PetSoul { get; set; }
	}

	[ProtoContract]
	public class StructPetFightFlg
	{
		/// <summary>
		/// PetId is tag 1 here, and PetTemletId follows at tag 2, so an entry carries both an
		/// instance id and a template id.
		/// </summary>
		[ProtoMember(1)] public int PetId { get; set; }
		[ProtoMember(2)] public int PetTemletId { get; set; }
		[ProtoMember(3)] public int CyLevel { get; set; }
		[ProtoMember(4)] public int Level { get; set; }
		[ProtoMember(5)] public int FightPower { get; set; }
		[ProtoMember(6)] public int FightFlg { get; set; }
		[ProtoMember(7)] public int FightIndex { get; set; }
		[ProtoMember(8)] public int Quailty { get; set; }
	}

	/// <summary>
	/// Request for the role version of the Cy upgrade. Its reply type, MsgRoleCyUpResult, is
	/// declared among the role messages.
	/// </summary>
	[ProtoContract]
	public class MsgRoleCyUpData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgPetCyUpData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int PetId { get; set; }
	}

	[ProtoContract]
	public class MsgPetComposeData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int PetTemletId { get; set; }
	}

	[ProtoContract]
	public class MsgPetComposeResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgPetExtractData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// ExtractTimes is the requested count. The reply returns entries in ExtractInfos, and each
		/// entry has its own Counts field.
		/// </summary>
		[ProtoMember(2)] public int ExtractTimes { get; set; }
	}

	[ProtoContract]
	public class MsgPetExtractResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultMsg { get; set; }
		[ProtoMember(3)] public List<StructPetExtractInfo> ExtractInfos { get; set; } = new List<StructPetExtractInfo>();
		/// <summary>
		/// PetFreeExtractTime and PetExtractTimes are returned with the extraction results.
		/// PetExtractTimes also appears in StructCharacterBase as tag 17.
		/// </summary>
		[ProtoMember(4)] public int PetFreeExtractTime { get; set; }
		[ProtoMember(5)] public int PetExtractTimes { get; set; }
	}

	/// <summary>
	/// Each entry pairs a PetTemletId with an ItemTempletId and an int Counts quantity.
	/// </summary>
	[ProtoContract]
	public class StructPetExtractInfo
	{
		[ProtoMember(1)] public int PetTemletId { get; set; }
		[ProtoMember(2)] public int ItemTempletId { get; set; }
		[ProtoMember(3)] public int Counts { get; set; }
	}
}
