// 游戏协议消息（客户端与替身服务器共用）：角色
using System.Collections.Generic;
using ProtoBuf;

namespace game.service.data
{
	[ProtoContract]
	public class MsgAttributeData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	/// <summary>
	/// The character's stat sheet, with Level first at tag 1, through VipLevel at tag 23. It shares
	/// stat names with MsgGetPetInfoResult but not their tags.
	/// </summary>
	[ProtoContract]
	public class MsgAttributeResult
	{
		[ProtoMember(1)] public int Level { get; set; }
		[ProtoMember(2)] public int AttackDefMax { get; set; }
		[ProtoMember(3)] public int AttackDefMin { get; set; }
		[ProtoMember(4)] public int AttackMax { get; set; }
		[ProtoMember(5)] public int AttackMin { get; set; }
		[ProtoMember(6)] public int Cri { get; set; }
		[ProtoMember(7)] public int Dodge { get; set; }
		[ProtoMember(8)] public int Exp { get; set; }
		[ProtoMember(9)] public int FightPower { get; set; }
		[ProtoMember(10)] public int FightSpeed { get; set; }
		[ProtoMember(11)] public int Hit { get; set; }
		[ProtoMember(12)] public int Hp { get; set; }
		[ProtoMember(13)] public int McAttackDefMax { get; set; }
		[ProtoMember(14)] public int McAttackDefMin { get; set; }
		[ProtoMember(15)] public int McAttackMax { get; set; }
		[ProtoMember(16)] public int McAttackMin { get; set; }
		[ProtoMember(17)] public int Mp { get; set; }
		[ProtoMember(18)] public int CyLevel { get; set; }
		[ProtoMember(19)] public string RoleName { get; set; }
		[ProtoMember(20)] public int ScAttackMax { get; set; }
		[ProtoMember(21)] public int ScAttackMin { get; set; }
		[ProtoMember(22)] public int Toughness { get; set; }
		[ProtoMember(23)] public int VipLevel { get; set; }
	}

	[ProtoContract]
	public class MsgGetFightMatrixData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetFightMatrixResult
	{
		/// <summary>
		/// Uses the same StructMatrix type that MsgSetFightMatrixData sends, so a received list can
		/// be edited and sent back as is. An empty list reads back empty.
		/// </summary>
		[ProtoMember(1)] public List<StructMatrix> MatrixInfo { get; set; } = new List<StructMatrix>();
	}

	[ProtoContract]
	public class MsgGetGodBeastData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetGodBeastEatData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// EatGodBeast is an int code. EatItemList is a list of ints and reads back empty when
		/// nothing is sent.
		/// </summary>
		[ProtoMember(2)] public int EatGodBeast { get; set; }
		[ProtoMember(3)] public List<int> EatItemList { get; set; } = new List<int>();
	}

	/// <summary>
	/// Returns one StructGodBeast, whereas MsgGetGodBeastResult returns the four-slot
	/// StructRoleGodBeast.
	/// </summary>
	[ProtoContract]
	public class MsgGetGodBeastEatResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public StructGodBeast GodBeast { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgGetGodBeastResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public StructRoleGodBeast GodBeast { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgGetWingInfoData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetWingInfoResult
	{
		/// <summary>
		/// MsgTeaseWingResult returns the same StructAllWingInfo shape, so either reply can refresh
		/// the whole wing state. A null WingInfo is not written.
		/// </summary>
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public StructAllWingInfo WingInfo { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	/// <summary>
	/// Has the same tags as MsgPetCyUpResult. The request is MsgRoleCyUpData, which sends only
	/// CharacterId.
	/// </summary>
	[ProtoContract]
	public class MsgRoleCyUpResult
	{
		[ProtoMember(1)] public int CyLevel { get; set; }
		[ProtoMember(2)] public string Result { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgSetFightMatrixData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public List<StructMatrix> MatrixInfo { get; set; } = new List<StructMatrix>();
	}

	[ProtoContract]
	public class MsgSetFightMatrixResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgSetWingSkinData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// The reply echoes WingSkinId at tag 2. StructCharacterBase also carries a WingSkin int at
		/// tag 24.
		/// </summary>
		[ProtoMember(2)] public int WingSkinId { get; set; }
	}

	[ProtoContract]
	public class MsgSetWingSkinResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int WingSkinId { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgSkillData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	/// <summary>
	/// Three StructSkillInfo lists at tags 1 to 3. UsedSkils and UsedSkilsPk are kept apart, and
	/// CharacterSkills is a third list. SkillPoints also appears in MsgSkillUpLevelResult.
	/// </summary>
	[ProtoContract]
	public class MsgSkillResult
	{
		[ProtoMember(1)] public List<StructSkillInfo> UsedSkils { get; set; } = new List<StructSkillInfo>();
		[ProtoMember(2)] public List<StructSkillInfo> UsedSkilsPk { get; set; } = new List<StructSkillInfo>();
		[ProtoMember(3)] public List<StructSkillInfo> CharacterSkills { get; set; } = new List<StructSkillInfo>();
		[ProtoMember(4)] public string Result { get; set; }
		[ProtoMember(5)] public int SkillPoints { get; set; }
	}

	[ProtoContract]
	public class MsgSkillUpLevelData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int SkillId { get; set; }
	}

	[ProtoContract]
	public class MsgSkillUpLevelResult
	{
		/// <summary>
		/// Returns just the one StructSkillInfo for the upgraded SkillId, together with a
		/// SkillPoints int, rather than the full lists from MsgSkillResult.
		/// </summary>
		[ProtoMember(1)] public StructSkillInfo UpSkillInfo { get; set; }
		[ProtoMember(2)] public string Result { get; set; }
		[ProtoMember(3)] public int SkillPoints { get; set; }
		[ProtoMember(4)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgTeaseWingData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		/// <summary>
		/// TeaseType is an int code. The reply returns the full StructAllWingInfo, not just a
		/// delta.
		/// </summary>
		[ProtoMember(2)] public int TeaseType { get; set; }
	}

	[ProtoContract]
	public class MsgTeaseWingResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public StructAllWingInfo WingInfo { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class StructAllWingInfo
	{
		/// <summary>
		/// WingSkins is a list of int ids, and EquipWingSkinId is a single int at tag 2.
		/// </summary>
		[ProtoMember(1)] public List<int> WingSkins { get; set; } = new List<int>();
		[ProtoMember(2)] public int EquipWingSkinId { get; set; }
		[ProtoMember(3)] public int WingLevel { get; set; }
		[ProtoMember(4)] public int WingExp { get; set; }
	}

	/// <summary>
	/// Attribute is a nested StructAttribute and reads back null if not sent. Level, Exp and
	/// LevelExp are plain ints.
	/// </summary>
	[ProtoContract]
	public class StructGodBeast
	{
		[ProtoMember(1)] public int GodBeastType { get; set; }
		[ProtoMember(2)] public StructAttribute Attribute { get; set; }
		[ProtoMember(3)] public int Level { get; set; }
		[ProtoMember(4)] public int Exp { get; set; }
		[ProtoMember(5)] public int LevelExp { get; set; }
	}

	/// <summary>
	/// FightIndex also appears in StructPetFightFlg and MsgSetFightPetData. Here it is paired with
	/// a RoleId and a MatrixPosition.
	/// </summary>
	[ProtoContract]
	public class StructMatrix
	{
		[ProtoMember(1)] public int RoleId { get; set; }
		[ProtoMember(2)] public int MatrixPosition { get; set; }
		[ProtoMember(3)] public int FightIndex { get; set; }
	}

	/// <summary>
	/// Four fixed slots at tags 1 to 4, each holding a nested StructGodBeast. Any slot that is not
	/// sent reads back null.
	/// </summary>
	[ProtoContract]
	public class StructRoleGodBeast
	{
		[ProtoMember(1)] public StructGodBeast AzureDragon { get; set; }
		[ProtoMember(2)] public StructGodBeast WhiteTiger { get; set; }
		[ProtoMember(3)] public StructGodBeast VermilionBird { get; set; }
		[ProtoMember(4)] public StructGodBeast BlackTortoise { get; set; }
	}

	/// <summary>
	/// Pairs a SkillId with a SkillpropertyId, both ints. This is the element type of every skill
	/// list in MsgSkillResult.
	/// </summary>
	[ProtoContract]
	public class StructSkillInfo
	{
		[ProtoMember(1)] public int SkillId { get; set; }
		[ProtoMember(2)] public int SkillpropertyId { get; set; }
	}
}
