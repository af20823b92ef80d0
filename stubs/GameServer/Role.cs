// The stand-in game server's role module: the team's stats and worn equipment (203, 105, 701), wearing and
// taking off (210, 215), the rage skill (106, 107), the formation (136, 135) and the wing (6000-6002).
using System.Collections;
using System.Collections.Generic;
using game.service.data;
using game.service.protocols;

namespace GameServer
{
	public partial class Role
	{
		public int wingLevel, wingExp, rageSkill;
		/// <summary>the formation: fighter (0 the role, else PetId) → position 1-6</summary>
		public Dictionary<int, int> matrix = new Dictionary<int, int>();
	}

	public partial class Server
	{
		private void _registerRole()
		{
			on<MsgEquipmentData>(SocketCommands.EUIPS_INFO, (s, d) => s.send(SocketCommands.EUIPS_INFO, new MsgEquipmentResult { EquipmentInfo = worn(s.role, 0) }));
			on<MsgAttributeData>(SocketCommands.ROLE_INFO, _roleInfo);
			on<MsgSkillData>(SocketCommands.SKILLS_INFO, _skills);
			on<MsgSetEquipSkillData>(SocketCommands.SET_SKILLLIST, _setSkill);
			on<MsgUseItemData>(SocketCommands.USE_ITEM, _wear);
			on<MsgUnLoadEquipData>(SocketCommands.UNDRESS_EQUIP, _undress);
			on<MsgGetFightMatrixData>(SocketCommands.GET_GHOST_MATRIX, (s, d) => s.send(SocketCommands.GET_GHOST_MATRIX, _matrix(s.role)));
			on<MsgSetFightMatrixData>(SocketCommands.SET_GHOST_MATRIX, _setMatrix);
			on<MsgGetWingInfoData>(SocketCommands.WING_GET_INFO, (s, d) => s.send(SocketCommands.WING_GET_INFO, new MsgGetWingInfoResult { Result = "TRUE", WingInfo = _wing(s.role) }));
			on<MsgTeaseWingData>(SocketCommands.WING_TEASE, _teaseWing);
			on<MsgSetWingSkinData>(SocketCommands.WING_SET_SKIN, _setWingSkin);
		}

		private void _seedRoleRole(Role r)
		{
			r.wingLevel = System.Math.Max(1, seed("wingLevel"));
			r.rageSkill = num(record("CUserCy", r.profession * 10000 + r.cyLevel), "spSkill1");
		}

		/// <summary>The pieces fighter (0 the role, else PetId) wears, each with its base attribute.</summary>
		public List<SturctItemInfo> worn(Role r, int fighter)
		{
			List<SturctItemInfo> list;
			if (!r.worn.TryGetValue(fighter, out list)) r.worn[fighter] = list = new List<SturctItemInfo>();
			foreach (SturctItemInfo i in list) _baseAttribute(i);
			return list;
		}

		private static readonly string[] ATTR_FIELDS = { "baseHpAdditional", "baseMpAdditional", "basePhysicalAttack", "basePhysicalDefense", "baseScAttack", "baseMagicDefense", "baseMagicAttack", "baseHitAdditional", "baseDodgeAdditional", "baseCritAdditional" };

		/// <summary>Gives a piece without one the base attribute of its template (type 1-10 as EquipModel shows it).</summary>
		private void _baseAttribute(SturctItemInfo i)
		{
			if (i.Attribute == null) i.Attribute = new StructEquipAttribute();
			if (i.Attribute.BaseAttribute.Count > 0) return;
			Hashtable t = record("CEquipment", i.ItemTempletId);
			for (int k = 0; k < ATTR_FIELDS.Length; k++)
				if (num(t, ATTR_FIELDS[k]) > 0 || k == ATTR_FIELDS.Length - 1)
				{
					int v = num(t, ATTR_FIELDS[k]), max = System.Math.Max(v, num(t, ATTR_FIELDS[k] + "Max"));
					i.Attribute.BaseAttribute.Add(new StructAttribute { Type = k + 1, MinValue = v, MaxValue = max, MinTempletValue = v, MaxTempletValue = max });
					return;
				}
		}

		/// <summary>The stats of the role (petId 0) or one of its ghosts: level growth, rank bonus, worn equipment.</summary>
		public MsgGetPetInfoResult stats(Role r, int petId)
		{
			StructPetFightFlg pet = r.pets.Find(p => p.PetId == petId);
			Hashtable cpet = pet == null ? null : record("CPetTemplate", pet.PetTemletId);
			int prof = pet == null ? r.profession : num(cpet, "profession"), level = pet == null ? r.level : pet.Level;
			Hashtable up = record(pet == null ? "CRoleUpgrade" : "CPetUpgrade", prof);
			Hashtable cy = pet == null ? record("CUserCy", prof * 10000 + r.cyLevel) : record("CPetCy", pet.PetTemletId * 100 + pet.CyLevel);
			MsgGetPetInfoResult x = new MsgGetPetInfoResult
			{
				PetId = petId, Level = level, CyLevel = pet == null ? r.cyLevel : pet.CyLevel, RoleName = pet == null ? r.nickName : (string)cpet["name"],
				Hp = num(up, "perLevelHp") * level + num(cy, "addHp"), Mp = num(up, "preLevelMp") * level + num(cy, "addMp"),
				AttackMin = num(up, "perLevelAtkMin") * level, AttackMax = num(up, "perLevelAtkMax") * level,
				ScAttackMin = num(up, "perLevelScAtkMin") * level, ScAttackMax = num(up, "perLevelScAtkMax") * level,
				McAttackMin = num(up, "perLevelMcAtkMin") * level, McAttackMax = num(up, "perLevelMcAtkMax") * level,
				AttackDefMin = num(up, "perLevelDefAtkMin") * level + num(cy, "addAtkDef"), AttackDefMax = num(up, "perLevelDefAtkMax") * level + num(cy, "addAtkDef"),
				McAttackDefMin = num(up, "perLevelDefMcAtkMin") * level + num(cy, "addMcDef"), McAttackDefMax = num(up, "perLevelDefMcAtkMax") * level + num(cy, "addMcDef"),
				Hit = num(up, "perLevelHit") * level, Dodge = num(up, "perLevelDog") * level + num(cy, "addDodge"), Cri = num(up, "perLevelCri") * level + num(cy, "addCri"),
				Toughness = num(up, "perLevelTgs") * level, FightSpeed = num(up, "baseFightSpeed")
			};
			int atk = num(cy, "addAttack");
			if (prof == 1) { x.AttackMin += atk; x.AttackMax += atk; }
			else if (prof == 2) { x.ScAttackMin += atk; x.ScAttackMax += atk; }
			else { x.McAttackMin += atk; x.McAttackMax += atk; }
			foreach (SturctItemInfo i in worn(r, petId))
			{
				Hashtable t = record("CEquipment", i.ItemTempletId);
				x.Hp += num(t, "baseHpAdditional"); x.Mp += num(t, "baseMpAdditional");
				x.AttackMin += num(t, "basePhysicalAttack"); x.AttackMax += num(t, "basePhysicalAttackMax");
				x.ScAttackMin += num(t, "baseScAttack"); x.ScAttackMax += num(t, "baseScAttackMax");
				x.McAttackMin += num(t, "baseMagicAttack"); x.McAttackMax += num(t, "baseMagicAttackMax");
				x.AttackDefMin += num(t, "basePhysicalDefense"); x.AttackDefMax += num(t, "basePhysicalDefenseMax");
				x.McAttackDefMin += num(t, "baseMagicDefense"); x.McAttackDefMax += num(t, "baseMagicDefenseMax");
				x.Hit += num(t, "baseHitAdditional"); x.Cri += num(t, "baseCritAdditional"); x.Dodge += num(t, "baseDodgeAdditional");
				x.EquipmentInfo.Add(i);
			}
			x.FightPower = x.Hp / 10 + x.AttackMax + x.ScAttackMax + x.McAttackMax + x.AttackDefMax + x.McAttackDefMax + x.Cri * 5 + x.Dodge * 5 + x.Hit * 5;
			if (pet != null) pet.FightPower = x.FightPower;
			return x;
		}

		private void _roleInfo(Session s, MsgAttributeData d)
		{
			MsgGetPetInfoResult x = stats(s.role, 0);
			s.send(SocketCommands.ROLE_INFO, new MsgAttributeResult
			{
				Level = x.Level, Exp = s.role.exp, CyLevel = x.CyLevel, RoleName = x.RoleName, VipLevel = s.role.vipLevel, Hp = x.Hp, Mp = x.Mp,
				AttackMin = x.AttackMin, AttackMax = x.AttackMax, ScAttackMin = x.ScAttackMin, ScAttackMax = x.ScAttackMax, McAttackMin = x.McAttackMin,
				McAttackMax = x.McAttackMax, AttackDefMin = x.AttackDefMin, AttackDefMax = x.AttackDefMax, McAttackDefMin = x.McAttackDefMin,
				McAttackDefMax = x.McAttackDefMax, Cri = x.Cri, Dodge = x.Dodge, Hit = x.Hit, Toughness = x.Toughness, FightSpeed = x.FightSpeed, FightPower = x.FightPower
			});
		}

		private void _skills(Session s, MsgSkillData d)
		{
			MsgSkillResult res = new MsgSkillResult { Result = "TRUE" };
			Hashtable rs = record("CRoleSkills", s.role.profession);
			for (int k = 1; k <= num(rs, "skillNum"); k++)
				res.CharacterSkills.Add(new StructSkillInfo { SkillId = num(rs, "skill" + k), SkillpropertyId = num(rs, "skill" + k) * 100 + 1 });
			if (s.role.rageSkill > 0)
			{
				res.UsedSkils.Add(new StructSkillInfo { SkillId = s.role.rageSkill, SkillpropertyId = s.role.rageSkill * 100 + 1 });
				res.UsedSkilsPk.Add(res.UsedSkils[0]);
			}
			s.send(SocketCommands.SKILLS_INFO, res);
		}

		/// <summary>Chooses the rage skill: one of the spSkill1-3 of the role's current rank.</summary>
		private void _setSkill(Session s, MsgSetEquipSkillData d)
		{
			Hashtable cy = record("CUserCy", s.role.profession * 10000 + s.role.cyLevel);
			bool ok = d.SkillId.Count == 1 && d.SkillId[0] > 0 && (num(cy, "spSkill1") == d.SkillId[0] || num(cy, "spSkill2") == d.SkillId[0] || num(cy, "spSkill3") == d.SkillId[0]);
			if (ok) s.role.rageSkill = d.SkillId[0];
			s.send(SocketCommands.SET_SKILLLIST, new MsgSetEquipSkillResult { Result = ok ? "TRUE" : "FALSE" });
		}

		/// <summary>Wears an equipment piece of the bag in slot EquipPosition of the role (EquipType 1) or ghost PetId; the piece worn there goes back to the bag.</summary>
		private void _wear(Session s, MsgUseItemData d)
		{
			Role r = s.role;
			SturctItemInfo i = item(r, d.ItemId);
			Hashtable t = i == null ? null : record("CEquipment", i.ItemTempletId);
			int fighter = d.EquipType == 2 ? d.PetId : 0;
			StructPetFightFlg pet = r.pets.Find(p => p.PetId == fighter);
			int prof = fighter == 0 ? r.profession : num(record("CPetTemplate", pet == null ? 0 : pet.PetTemletId), "profession");
			string err = i == null ? "物品不存在" : num(t, "type") != 1 ? "该物品不能使用" : fighter != 0 && pet == null ? "元神不存在"
				: num(t, "bodyType") != d.EquipPosition ? "装备部位不符" : num(t, "professionRequire") != 0 && num(t, "professionRequire") != prof ? "职业不符"
				: num(t, "levelRequire") > (pet == null ? r.level : pet.Level) ? "等级不足" : null;
			if (err != null)
			{
				s.send(SocketCommands.USE_ITEM, new MsgUseItemResult { Result = "FALSE", ResultInfo = err });
				return;
			}
			List<SturctItemInfo> list = worn(r, fighter);
			SturctItemInfo old = list.Find(w => w.Position == d.EquipPosition);
			takeItem(s, r, i.ItemId, i.ItemStack);
			if (old != null) _toBag(s, r, list, old);
			i.Position = d.EquipPosition;
			_baseAttribute(i);
			list.Add(i);
			s.send(SocketCommands.USE_ITEM, new MsgUseItemResult { Result = "TRUE", ItemType = 1 });
			_pushPower(s, r);
		}

		private void _toBag(Session s, Role r, List<SturctItemInfo> list, SturctItemInfo i)
		{
			list.Remove(i);
			r.items.Add(i);
			MsgSysPackChangeResult change = new MsgSysPackChangeResult();
			change.NewItemInfos.Add(i);
			sync(s, change);
		}

		private void _undress(Session s, MsgUnLoadEquipData d)
		{
			Role r = s.role;
			List<SturctItemInfo> list = worn(r, d.EquipType == 2 ? d.PetId : 0);
			SturctItemInfo i = list.Find(w => w.Position == d.EquipPosition);
			bool ok = i != null && r.items.Count < r.packSize;
			if (ok) _toBag(s, r, list, i);
			s.send(SocketCommands.UNDRESS_EQUIP, new MsgUnLoadEquipResult { Result = ok ? "TRUE" : "FALSE" });
			if (ok) _pushPower(s, r);
		}

		/// <summary>The team's power: the role's and its deployed ghosts' (ROLE_POWER 111).</summary>
		public int teamPower(Role r)
		{
			int n = stats(r, 0).FightPower;
			foreach (StructPetFightFlg p in r.pets) if (p.FightFlg == 1) n += stats(r, p.PetId).FightPower;
			return n;
		}

		private void _pushPower(Session s, Role r)
		{
			s.send(SocketCommands.ROLE_POWER, new MsgSyncRoleFightPowerResult { FightPower = teamPower(r) });
		}

		/// <summary>The formation: the role and each deployed ghost, on its own position (first free one when none is set).</summary>
		private MsgGetFightMatrixResult _matrix(Role r)
		{
			MsgGetFightMatrixResult res = new MsgGetFightMatrixResult();
			List<int> fighters = new List<int> { 0 };
			foreach (StructPetFightFlg p in r.pets) if (p.FightFlg == 1) fighters.Add(p.PetId);
			foreach (int f in new List<int>(r.matrix.Keys)) if (!fighters.Contains(f)) r.matrix.Remove(f);
			foreach (int f in fighters)
			{
				int pos = 1;
				while (!r.matrix.ContainsKey(f) && r.matrix.ContainsValue(pos)) pos++;
				if (!r.matrix.ContainsKey(f)) r.matrix[f] = pos;
				StructPetFightFlg p = r.pets.Find(x => x.PetId == f);
				res.MatrixInfo.Add(new StructMatrix { RoleId = f == 0 ? r.id : f, MatrixPosition = r.matrix[f], FightIndex = p == null ? 0 : p.FightIndex });
			}
			return res;
		}

		/// <summary>Sets the formation; a ghost placed from the formation window (not yet deployed) is deployed into its FightIndex
		/// (slot 1-3, open at levels 1/15/35), the ghost there leaving it.</summary>
		private void _setMatrix(Session s, MsgSetFightMatrixData d)
		{
			Role r = s.role;
			int[] open = { 0, 1, 15, 35 };
			Dictionary<int, int> m = new Dictionary<int, int>();
			List<StructMatrix> deploy = new List<StructMatrix>();
			foreach (StructMatrix x in d.MatrixInfo)
			{
				int f = x.RoleId == r.id ? 0 : x.RoleId;
				StructPetFightFlg pet = r.pets.Find(p => p.PetId == f);
				bool joins = pet != null && pet.FightFlg == 0 && x.FightIndex >= 1 && x.FightIndex <= 3 && r.level >= open[x.FightIndex]
					&& !r.pets.Exists(p => p.FightFlg == 1 && p.FightIndex != x.FightIndex && p.PetTemletId == pet.PetTemletId);
				if ((f == 0 || joins || (pet != null && pet.FightFlg == 1)) && x.MatrixPosition >= 1 && x.MatrixPosition <= 6 && !m.ContainsValue(x.MatrixPosition))
					m[f] = x.MatrixPosition;
				if (joins) deploy.Add(x);
			}
			bool ok = m.ContainsKey(0) && m.Count == d.MatrixInfo.Count;
			if (ok)
			{
				foreach (StructMatrix x in deploy)
					_setFight(null, new MsgSetFightPetData { FightFlg = 1, FightIndex = x.FightIndex, PetId = x.RoleId }, r);
				r.matrix = m;
			}
			s.send(SocketCommands.SET_GHOST_MATRIX, new MsgSetFightMatrixResult { Result = ok ? "TRUE" : "FALSE", ResultMsg = ok ? null : "阵型设置有误" });
			if (ok && deploy.Count > 0) _pushPower(s, r);
		}

		/// <summary>The wing; its skins are those CWingTemplete unlocks up to its level.</summary>
		private StructAllWingInfo _wing(Role r)
		{
			StructAllWingInfo w = new StructAllWingInfo { WingLevel = r.wingLevel, WingExp = r.wingExp, EquipWingSkinId = r.wingSkin };
			for (int l = 1; l <= r.wingLevel; l++)
				if (num(record("CWingTemplete", l), "actWingSkinId") > 0) w.WingSkins.Add(num(record("CWingTemplete", l), "actWingSkinId"));
			return w;
		}

		/// <summary>Feeds the wing: type 1 one feed item, type 2 ten; each gives the level's itemExp.</summary>
		private void _teaseWing(Session s, MsgTeaseWingData d)
		{
			Role r = s.role;
			Hashtable t = record("CWingTemplete", r.wingLevel);
			int n = d.TeaseType == 2 ? 10 : 1;
			string err = r.wingLevel >= num(t, "maxLevel") ? "翅膀已达最大等级" : !take(s, r, num(t, "eatItemId"), n) ? "七彩梳不足" : null;
			if (err == null)
			{
				r.wingExp += n * num(t, "itemExp");
				while (r.wingLevel < num(t, "maxLevel") && r.wingExp >= num(t, "wingExp"))
				{
					r.wingExp -= num(t, "wingExp");
					t = record("CWingTemplete", ++r.wingLevel);
				}
				if (r.wingLevel >= num(t, "maxLevel")) r.wingExp = 0;
			}
			s.send(SocketCommands.WING_TEASE, new MsgTeaseWingResult { Result = err == null ? "TRUE" : "FALSE", ResultMsg = err, WingInfo = _wing(r) });
		}

		private void _setWingSkin(Session s, MsgSetWingSkinData d)
		{
			bool ok = d.WingSkinId == 0 || _wing(s.role).WingSkins.Contains(d.WingSkinId);
			if (ok) s.role.wingSkin = d.WingSkinId;
			s.send(SocketCommands.WING_SET_SKIN, new MsgSetWingSkinResult { Result = ok ? "TRUE" : "FALSE", WingSkinId = s.role.wingSkin, ResultMsg = ok ? null : "该翅膀尚未解锁" });
		}
	}
}
