// The stand-in game server's shared economy: the role's money, exp and bag, with the pushes that
// keep the client's top bar and bag in step (ROLE_GOLD 110, ROLE_COIN 109, ROLE_PETSOUL 118,
// ROLE_EXP 108, ROLE_LEVEL 112, ROLE_POWER 111, SYNC_BAGITEM 138).
using System.Collections;
using System.Collections.Generic;
using game.service.data;
using game.service.protocols;

namespace GameServer
{
	public partial class Role
	{
		/// <summary>the bag</summary>
		public List<SturctItemInfo> items = new List<SturctItemInfo>();
		/// <summary>worn equipment by fighter: 0 the role itself, else the ghost's PetId; Position is the slot</summary>
		public Dictionary<int, List<SturctItemInfo>> worn = new Dictionary<int, List<SturctItemInfo>>();
		/// <summary>the role's ghosts (元神)</summary>
		public List<StructPetFightFlg> pets = new List<StructPetFightFlg>();
		public int packSize;
		public int lastItemId;
	}

	public partial class Server
	{
		private void _seedRoleBag(Role r)
		{
			r.packSize = seed("packSize");
			foreach (Hashtable it in seedList("items"))
				give(null, r, num(it, "id"), System.Math.Max(1, num(it, "count")));
		}

		public void addGold(Session s, Role r, int delta)
		{
			r.yuanBao += delta;
			if (s != null) s.send(SocketCommands.ROLE_GOLD, new MsgSyncRoleGoldResult { Gold = r.yuanBao });
		}

		public void addCoin(Session s, Role r, int delta)
		{
			r.coin += delta;
			if (s != null) s.send(SocketCommands.ROLE_COIN, new MsgSyncRoleCoinResult { Coin = r.coin });
		}

		public void addPetSoul(Session s, Role r, int delta)
		{
			r.petSoul += delta;
			if (s != null) s.send(SocketCommands.ROLE_PETSOUL, new MsgSyncPetSoulResult { PetSoul = r.petSoul });
		}

		/// <summary>Adds exp; each full level raises the level (at most the last level of CRoleUpgradeExp).</summary>
		public void addExp(Session s, Role r, int exp)
		{
			int level = r.level;
			r.exp += exp;
			while (r.exp >= maxExp(r) && record("CRoleUpgradeExp", r.level + 1) != null)
			{
				r.exp -= maxExp(r);
				r.level++;
			}
			if (s == null) return;
			if (r.level != level)
			{
				s.send(SocketCommands.ROLE_LEVEL, new MsgSyncRoleLevelResult { Level = r.level });
				s.send(SocketCommands.ROLE_POWER, new MsgSyncRoleFightPowerResult { FightPower = fightPower(r) });
			}
			s.send(SocketCommands.ROLE_EXP, new MsgSyncRoleExpResult { Exp = r.exp, MaxExp = maxExp(r) });
		}

		/// <summary>A new piece or stack of config item templateId (table CEquipment), not yet in any bag.</summary>
		public SturctItemInfo newItem(Role r, int templateId, int count)
		{
			Hashtable t = record("CEquipment", templateId);
			return equip(new SturctItemInfo
			{
				ItemId = ++r.lastItemId, ItemTempletId = templateId, ItemStack = count, ItemQulity = num(t, "baseQuality"),
				Attribute = new StructEquipAttribute()
			});
		}

		public int maxStack(int templateId) { return System.Math.Max(1, num(record("CEquipment", templateId), "maxstack")); }

		public SturctItemInfo item(Role r, int itemId) { return r.items.Find(i => i.ItemId == itemId); }

		/// <summary>A piece in the bag or worn by any fighter of the role.</summary>
		public SturctItemInfo findItem(Role r, int itemId)
		{
			SturctItemInfo found = item(r, itemId);
			foreach (List<SturctItemInfo> list in r.worn.Values)
				found = found ?? list.Find(i => i.ItemId == itemId);
			return found;
		}

		public int count(Role r, int templateId)
		{
			int n = 0;
			foreach (SturctItemInfo i in r.items) if (i.ItemTempletId == templateId) n += i.ItemStack;
			return n;
		}

		/// <summary>Puts count of templateId into the bag (onto stacks first) and pushes the change.</summary>
		public void give(Session s, Role r, int templateId, int count)
		{
			MsgSysPackChangeResult change = new MsgSysPackChangeResult();
			int max = maxStack(templateId);
			foreach (SturctItemInfo i in r.items)
				if (count > 0 && i.ItemTempletId == templateId && i.ItemStack < max)
				{
					int n = System.Math.Min(count, max - i.ItemStack);
					i.ItemStack += n;
					count -= n;
					change.ItemInfos.Add(i);
				}
			while (count > 0)
			{
				SturctItemInfo i = newItem(r, templateId, System.Math.Min(count, max));
				count -= i.ItemStack;
				r.items.Add(i);
				change.NewItemInfos.Add(i);
			}
			sync(s, change);
		}

		/// <summary>Takes count of templateId out of the bag; false (and nothing taken) if the bag holds fewer.</summary>
		public bool take(Session s, Role r, int templateId, int count)
		{
			if (this.count(r, templateId) < count) return false;
			MsgSysPackChangeResult change = new MsgSysPackChangeResult();
			foreach (SturctItemInfo i in r.items.ToArray())
				if (count > 0 && i.ItemTempletId == templateId)
				{
					int n = System.Math.Min(count, i.ItemStack);
					count -= n;
					_takeFrom(r, i, n, change);
				}
			sync(s, change);
			return true;
		}

		/// <summary>Takes count from the bag entry itemId; false if there is no such entry or it holds fewer.</summary>
		public bool takeItem(Session s, Role r, int itemId, int count)
		{
			SturctItemInfo i = item(r, itemId);
			if (i == null || i.ItemStack < count) return false;
			MsgSysPackChangeResult change = new MsgSysPackChangeResult();
			_takeFrom(r, i, count, change);
			sync(s, change);
			return true;
		}

		private static void _takeFrom(Role r, SturctItemInfo i, int n, MsgSysPackChangeResult change)
		{
			i.ItemStack -= n;
			if (i.ItemStack > 0)
				change.ItemInfos.Add(i);
			else
			{
				r.items.Remove(i);
				change.ItemIds.Add(i.ItemId);
			}
		}

		/// <summary>Pushes a bag change (SYNC_BAGITEM).</summary>
		public void sync(Session s, MsgSysPackChangeResult change)
		{
			if (s != null && (change.ItemIds.Count + change.ItemInfos.Count + change.NewItemInfos.Count) > 0)
				s.send(SocketCommands.SYNC_BAGITEM, change);
		}

		/// <summary>The session of a role that is in the game, or null.</summary>
		public Session sessionOf(Role r)
		{
			return online.Find(s => s.role == r);
		}
	}
}
