// The stand-in game server's ghost (元神) and god-beast module: the ghost list and details (703, 701),
// deploying (702), decomposing (705), summoning (704), composing from fragments (706), raising the rank
// of a ghost or the role (707, 137) and the god beasts (2200, 2201). The soul-jade shop is shop 6 of Shop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using game.service.data;
using game.service.protocols;

namespace GameServer
{
	public partial class Role
	{
		public int lastPetId;
		/// <summary>god beast levels and exp by type 1-4 (青龙, 白虎, 朱雀, 玄武)</summary>
		public int[] beastLevel = { 0, 1, 1, 1, 1 }, beastExp = new int[5];
	}

	public partial class Server
	{
		private void _registerGhost()
		{
			on<MsgQueryPetFightFlgData>(SocketCommands.GET_GHOSTS_LIST, (s, d) => _sendGhosts(s));
			on<MsgGetPetInfoData>(SocketCommands.GET_GHOST_INFO, (s, d) => { if (s.role.pets.Exists(p => p.PetId == d.PetId)) s.send(SocketCommands.GET_GHOST_INFO, stats(s.role, d.PetId)); });
			on<MsgSetFightPetData>(SocketCommands.SET_GHOST_FIGHT, _setFight);
			on<MsgResolvePetData>(SocketCommands.GHOST_RESOLVE, _resolve);
			on<MsgPetExtractData>(SocketCommands.GHOST_EXTRACT, _extract);
			on<MsgPetComposeData>(SocketCommands.GHOST_COMPOSE_DATA, _compose);
			on<MsgPetCyUpData>(SocketCommands.GHOST_CYUP_DATA, _petCyUp);
			on<MsgRoleCyUpData>(SocketCommands.ROLE_CYUP_DATA, _roleCyUp);
			on<MsgGetGodBeastData>(SocketCommands.GET_GODBEAST_DATA, (s, d) => s.send(SocketCommands.GET_GODBEAST_DATA, new MsgGetGodBeastResult { Result = "TRUE", GodBeast = _beasts(s.role) }));
			on<MsgGetGodBeastEatData>(SocketCommands.GET_GODBEAST_EAT_DATA, _eatGems);
		}

		private void _seedRoleGhost(Role r)
		{
			foreach (object id in seedList("pets")) addPet(r, Convert.ToInt32(id));
		}

		/// <summary>A new ghost of template templetId, at the role's level, not deployed.</summary>
		public StructPetFightFlg addPet(Role r, int templetId)
		{
			StructPetFightFlg p = new StructPetFightFlg { PetId = ++r.lastPetId, PetTemletId = templetId, Level = r.level, Quailty = num(record("CPetTemplate", templetId), "quality") };
			r.pets.Add(p);
			return p;
		}

		private void _sendGhosts(Session s)
		{
			MsgQueryPetFightFlgResult res = new MsgQueryPetFightFlgResult();
			foreach (StructPetFightFlg p in s.role.pets)
			{
				stats(s.role, p.PetId);
				res.PetFightFlgs.Add(p);
			}
			s.send(SocketCommands.GET_GHOSTS_LIST, res);
		}

		/// <summary>Deploys a ghost into slot 1-3 (open at levels 1/15/35); the ghost there leaves; one ghost per template.</summary>
		private void _setFight(Session s, MsgSetFightPetData d) { _setFight(s, d, s.role); }

		/// <returns>whether the ghost was deployed (the reply goes to s when given)</returns>
		private bool _setFight(Session s, MsgSetFightPetData d, Role r)
		{
			StructPetFightFlg pet = r.pets.Find(p => p.PetId == d.PetId);
			int[] open = { 0, 1, 15, 35 };
			bool ok = pet != null && d.FightFlg == 1 && d.FightIndex >= 1 && d.FightIndex <= 3 && r.level >= open[d.FightIndex]
				&& !r.pets.Exists(p => p.FightFlg == 1 && p.PetId != pet.PetId && p.FightIndex != d.FightIndex && p.PetTemletId == pet.PetTemletId);
			if (ok)
			{
				foreach (StructPetFightFlg p in r.pets)
					if (p.FightFlg == 1 && p.FightIndex == d.FightIndex) { p.FightFlg = 0; p.FightIndex = 0; }
				pet.FightFlg = 1;
				pet.FightIndex = d.FightIndex;
				taskEvent(r, TASK_GHOST_FIGHT, 1);
			}
			if (s == null) return ok;
			s.send(SocketCommands.SET_GHOST_FIGHT, new MsgSetFightPetResult { Result = ok ? "TRUE" : "FALSE" });
			if (ok) _pushPower(s, r);
			return ok;
		}

		/// <summary>Decomposes idle ghosts into soul jade (resolveGetPetSoul each); what they wore goes to the bag.</summary>
		private void _resolve(Session s, MsgResolvePetData d)
		{
			Role r = s.role;
			List<StructPetFightFlg> pets = r.pets.FindAll(p => d.PetList.Contains(p.PetId));
			string err = d.PetList.Count == 0 || pets.Count != d.PetList.Count ? "元神不存在" : pets.Exists(p => p.FightFlg == 1) ? "出战状态下不可以分解！" : null;
			int soul = 0;
			if (err == null)
				foreach (StructPetFightFlg p in pets)
				{
					soul += num(record("CPetTemplate", p.PetTemletId), "resolveGetPetSoul");
					foreach (SturctItemInfo i in worn(r, p.PetId).ToArray()) _toBag(s, r, r.worn[p.PetId], i);
					r.worn.Remove(p.PetId);
					r.pets.Remove(p);
				}
			s.send(SocketCommands.GHOST_RESOLVE, new MsgResolvePetResult { Result = err == null ? "TRUE" : "FALSE", ResultMsg = err, GetPetSoul = soul });
			if (soul > 0) addPetSoul(s, r, soul);
		}

		/// <summary>Summons once (free when CPetExtract's freeTimeInterval seconds have passed, else oneTimeExpendGold) or ten times (tenTimeExpendGold);
		/// each draw is one CLoot of the drop group of extractGroup, every tenth of extractGroupGold.</summary>
		private void _extract(Session s, MsgPetExtractData d)
		{
			Role r = s.role;
			Hashtable cfg = record("CPetExtract", 1);
			int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(), times = d.ExtractTimes == 10 ? 10 : 1;
			bool free = times == 1 && now - r.petFreeExtractTime >= num(cfg, "freeTimeInterval");
			int cost = free ? 0 : num(cfg, times == 10 ? "tenTimeExpendGold" : "oneTimeExpendGold");
			MsgPetExtractResult res = new MsgPetExtractResult { Result = "FALSE" };
			if (r.yuanBao < cost) res.ResultMsg = "元宝不足";
			else if (r.pets.Count + times > 120) res.ResultMsg = "元神数量已达上限";
			else
			{
				res.Result = "TRUE";
				if (free) r.petFreeExtractTime = now;
				if (cost > 0) addGold(s, r, -cost);
				for (int k = 0; k < times; k++)
				{
					int group = num(cfg, ++r.petExtractTimes % 10 == 0 ? "extractGroupGold" : "extractGroup");
					Hashtable loot = _loot(num(_find("CPetExtractDrop", x => num(x, "extractGroup") == group), "dropGroup"));
					if (num(loot, "petId") > 0) res.ExtractInfos.Add(new StructPetExtractInfo { PetTemletId = addPet(r, num(loot, "petId")).PetTemletId, Counts = 1 });
					else
					{
						give(s, r, num(loot, "itemId"), num(loot, "itemNum"));
						res.ExtractInfos.Add(new StructPetExtractInfo { ItemTempletId = num(loot, "itemId"), Counts = num(loot, "itemNum") });
					}
				}
			}
			res.PetFreeExtractTime = r.petFreeExtractTime;
			res.PetExtractTimes = r.petExtractTimes;
			s.send(SocketCommands.GHOST_EXTRACT, res);
		}

		private readonly Random m_random = new Random();

		/// <summary>One CLoot record of lootGroupId, drawn by its odds.</summary>
		private Hashtable _loot(int group)
		{
			List<Hashtable> recs = new List<Hashtable>();
			int total = 0;
			foreach (Hashtable x in table("CLoot").Values) if (num(x, "lootGroupId") == group) { recs.Add(x); total += num(x, "odds"); }
			recs.Sort((a, b) => num(a, "id") - num(b, "id"));
			int roll = m_random.Next(Math.Max(1, total));
			foreach (Hashtable x in recs) if ((roll -= num(x, "odds")) < 0) return x;
			return recs.Count > 0 ? recs[0] : null;
		}

		private Hashtable _find(string tableName, Predicate<Hashtable> match)
		{
			foreach (Hashtable x in table(tableName).Values) if (match(x)) return x;
			return null;
		}

		/// <summary>Composes a ghost from compoundNeedCounts of its fragment (compoundNeedItem).</summary>
		private void _compose(Session s, MsgPetComposeData d)
		{
			Role r = s.role;
			Hashtable t = record("CPetTemplate", d.PetTemletId);
			string err = num(t, "compoundNeedItem") == 0 ? "该元神不能合成" : r.pets.Count >= 120 ? "元神数量已达上限"
				: !take(s, r, num(t, "compoundNeedItem"), num(t, "compoundNeedCounts")) ? "碎片数量不足" : null;
			if (err == null) addPet(r, d.PetTemletId);
			s.send(SocketCommands.GHOST_COMPOSE_DATA, new MsgPetComposeResult { Result = err == null ? "TRUE" : "FALSE", ResultMsg = err });
		}

		/// <summary>Takes the rank-up costs of a CPetCy/CUserCy row (silver, items, idle ghosts of the template); the reason when short.</summary>
		private string _payCyUp(Session s, Role r, Hashtable cy, StructPetFightFlg pet)
		{
			List<StructPetFightFlg> mats = pet == null ? new List<StructPetFightFlg>() : r.pets.FindAll(p => p.PetTemletId == pet.PetTemletId && p.PetId != pet.PetId && p.FightFlg == 0);
			if (r.coin < num(cy, "cyUpNeedMoney")) return "银币不足";
			for (int k = 1; k <= 2; k++)
				if (count(r, num(cy, "cyUpNeedItem" + k)) < num(cy, "cyUpNeedItemCount" + k)) return "升品材料不足";
			if (mats.Count < num(cy, "cyUpNeedPetCount")) return "同名元神不足";
			addCoin(s, r, -num(cy, "cyUpNeedMoney"));
			for (int k = 1; k <= 2; k++)
				if (num(cy, "cyUpNeedItemCount" + k) > 0) take(s, r, num(cy, "cyUpNeedItem" + k), num(cy, "cyUpNeedItemCount" + k));
			for (int k = 0; k < num(cy, "cyUpNeedPetCount"); k++) r.pets.Remove(mats[k]);
			return null;
		}

		private void _petCyUp(Session s, MsgPetCyUpData d)
		{
			Role r = s.role;
			StructPetFightFlg pet = r.pets.Find(p => p.PetId == d.PetId);
			string err = pet == null ? "元神不存在" : record("CPetCy", pet.PetTemletId * 100 + pet.CyLevel + 1) == null ? "已经是最高品阶了"
				: _payCyUp(s, r, record("CPetCy", pet.PetTemletId * 100 + pet.CyLevel), pet);
			if (err == null) pet.CyLevel++;
			s.send(SocketCommands.GHOST_CYUP_DATA, new MsgPetCyUpResult { Result = err == null ? "TRUE" : "FALSE", ResultMsg = err, CyLevel = pet == null ? 0 : pet.CyLevel });
			if (err == null && pet.FightFlg == 1) _pushPower(s, r);
		}

		private void _roleCyUp(Session s, MsgRoleCyUpData d)
		{
			Role r = s.role;
			int id = r.profession * 10000 + r.cyLevel;
			string err = record("CUserCy", id + 1) == null ? "已经是最高品阶了" : _payCyUp(s, r, record("CUserCy", id), null);
			if (err == null) r.cyLevel++;
			s.send(SocketCommands.ROLE_CYUP_DATA, new MsgRoleCyUpResult { Result = err == null ? "TRUE" : "FALSE", ResultMsg = err, CyLevel = r.cyLevel });
			if (err == null) _pushPower(s, r);
		}

		// ---- god beasts ----
		private StructGodBeast _beast(Role r, int type)
		{
			Hashtable t = record("CGodBeast", type * 100 + r.beastLevel[type]);
			return new StructGodBeast
			{
				GodBeastType = type, Level = r.beastLevel[type], Exp = r.beastExp[type], LevelExp = Math.Max(1, num(t, "exp")),
				Attribute = new StructAttribute { Type = num(t, "attributeType"), HaveTwoValue = num(t, "haveTwoValue"), MinValue = num(t, "attributeMinValue"), MaxValue = num(t, "attributeMaxValue") }
			};
		}

		private StructRoleGodBeast _beasts(Role r)
		{
			return new StructRoleGodBeast { AzureDragon = _beast(r, 1), WhiteTiger = _beast(r, 2), VermilionBird = _beast(r, 3), BlackTortoise = _beast(r, 4) };
		}

		/// <summary>Feeds whole stacks of gems (CGodBeastItemExp of the beast's type or type 0) to a beast; each full level's exp raises its level.</summary>
		private void _eatGems(Session s, MsgGetGodBeastEatData d)
		{
			Role r = s.role;
			int type = d.EatGodBeast, exp = 0;
			List<SturctItemInfo> gems = new List<SturctItemInfo>();
			foreach (int id in d.EatItemList)
			{
				SturctItemInfo i = item(r, id);
				Hashtable g = i == null ? null : record("CGodBeastItemExp", i.ItemTempletId);
				if (g != null && (num(g, "godBeastType") == type || num(g, "godBeastType") == 0) && !gems.Contains(i)) { gems.Add(i); exp += num(g, "exp") * i.ItemStack; }
			}
			string err = type < 1 || type > 4 ? "神兽不存在" : gems.Count == 0 || gems.Count != d.EatItemList.Count ? "请选择宝石，进行吞噬进阶！"
				: record("CGodBeast", type * 100 + r.beastLevel[type] + 1) == null ? "神兽已达最高等级" : null;
			if (err == null)
			{
				foreach (SturctItemInfo i in gems) takeItem(s, r, i.ItemId, i.ItemStack);
				r.beastExp[type] += exp;
				while (record("CGodBeast", type * 100 + r.beastLevel[type] + 1) != null && r.beastExp[type] >= _beast(r, type).LevelExp)
				{
					r.beastExp[type] -= _beast(r, type).LevelExp;
					r.beastLevel[type]++;
				}
			}
			s.send(SocketCommands.GET_GODBEAST_EAT_DATA, new MsgGetGodBeastEatResult { Result = err == null ? "TRUE" : "FALSE", ResultMsg = err, GodBeast = type >= 1 && type <= 4 ? _beast(r, type) : null });
		}
	}
}
