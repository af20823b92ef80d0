// The stand-in game server's equipment: a piece's attributes, strengthening (STRENGTHEN_EQUIP 212), blessing
// (EQUIP_WISH 221), smelting (EQUIP_RONGHE 216, smelt energy GET_RONGLIAN_VALUE 113), the god-item lottery paid
// with smelt energy (ENERGYLOTTERY_DATA 220), devouring into a god piece (GOD_EAT_DATA 217), inheriting a god
// attribute (GOD_INHERIT_DATA 218) and transferring strengthen levels (EQUIP_QHCC_DATA 219).
using System;
using System.Collections;
using System.Collections.Generic;
using game.service.data;
using game.service.protocols;

namespace GameServer
{
	public partial class Role
	{
		/// <summary>smelt energy (熔铸值)</summary>
		public int energy;
	}

	public partial class Server
	{
		/// <summary>the dice of strengthening, blessing, smelting and the lottery: Next(n) in [0, n)</summary>
		public Random luck = new Random();
		/// <summary>CEquipment's base fields in the order EquipModel.GetEquipMainAttByTabel reads them, with the type the role's stats give each</summary>
		private static readonly string[] MAIN_FIELDS = { "basePhysicalAttack", "baseMagicAttack", "baseScAttack", "basePhysicalDefense", "baseMagicDefense",
			"baseHpAdditional", "baseMpAdditional", "baseHitAdditional", "baseCritAdditional", "baseBlockAdditional", "baseDodgeAdditional", "baseFightSpeed" };
		private static readonly int[] MAIN_TYPES = { 3, 7, 5, 4, 6, 1, 2, 8, 10, 11, 9, 12 };
		/// <summary>强化石, given back for the strengthen levels of used-up pieces</summary>
		private const int STONE = 500001;

		private void _registerEquip()
		{
			on<MsgStrengthenItemData>(SocketCommands.STRENGTHEN_EQUIP, _strengthen);
			on<MsgEqiupWishData>(SocketCommands.EQUIP_WISH, _wish);
			on<MsgGetRoleEnergyData>(SocketCommands.GET_RONGLIAN_VALUE, (s, d) => s.send(SocketCommands.GET_RONGLIAN_VALUE, new MsgGetRoleEnergyResult { Result = "TRUE", Energy = s.role.energy }));
			on<MsgCompoundItemData>(SocketCommands.EQUIP_RONGHE, _smelt);
			on<MsgEnergyLotteryData>(SocketCommands.ENERGYLOTTERY_DATA, _lottery);
			on<MsgGodEatData>(SocketCommands.GOD_EAT_DATA, _godEat);
			on<MsgGodInheritData>(SocketCommands.GOD_INHERIT_DATA, _godInherit);
			on<MsgStrengthenInheritData>(SocketCommands.EQUIP_QHCC_DATA, _strengthenInherit);
		}

		/// <summary>The god pieces of seed.json's "godItems" ({id}), worn by each new role in their body type's slot.</summary>
		private void _seedRoleEquip(Role r)
		{
			List<SturctItemInfo> worn;
			if (!r.worn.TryGetValue(0, out worn)) r.worn[0] = worn = new List<SturctItemInfo>();
			foreach (Hashtable it in seedList("godItems"))
			{
				SturctItemInfo i = equip(newItem(r, num(it, "id"), 1));
				makeGod(i, 1);
				i.Position = num(record("CEquipment", i.ItemTempletId), "bodyType");
				worn.Add(i);
			}
		}

		/// <summary>Gives an equipment piece its attributes if it has none yet: the main attribute from its CEquipment base
		/// values, quality-1 addition attributes from CAttibuteGroup of its attributeGroupId, its fight power. Items stay as they are.</summary>
		public SturctItemInfo equip(SturctItemInfo i)
		{
			Hashtable t = record("CEquipment", i.ItemTempletId);
			if (num(t, "type") != 1 || i.Attribute.BaseAttribute.Count > 0) return i;
			for (int k = 0; k < MAIN_FIELDS.Length && i.Attribute.BaseAttribute.Count == 0; k++)
				if (num(t, MAIN_FIELDS[k]) > 0 || num(t, MAIN_FIELDS[k] + "Max") > 0)
				{
					int min = num(t, MAIN_FIELDS[k]), max = Math.Max(min, num(t, MAIN_FIELDS[k] + "Max"));
					i.Attribute.BaseAttribute.Add(new StructAttribute { Type = MAIN_TYPES[k], MinValue = min, MaxValue = max, MinTempletValue = min, MaxTempletValue = max, HaveTwoValue = max > min ? 1 : 0 });
				}
			foreach (Hashtable g in table("CAttibuteGroup").Values)
				if (num(g, "groupId") == num(t, "attributeGroupId") && i.Attribute.AdditionAttribute.Count < i.ItemQulity - 1)
					i.Attribute.AdditionAttribute.Add(new StructAttribute { Type = num(g, "attributeType"), MinValue = num(g, "attributeValue"), MaxValue = num(g, "attributeValue"), MinTempletValue = num(g, "attributeValue"), MaxTempletValue = num(g, "attributeValueMax") });
			_power(i);
			return i;
		}

		/// <summary>Makes a piece a god piece (神器) with the god attribute of its body type at level (CGodProperty 1000 + bodyType × 100 + level).</summary>
		public void makeGod(SturctItemInfo i, int level)
		{
			Hashtable g = record("CGodProperty", 1000 + num(record("CEquipment", i.ItemTempletId), "bodyType") * 100 + level);
			i.ItemGodFlg = 1;
			i.Attribute.GodProperty = new StructGodProperty { Level = level, Type = num(g, "godType"), Value = num(g, "godValue"), LevelUpExp = num(g, "godExp"), Exp = i.Attribute.GodProperty == null ? 0 : i.Attribute.GodProperty.Exp };
			_power(i);
		}

		private void _power(SturctItemInfo i)
		{
			int p = 0;
			foreach (StructAttribute a in i.Attribute.BaseAttribute) p += a.MinValue * (a.Type == 3 || a.Type == 5 || a.Type == 7 ? 8 : 4);
			foreach (StructAttribute a in i.Attribute.AdditionAttribute) p += a.MinValue * 2;
			i.ItemFightPower = p + (i.ItemGodFlg == 1 ? i.Attribute.GodProperty.Value * 20 : 0);
		}

		/// <summary>Sets a piece's strengthen level and its main attribute: each level k adds the base value × CItemStrengthen percent (at least 1).</summary>
		public void strengthenTo(SturctItemInfo i, int level)
		{
			int equipLevel = num(record("CEquipment", i.ItemTempletId), "levelRequire");
			i.ItemStreng = level;
			foreach (StructAttribute a in i.Attribute.BaseAttribute)
			{
				a.MinValue = a.MinTempletValue;
				a.MaxValue = a.MaxTempletValue;
				for (int k = 1; k <= level; k++)
				{
					int pct = num(record("CItemStrengthen", 10000000 + equipLevel * 1000 + k), "percent");
					a.MinValue += Math.Max(1, a.MinTempletValue * pct / 100);
					a.MaxValue += Math.Max(1, a.MaxTempletValue * pct / 100);
				}
			}
			_power(i);
		}

		/// <summary>Pushes a changed piece: in the bag by SYNC_BAGITEM; a worn piece reaches the client by the role's own refresh.</summary>
		private void _changed(Session s, Role r, SturctItemInfo i)
		{
			if (item(r, i.ItemId) != null) sync(s, new MsgSysPackChangeResult { ItemInfos = { i } });
		}

		private void _strengthen(Session s, MsgStrengthenItemData d)
		{
			Role r = s.role;
			SturctItemInfo i = findItem(r, d.ItemId);
			Hashtable t = i == null ? null : record("CEquipment", i.ItemTempletId), cost = i == null ? null : record("CStrengthenExpend", i.ItemStreng + 1);
			MsgStrengthenItemResult res = new MsgStrengthenItemResult { Result = "FALSE" };
			int coins = (int)(num(t, "strengthenbase") * 0.083f * num(cost, "levelItemNumMultiple"));
			int stones = num(cost, "levelItemNumMultiple") * num(t, "strengthenbase") / 10000;
			if (i == null || num(t, "type") != 1)
				res.ResultMsg = "装备不存在";
			else if (i.ItemStreng >= num(t, "strengthenlevelmax") || cost == null)
				res.ResultMsg = "已达强化等级上限";
			else if (r.coin < coins)
				res.ResultMsg = "银币不足！";
			else if (count(r, num(cost, "expendItemId")) < stones)
				res.ResultMsg = "强化石不足！";
			else
			{
				addCoin(s, r, -coins);
				take(s, r, num(cost, "expendItemId"), stones);
				res.Result = "TRUE";
				taskEvent(r, TASK_STRENGTHEN, 1);
				if (luck.Next(10000) < num(cost, "probSuccees") + num(cost, "probFaildAdd") * i.ItemStrengFailedTime)
				{
					res.StrengResult = 1;
					i.ItemStrengFailedTime = 0;
					strengthenTo(i, i.ItemStreng + 1);
					_changed(s, r, i);
				}
				else
					i.ItemStrengFailedTime++; // the window counts the failure itself
				res.EquipmentInfo = i;
			}
			s.send(SocketCommands.STRENGTHEN_EQUIP, res);
		}

		/// <summary>Blessing slot p (EquipBlessWindow): CEquipWish of the piece's level, wishMoney(p+1) silver as the window shows
		/// it (again for a new roll), the last slot also one 祝福石; the slot before must be active.</summary>
		private void _wish(Session s, MsgEqiupWishData d)
		{
			Role r = s.role;
			SturctItemInfo i = findItem(r, d.ItemId);
			Hashtable w = i == null ? null : record("CEquipWish", num(record("CEquipment", i.ItemTempletId), "levelRequire"));
			MsgEqiupWishResult res = new MsgEqiupWishResult { Result = "FALSE" };
			int p = d.WishPosition, n = p + 1;
			while (i != null && i.ItemWishValues.Count < 4) i.ItemWishValues.Add(0);
			int coins = num(w, "wishMoney" + n), stones = p == 3 ? 1 : 0;
			if (w == null || p < 0 || p > 3)
				res.ResultMsg = "该装备不能祝福";
			else if (p > 0 && i.ItemWishValues[p - 1] == 0)
				res.ResultMsg = "请先激活上一个祝福";
			else if (r.coin < coins)
				res.ResultMsg = "银币不足！";
			else if (count(r, num(w, "wishItem4")) < stones)
				res.ResultMsg = "道具不足";
			else
			{
				addCoin(s, r, -coins);
				take(s, r, num(w, "wishItem4"), stones);
				i.ItemWishValues[p] = num(w, "wishMinValue" + n) + luck.Next(num(w, "wishMaxValue" + n) - num(w, "wishMinValue" + n) + 1);
				res.Result = "TRUE";
				res.EquipmentInfo = i;
				_changed(s, r, i);
			}
			s.send(SocketCommands.EQUIP_WISH, res);
		}

		/// <summary>Smelting (EquipCastWindow): the first id is the main piece, the others are used up. The success rate is the
		/// client's: per material 20 - (main level - its level) × 0.6 + (its quality - main quality - 1) × 6, 0..100. Success raises
		/// the main piece's quality (past 5 it becomes a god piece). Each material gives its sell price / 10 smelt energy and back
		/// the stones of its strengthen levels.</summary>
		private void _smelt(Session s, MsgCompoundItemData d)
		{
			Role r = s.role;
			SturctItemInfo main = d.ItemIdList.Count > 1 ? findItem(r, d.ItemIdList[0]) : null;
			List<SturctItemInfo> stuff = d.ItemIdList.GetRange(1, Math.Max(0, d.ItemIdList.Count - 1)).ConvertAll(id => item(r, id));
			MsgCompoundItemResult res = new MsgCompoundItemResult { Result = "FALSE" };
			if (main == null || main.ItemGodFlg == 1 && main.ItemQulity >= 5 || stuff.Exists(m => m == null || m == main || m.ItemGodFlg == 1 || num(record("CEquipment", m.ItemTempletId), "type") != 1))
			{
				s.send(SocketCommands.EQUIP_RONGHE, res);
				return;
			}
			int rate = 0, mainLevel = num(record("CEquipment", main.ItemTempletId), "levelRequire");
			foreach (SturctItemInfo m in stuff)
			{
				Hashtable t = record("CEquipment", m.ItemTempletId);
				rate += 20 - (int)((mainLevel - num(t, "levelRequire")) * 0.6f) + (m.ItemQulity - main.ItemQulity - 1) * 6;
				res.GetEnergy += num(t, "buyingRateCoin") / 10;
				for (int k = 1; k <= m.ItemStreng; k++) res.StrengthenItems += num(record("CStrengthenExpend", k), "levelItemNumMultiple") * num(t, "strengthenbase") / 10000;
				takeItem(s, r, m.ItemId, 1);
			}
			if (luck.Next(100) < Math.Max(0, Math.Min(100, rate)))
			{
				if (main.ItemQulity < 5) main.ItemQulity++;
				else makeGod(main, 1);
				_changed(s, r, main);
			}
			if (res.StrengthenItems > 0) give(s, r, STONE, res.StrengthenItems);
			r.energy += res.GetEnergy;
			res.Energy = r.energy;
			res.EquipmentInfo = main;
			res.Result = "TRUE";
			s.send(SocketCommands.EQUIP_RONGHE, res);
		}

		/// <summary>The god-item lottery (GodConvertWindow): type 0 draws once from CEnergySystem's normalDropGroup, type 1 ten
		/// times (nine normal, one special), paid with smelt energy by the role's level.</summary>
		private void _lottery(Session s, MsgEnergyLotteryData d)
		{
			Role r = s.role;
			Hashtable e = record("CEnergySystem", r.level);
			int cost = num(e, d.LotteryType == 0 ? "oneTimeEnergy" : "tenTimeEnergy");
			MsgEnergyLotteryResult res = new MsgEnergyLotteryResult { Result = "FALSE" };
			if (e == null || r.energy < cost)
				res.ResultMsg = "熔铸值不足";
			else
			{
				r.energy -= cost;
				for (int k = 0; k < (d.LotteryType == 0 ? 1 : 10); k++)
				{
					Hashtable loot = _draw(num(e, k == 9 ? "specialDropGroup" : "normalDropGroup"));
					res.LootInfo.Add(new StructLootInfo { ItemId = num(loot, "itemId"), ItemQuality = num(loot, "itemQuality"), ItemCount = num(loot, "itemNum") });
					give(s, r, num(loot, "itemId"), num(loot, "itemNum"));
				}
				res.Result = "TRUE";
			}
			s.send(SocketCommands.ENERGYLOTTERY_DATA, res);
		}

		/// <summary>One CLoot record of a loot group, by its odds.</summary>
		private Hashtable _draw(int group)
		{
			List<Hashtable> recs = new List<Hashtable>();
			int sum = 0;
			foreach (Hashtable l in table("CLoot").Values) if (num(l, "lootGroupId") == group) { recs.Add(l); sum += num(l, "odds"); }
			recs.Sort((a, b) => num(a, "id") - num(b, "id"));
			int roll = luck.Next(Math.Max(1, sum));
			foreach (Hashtable l in recs) if ((roll -= num(l, "odds")) < 0) return l;
			return recs.Count > 0 ? recs[0] : null;
		}

		/// <summary>Devouring (EquipmentGodDevourWindow): each material (one of a stack) gives god exp as the window counts it
		/// (万能碎片 5, 装备洗炼石 10, 精华洗炼石 20, a god piece 1) and back the stones of its strengthen levels.</summary>
		private void _godEat(Session s, MsgGodEatData d)
		{
			Role r = s.role;
			SturctItemInfo god = findItem(r, d.GodItemId);
			MsgGodEatResult res = new MsgGodEatResult { Result = "FALSE" };
			if (god == null || god.ItemGodFlg != 1)
				res.ResultMsg = "只有神器可以吞噬";
			else if (d.ItemIdList.Count == 0 || d.ItemIdList.Exists(id => item(r, id) == null || id == god.ItemId))
				res.ResultMsg = "请选择装备！！";
			else
			{
				StructGodProperty g = god.Attribute.GodProperty;
				foreach (int id in d.ItemIdList)
				{
					SturctItemInfo m = item(r, id);
					g.Exp += m.ItemTempletId == 500071 ? 5 : m.ItemTempletId == 500072 ? 10 : m.ItemTempletId == 500073 ? 20 : 1;
					for (int k = 1; k <= m.ItemStreng; k++) res.StrengthenItems += num(record("CStrengthenExpend", k), "levelItemNumMultiple") * num(record("CEquipment", m.ItemTempletId), "strengthenbase") / 10000;
					takeItem(s, r, id, 1);
				}
				int pos = num(record("CEquipment", god.ItemTempletId), "bodyType");
				while (g.LevelUpExp > 0 && g.Exp >= g.LevelUpExp && record("CGodProperty", 1000 + pos * 100 + g.Level + 1) != null)
				{
					g.Exp -= g.LevelUpExp;
					makeGod(god, g.Level + 1);
					g = god.Attribute.GodProperty;
				}
				if (res.StrengthenItems > 0) give(s, r, STONE, res.StrengthenItems);
				_changed(s, r, god);
				res.Result = "TRUE";
				res.EquipmentInfo = god;
			}
			s.send(SocketCommands.GOD_EAT_DATA, res);
		}

		/// <summary>神之传承: the god attribute moves to a non-god piece of the same body type, for its level × 10000 silver.</summary>
		private void _godInherit(Session s, MsgGodInheritData d)
		{
			Role r = s.role;
			SturctItemInfo from = findItem(r, d.InheritFromId), to = findItem(r, d.InheritToId);
			Hashtable tt = to == null ? null : record("CEquipment", to.ItemTempletId);
			int coins = num(tt, "levelRequire") * 10000;
			MsgGodInheritResult res = new MsgGodInheritResult { Result = "FALSE" };
			if (from == null || to == null || from == to || from.ItemGodFlg != 1 || to.ItemGodFlg == 1 || num(tt, "bodyType") != num(record("CEquipment", from.ItemTempletId), "bodyType"))
				res.ResultMsg = "这两件装备不能传承";
			else if (r.coin < coins)
				res.ResultMsg = "银币不足！";
			else
			{
				addCoin(s, r, -coins);
				to.ItemGodFlg = 1;
				to.Attribute.GodProperty = from.Attribute.GodProperty;
				from.ItemGodFlg = 0;
				from.Attribute.GodProperty = null;
				_power(from);
				_power(to);
				_changed(s, r, from);
				_changed(s, r, to);
				res.Result = "TRUE";
				res.InheritFromItem = from;
				res.InheritToItem = to;
			}
			s.send(SocketCommands.GOD_INHERIT_DATA, res);
		}

		/// <summary>强化传承 (EquipQhccWindow's formula): the target gets the source's strengthen level less 10% + 1% per level of
		/// difference when it is of a higher level, one less at the same level, else as much as its maximum allows; the source
		/// drops to 0. Costs 10000 + 10000 × level × (target's level / 10) silver.</summary>
		private void _strengthenInherit(Session s, MsgStrengthenInheritData d)
		{
			Role r = s.role;
			SturctItemInfo from = findItem(r, d.InheritFromId), to = findItem(r, d.InheritToId);
			Hashtable tf = from == null ? null : record("CEquipment", from.ItemTempletId), tt = to == null ? null : record("CEquipment", to.ItemTempletId);
			MsgStrengthenInheritResult res = new MsgStrengthenInheritResult { Result = "FALSE" };
			if (from == null || to == null || from == to || to.ItemStreng != 0 || from.ItemStreng == 0 || num(tt, "bodyType") != num(tf, "bodyType"))
			{
				res.ResultMsg = "这两件装备不能传承";
				s.send(SocketCommands.EQUIP_QHCC_DATA, res);
				return;
			}
			int coins = 10000 + 10000 * from.ItemStreng * (num(tt, "levelRequire") / 10), toLevel = num(tt, "levelRequire"), fromLevel = num(tf, "levelRequire");
			int level = toLevel > fromLevel ? (int)Math.Round(from.ItemStreng * (1 - (0.1f + (toLevel - fromLevel) * 0.01f)), MidpointRounding.ToEven)
				: toLevel == fromLevel ? from.ItemStreng - 1 : Math.Min(from.ItemStreng, num(tt, "strengthenlevelmax"));
			if (r.coin < coins)
				res.ResultMsg = "银币不足！";
			else if (level <= 0)
				res.ResultMsg = "传承后强化等级为0，无需传承";
			else
			{
				addCoin(s, r, -coins);
				strengthenTo(to, level);
				strengthenTo(from, 0);
				_changed(s, r, from);
				_changed(s, r, to);
				res.Result = "TRUE";
				res.InheritToItem = to;
			}
			s.send(SocketCommands.EQUIP_QHCC_DATA, res);
		}
	}
}
