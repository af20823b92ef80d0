// The stand-in game server's shops (Get_SHOP_DATA 501, Get_SHOP_BUY_DATA 502, GET_SHOP_REFRESH_DATA 503) for every shop of
// table CShop (1 mall, 2 arena points, 3/4 forge, 5 guild contribution, 6 soul jade): each role's stock is drawn from the
// shop's CSellItem groups, drawn again at the shop's refresh hours or on a refresh (free ones first from CSystemConfig,
// then paid as CSystemExpend says; the mall's count is the VIP's goldShopRefresh). A lot is sold once, for its price.
using System;
using System.Collections;
using System.Collections.Generic;
using game.service.data;
using game.service.protocols;

namespace GameServer
{
	/// <summary>A currency the shops sell for: what the role has, and adding to it (with its push).</summary>
	public class Money
	{
		public string name;
		public Func<Role, int> have;
		public Action<Session, Role, int> add;
	}

	public class ShopState
	{
		public List<StructShopItemInfo> items = new List<StructShopItemInfo>();
		public int refreshCounts, freeUsed;
		public DateTime drawn, day;
	}

	public partial class Role
	{
		/// <summary>the role's stock and refreshes by shop id</summary>
		public Dictionary<int, ShopState> shops = new Dictionary<int, ShopState>();
	}

	public partial class Server
	{
		/// <summary>Currencies by money type: 0 yuanbao, 1 coin, 2 arena points, 3 smelt energy (熔铸值, the client asks for it
		/// again after a forge purchase), 5 soul jade; the guild module adds 4 (贡献值).</summary>
		public readonly Dictionary<int, Money> moneys = new Dictionary<int, Money>();
		private readonly Random m_shopRandom = new Random();

		private void _registerShop()
		{
			moneys[0] = new Money { name = "元宝", have = r => r.yuanBao, add = addGold };
			moneys[1] = new Money { name = "银币", have = r => r.coin, add = addCoin };
			moneys[2] = new Money { name = "竞技点", have = r => r.athleticPoint, add = (s, r, n) =>
			{
				r.athleticPoint += n;
				if (s != null) s.send(SocketCommands.SYNC_ARENA_POINT, new MsgSyncAthleticPointResult { Result = "TRUE", AthleticPoint = r.athleticPoint });
			} };
			moneys[3] = new Money { name = "熔铸值", have = r => r.energy, add = (s, r, n) => r.energy += n };
			moneys[5] = new Money { name = "魂玉", have = r => r.petSoul, add = addPetSoul };
			on<MsgGetShopData>(SocketCommands.Get_SHOP_DATA, (s, d) => s.send(SocketCommands.Get_SHOP_DATA, shopResult(s.role, d.ShopId)));
			on<MsgShopBuyData>(SocketCommands.Get_SHOP_BUY_DATA, _shopBuy);
			on<MsgShopRefreshData>(SocketCommands.GET_SHOP_REFRESH_DATA, _shopRefresh);
		}

		public Hashtable shopRecord(int shopId)
		{
			foreach (Hashtable rec in table("CShop").Values)
				if (num(rec, "shopId") == shopId) return rec;
			return null;
		}

		/// <summary>The CSystemExpend / CSystemConfig id of a shop's refresh (StoreModel.GetExpendIdByShopId; 35 the ghost shop).</summary>
		public static int shopExpendId(int shopId) { return shopId == 6 ? 35 : 29 + shopId; }

		/// <summary>The role's stock of a shop, drawn anew when a refresh hour has passed; null for a shop CShop lacks.</summary>
		public ShopState shop(Role r, int shopId)
		{
			Hashtable rec = shopRecord(shopId);
			if (rec == null || r == null) return null;
			ShopState st;
			if (!r.shops.TryGetValue(shopId, out st)) r.shops[shopId] = st = new ShopState();
			DateTime now = DateTime.Now, last = now.Date;
			for (int i = 1; i <= 4; i++)
			{
				TimeSpan t;
				if (TimeSpan.TryParse(rec["refreshTime" + i] + "", out t) && now.Date + t <= now && now.Date + t > last) last = now.Date + t;
			}
			if (st.day != now.Date) { st.day = now.Date; st.refreshCounts = st.freeUsed = 0; }
			if (st.drawn < last || st.items.Count == 0) _drawShop(st, rec);
			return st;
		}

		private void _drawShop(ShopState st, Hashtable rec)
		{
			st.items.Clear();
			st.drawn = DateTime.Now;
			for (int g = 1; g <= 7; g++)
			{
				int group = num(rec, "sellGroupId" + g);
				if (group == 0 || m_shopRandom.Next(10000) >= num(rec, "group" + g + "Odds")) continue;
				foreach (Hashtable it in table("CSellItem").Values)
				{
					if (num(it, "groupId") != group || num(it, "needRefreshCounts") > st.refreshCounts || m_shopRandom.Next(10000) >= num(it, "odds")) continue;
					int rebate = num(it, "rebate");
					st.items.Add(new StructShopItemInfo
					{
						Id = num(it, "id"), ItemTempletId = num(it, "itemTempletId"), ItemQuailty = num(it, "itemQuailty"), Level = num(it, "itemLevel"),
						ItemType = num(it, "itemType"), MoneyType = num(it, "moneyType"), Price = num(it, "price") * rebate / 100,
						Rebate = rebate < 100 ? rebate / 10 : 0, RemainCounts = num(it, "count"), Counts = num(it, "count")
					});
				}
			}
			st.items.Sort((a, b) => a.Id - b.Id);
		}

		private int _shopRefreshLimit(Role r, int shopId)
		{
			return shopId == 1 ? num(record("Cvip", r.vipLevel), "goldShopRefresh") : num(record("CSystemConfig", shopExpendId(shopId)), "canUseTimes");
		}

		private int _shopFreeLeft(ShopState st, int shopId)
		{
			return Math.Max(0, num(record("CSystemConfig", shopExpendId(shopId)), "freeTimes") - st.freeUsed);
		}

		public MsgGetShopResult shopResult(Role r, int shopId)
		{
			ShopState st = shop(r, shopId);
			if (st == null) return new MsgGetShopResult { Result = "FALSE", ShopId = shopId, ShopItems = new StructShopItems() };
			MsgGetShopResult res = new MsgGetShopResult
			{
				Result = "TRUE", ShopId = shopId, RefreshCounts = st.refreshCounts, CanUseFreeRefesh = _shopFreeLeft(st, shopId),
				CanUseRefesh = Math.Max(0, _shopRefreshLimit(r, shopId) - st.refreshCounts), ShopItems = new StructShopItems()
			};
			res.ShopItems.ShopItems.AddRange(st.items);
			return res;
		}

		/// <summary>The cost of the count-th use of CSystemExpend id (key: money type, or an item's template id), as StoreModel.GetExpendDic reckons it.</summary>
		public Dictionary<int, int> expend(int id, int count)
		{
			Dictionary<int, int> cost = new Dictionary<int, int>();
			Hashtable e = record("CSystemExpend", id);
			if (count <= 0 || e == null) return cost;
			int start = num(e, "expendAddStartTimes"), step = num(e, "expendAddBaseTime");
			if (count > start && start > 0 && step > 0)
			{
				int n = (count - start) / step + 1;
				if (num(e, "expendAddBase1") > 0) cost[num(e, "expendType1")] = num(e, "expendValue1") + n * num(e, "expendAddBase1");
				if (num(e, "expendAddBase2") > 0 && !cost.ContainsKey(num(e, "expendType2"))) cost[num(e, "expendType2")] = num(e, "expendValue2") + n * num(e, "expendAddBase2");
				if (num(e, "expendItemNumBase") > 0 && record("CEquipment", num(e, "expendItemId")) != null) cost[num(e, "expendItemId")] = num(e, "expendItemNumBase") + n * num(e, "expendAddItemBase");
			}
			else
			{
				if (num(e, "expendValue1") > 0) cost[num(e, "expendType1")] = num(e, "expendValue1");
				if (num(e, "expendValue2") > 0 && !cost.ContainsKey(num(e, "expendType2"))) cost[num(e, "expendType2")] = num(e, "expendValue2");
				if (num(e, "expendItemNumBase") > 0 && !cost.ContainsKey(num(e, "expendItemId"))) cost[num(e, "expendItemId")] = num(e, "expendItemNumBase");
			}
			return cost;
		}

		/// <summary>Takes a cost (money types and items) from the role; the refusal message if it has too little, null when paid.</summary>
		public string pay(Session s, Role r, Dictionary<int, int> cost)
		{
			foreach (KeyValuePair<int, int> c in cost)
			{
				Money m;
				if (moneys.TryGetValue(c.Key, out m) && m.have(r) < c.Value) return m.name + "不足";
				if (m == null && (c.Key < 100 || count(r, c.Key) < c.Value)) return (c.Key < 100 ? "货币" : (record("CEquipment", c.Key) ?? new Hashtable())["name"]) + "不足";
			}
			foreach (KeyValuePair<int, int> c in cost)
				if (moneys.ContainsKey(c.Key)) moneys[c.Key].add(s, r, -c.Value);
				else take(s, r, c.Key, c.Value);
			return null;
		}

		private void _shopBuy(Session s, MsgShopBuyData d)
		{
			MsgShopBuyResult res = new MsgShopBuyResult { Result = "FALSE", ShopId = d.ShopId };
			ShopState st = shop(s.role, d.ShopId);
			StructShopItemInfo it = st == null ? null : st.items.Find(i => i.Id == d.ShopItemId);
			int equips = s.role == null ? 0 : s.role.items.FindAll(i => num(record("CEquipment", i.ItemTempletId), "type") == 1).Count;
			if (it == null) res.ResultMsg = "商品不存在";
			else if (it.RemainCounts <= 0) res.ResultMsg = "该商品已售完";
			else if (it.ItemType == 1 && equips + it.RemainCounts > s.role.packSize) res.ResultMsg = "背包空间不足";
			else if ((res.ResultMsg = pay(s, s.role, new Dictionary<int, int> { { it.MoneyType, it.Price } })) == null)
			{
				if (it.ItemType == 1)
				{
					MsgSysPackChangeResult change = new MsgSysPackChangeResult();
					for (int n = 0; n < it.RemainCounts; n++)
					{
						SturctItemInfo i = newItem(s.role, it.ItemTempletId, 1);
						i.ItemQulity = it.ItemQuailty;
						s.role.items.Add(i);
						change.NewItemInfos.Add(i);
					}
					sync(s, change);
				}
				else give(s, s.role, it.ItemTempletId, it.RemainCounts);
				it.RemainCounts = 0;
				res.Result = "TRUE";
			}
			s.send(SocketCommands.Get_SHOP_BUY_DATA, res);
		}

		private void _shopRefresh(Session s, MsgShopRefreshData d)
		{
			MsgShopRefreshResult res = new MsgShopRefreshResult { Result = "FALSE", ShopId = d.ShopId };
			ShopState st = shop(s.role, d.ShopId);
			if (st == null) res.ResultMsg = "商店不存在";
			else if (_shopFreeLeft(st, d.ShopId) > 0) st.freeUsed++;
			else if (st.refreshCounts >= _shopRefreshLimit(s.role, d.ShopId)) res.ResultMsg = "今日刷新次数已经用完";
			else if ((res.ResultMsg = pay(s, s.role, expend(shopExpendId(d.ShopId), st.refreshCounts + 1))) == null) st.refreshCounts++;
			if (st != null && res.ResultMsg == null)
			{
				_drawShop(st, shopRecord(d.ShopId));
				res.Result = "TRUE";
			}
			s.send(SocketCommands.GET_SHOP_REFRESH_DATA, res);
		}
	}
}
