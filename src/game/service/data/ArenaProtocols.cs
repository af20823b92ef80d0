// 游戏协议消息（客户端与替身服务器共用）：竞技场
using System.Collections.Generic;
using ProtoBuf;

namespace game.service.data
{
	/// <summary>
	/// Each ProtoMember number is the protobuf field tag. Decoding matches fields by tag, not by
	/// declaration order, so both sides must keep the tags identical, while properties may be
	/// reordered freely.
	/// </summary>
	[ProtoContract]
	public class MsgBuyArenaSurplustimesData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgBuyArenaSurplustimesResult
	{
		/// <summary>
		/// Result and ResultMsg sit at tags 1 and 5 here but at 4 and 5 in
		/// MsgGetAthleticInfoResult. Each message type keeps its own numbering.
		/// </summary>
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public int BuySurplustimes { get; set; }
		[ProtoMember(3)] public int Totaltimes { get; set; }
		[ProtoMember(4)] public int Surplustimes { get; set; }
		[ProtoMember(5)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgGetAthleticInfoData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetAthleticInfoResult
	{
		[ProtoMember(1)] public int Surplustimes { get; set; }
		[ProtoMember(2)] public int AthleticRanking { get; set; }
		/// <summary>
		/// An initialised list is never null. A reply with no enemies leaves it empty, and
		/// protobuf-net adds decoded items to the existing list.
		/// </summary>
		[ProtoMember(3)] public List<StrucRoleAthleticRankingInfo> Enemys { get; set; } = new List<StrucRoleAthleticRankingInfo>();
		[ProtoMember(4)] public string Result { get; set; }
		[ProtoMember(5)] public string ResultMsg { get; set; }
		[ProtoMember(6)] public int Totaltimes { get; set; }
		[ProtoMember(7)] public int BuySurplustimes { get; set; }
	}

	[ProtoContract]
	public class MsgGetAthleticRankingInfoData
	{
		/// <summary>
		/// RankingLow and RankingMax are sent as a pair to ask for one slice of the ranking.
		/// </summary>
		[ProtoMember(1)] public int RankingLow { get; set; }
		[ProtoMember(2)] public int RankingMax { get; set; }
		[ProtoMember(3)] public int CharacterId { get; set; }
	}

	[ProtoContract]
	public class MsgGetAthleticRankingInfoResult
	{
		[ProtoMember(1)] public List<StrucRoleAthleticRankingInfo> Enemys { get; set; } = new List<StrucRoleAthleticRankingInfo>();
		[ProtoMember(2)] public string Result { get; set; }
		[ProtoMember(3)] public string ResultMsg { get; set; }
	}

	[ProtoContract]
	public class MsgGetCharacterDetailedData
	{
		[ProtoMember(1)] public int CharacterId { get; set; }
		[ProtoMember(2)] public int QueryId { get; set; }
	}

	[ProtoContract]
	public class MsgGetCharacterDetailedResult
	{
		[ProtoMember(1)] public string Result { get; set; }
		[ProtoMember(2)] public string ResultMsg { get; set; }
		/// <summary>
		/// Enemy is the nested structFight declared below, carrying the role, pets and matrix. It
		/// stays null if the reply omits it.
		/// </summary>
		[ProtoMember(3)] public structFight Enemy { get; set; }
	}

	[ProtoContract]
	public class MsgSyncAthleticPointResult
	{
		[ProtoMember(1)] public int AthleticPoint { get; set; }
		[ProtoMember(2)] public string Result { get; set; }
	}

	[ProtoContract]
	public class StrucRoleAthleticRankingInfo
	{
		/// <summary>
		/// A ranking entry pairs the short StructRoleSimpleInfo summary with a rank, instead of the
		/// full stat block used in structFight.
		/// </summary>
		[ProtoMember(1)] public StructRoleSimpleInfo Enemy { get; set; }
		[ProtoMember(2)] public int AthleticRanking { get; set; }
	}

	[ProtoContract]
	public class StructAthleticAwardItem
	{
		[ProtoMember(1)] public int ItemTempletId { get; set; }
		[ProtoMember(2)] public int Counts { get; set; }
		[ProtoMember(3)] public int Quailty { get; set; }
	}

	[ProtoContract]
	public class StructAthleticPetInfo
	{
		/// <summary>
		/// Pet stat block. Many names match StructAthleticRoleInfo, but the tags differ
		/// (AttackDefMax is 4 here and 5 there), so neither type can decode the other's bytes.
		/// </summary>
		[ProtoMember(1)] public int PetTemletId { get; set; }
		[ProtoMember(2)] public int RoleID { get; set; }
		[ProtoMember(3)] public int FightIndex { get; set; }
		[ProtoMember(4)] public int AttackDefMax { get; set; }
		[ProtoMember(5)] public int AttackDefMin { get; set; }
		[ProtoMember(6)] public int AttackMax { get; set; }
		[ProtoMember(7)] public int AttackMin { get; set; }
		[ProtoMember(8)] public int Cri { get; set; }
		[ProtoMember(9)] public int Dodge { get; set; }
		[ProtoMember(10)] public int FightPower { get; set; }
		[ProtoMember(11)] public int FightSpeed { get; set; }
		[ProtoMember(12)] public int Hit { get; set; }
		[ProtoMember(13)] public int Hp { get; set; }
		[ProtoMember(14)] public int Level { get; set; }
		[ProtoMember(15)] public int McAttackDefMax { get; set; }
		[ProtoMember(16)] public int McAttackDefMin { get; set; }
		[ProtoMember(17)] public int McAttackMax { get; set; }
		[ProtoMember(18)] public int McAttackMin { get; set; }
		[ProtoMember(19)] public int Mp { get; set; }
		[ProtoMember(20)] public int CyLevel { get; set; }
		[ProtoMember(21)] public string RoleName { get; set; }
		[ProtoMember(22)] public int ScAttackMax { get; set; }
		[ProtoMember(23)] public int ScAttackMin { get; set; }
		[ProtoMember(24)] public int Toughness { get; set; }
		/// <summary>
		/// Equipment uses SturctItemInfo from the equipment protocols, so tag changes there also
		/// change this message's encoding.
		/// </summary>
		[ProtoMember(25)] public List<SturctItemInfo> EquipmentInfo { get; set; } = new List<SturctItemInfo>();
	}

	[ProtoContract]
	public class StructAthleticRoleInfo
	{
		[ProtoMember(1)] public int Id { get; set; }
		/// <summary>
		/// Nested message, left null when the field is absent from the payload.
		/// </summary>
		[ProtoMember(2)] public StructRoleGodBeast GodBeast { get; set; }
		[ProtoMember(3)] public int Sex { get; set; }
		[ProtoMember(4)] public int RoleEquipSkill { get; set; }
		[ProtoMember(5)] public int AttackDefMax { get; set; }
		[ProtoMember(6)] public int AttackDefMin { get; set; }
		[ProtoMember(7)] public int AttackMax { get; set; }
		[ProtoMember(8)] public int AttackMin { get; set; }
		[ProtoMember(9)] public int Cri { get; set; }
		[ProtoMember(10)] public int Dodge { get; set; }
		[ProtoMember(11)] public int FightPower { get; set; }
		[ProtoMember(12)] public int FightSpeed { get; set; }
		[ProtoMember(13)] public int Hit { get; set; }
		[ProtoMember(14)] public int Hp { get; set; }
		[ProtoMember(15)] public int Level { get; set; }
		[ProtoMember(16)] public int McAttackDefMax { get; set; }
		[ProtoMember(17)] public int McAttackDefMin { get; set; }
		[ProtoMember(18)] public int McAttackMax { get; set; }
		[ProtoMember(19)] public int McAttackMin { get; set; }
		[ProtoMember(20)] public int Mp { get; set; }
		[ProtoMember(21)] public int CyLevel { get; set; }
		[ProtoMember(22)] public string RoleName { get; set; }
		[ProtoMember(23)] public int ScAttackMax { get; set; }
		[ProtoMember(24)] public int ScAttackMin { get; set; }
		[ProtoMember(25)] public int Toughness { get; set; }
		/// <summary>
		/// Profession, WingSkin and EquipmentInfo at tags 26 to 28 have no counterpart at those
		/// tags in the pet block.
		/// </summary>
		[ProtoMember(26)] public int Profession { get; set; }
		[ProtoMember(27)] public int WingSkin { get; set; }
		[ProtoMember(28)] public List<SturctItemInfo> EquipmentInfo { get; set; } = new List<SturctItemInfo>();
	}

	[ProtoContract]
	public class StructRoleSimpleInfo
	{
		/// <summary>
		/// Compact role summary of six fields, which ranking entries embed instead of full stats.
		/// </summary>
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public int Level { get; set; }
		[ProtoMember(3)] public string RoleName { get; set; }
		[ProtoMember(4)] public int FightPower { get; set; }
		[ProtoMember(5)] public int Profession { get; set; }
		[ProtoMember(6)] public int Sex { get; set; }
	}

	[ProtoContract]
	public class structFight
	{
		/// <summary>
		/// One opponent: the main role, its pets (possibly an empty list) and the matrix list.
		/// MsgEventsResult.EventFight in the battle protocols carries the same shape.
		/// </summary>
		[ProtoMember(1)] public StructAthleticRoleInfo EnemyRole { get; set; }
		[ProtoMember(2)] public List<StructAthleticPetInfo> EnemyPets { get; set; } = new List<StructAthleticPetInfo>();
		[ProtoMember(3)] public List<StructMatrix> MatrixInfo { get; set; } = new List<StructMatrix>();
	}
}
