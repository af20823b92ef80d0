// The stand-in game server's bag: the bag's content (BAG_INFO 204), selling (SELL_ITEM 211), expanding the bag
// (BAG_EXTENDPACKAGE_DATA 504) and buying silver coins with yuanbao (BUY_COIN_DATA 505).
using System;
using System.Collections;
using System.Collections.Generic;
using game.service.data;
using game.service.protocols;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>yuanbao one expansion of the bag costs, cells it adds, and the largest bag (ExtBagWindow's texts)</summary>
		public const int EXTEND_PRICE = 100, EXTEND_CELLS = 10, MAX_PACK = 200;

		private void _registerBag()
		{
			on<MsgPackItemInfoData>(SocketCommands.BAG_INFO, _bagInfo);
			on<MsgSellItemData>(SocketCommands.SELL_ITEM, _sellItems);
			on<MsgExtendPackageData>(SocketCommands.BAG_EXTENDPACKAGE_DATA, _extendBag);
			on<MsgBuyCoinData>(SocketCommands.BUY_COIN_DATA, _buyCoin);
		}

		private void _seedRoleCoinTimes(Role r)
		{
			r.buyCoinTimes = num(record("Cvip", r.vipLevel), "buyMoney");
		}

		private void _bagInfo(Session s, MsgPackItemInfoData d)
		{
			if (s.role == null) return;
			MsgPackItemInfoResult res = new MsgPackItemInfoResult { PackSize = s.role.packSize };
			foreach (SturctItemInfo i in s.role.items) res.ItemInfo.Add(equip(i));
			s.send(SocketCommands.BAG_INFO, res);
		}

		private void _sellItems(Session s, MsgSellItemData d)
		{
			Role r = s.role;
			MsgSellItemResult res = new MsgSellItemResult { Result = "FALSE" };
			if (r != null && d.SellItems.Count > 0 && d.SellItems.TrueForAll(it => item(r, it.ItemId) != null && item(r, it.ItemId).ItemStack >= it.ItemCount && it.ItemCount > 0))
			{
				foreach (StructSellItem it in d.SellItems)
				{
					res.Coin += num(record("CEquipment", item(r, it.ItemId).ItemTempletId), "buyingRateCoin") * it.ItemCount;
					takeItem(s, r, it.ItemId, it.ItemCount);
				}
				addCoin(s, r, res.Coin);
				res.Result = "TRUE";
			}
			s.send(SocketCommands.SELL_ITEM, res);
		}

		private void _extendBag(Session s, MsgExtendPackageData d)
		{
			Role r = s.role;
			MsgExtendPackageResult res = new MsgExtendPackageResult { Result = "FALSE", PackageCount = r.packSize };
			if (r.packSize >= MAX_PACK)
				res.ResultMsg = "背包已达到最大容量";
			else if (r.yuanBao < EXTEND_PRICE)
				res.ResultMsg = "元宝不足，无法扩充背包";
			else
			{
				addGold(s, r, -EXTEND_PRICE);
				r.packSize = res.PackageCount = Math.Min(MAX_PACK, r.packSize + EXTEND_CELLS);
				res.Result = "TRUE";
			}
			s.send(SocketCommands.BAG_EXTENDPACKAGE_DATA, res);
		}

		private void _buyCoin(Session s, MsgBuyCoinData d)
		{
			Role r = s.role;
			Dictionary<int, int> cost = expend(8, num(record("Cvip", r.vipLevel), "buyMoney") - r.buyCoinTimes + 1);
			MsgBuyCoinResult res = new MsgBuyCoinResult { Result = "FALSE", BuyCoinTimes = r.buyCoinTimes };
			if (r.buyCoinTimes <= 0)
				res.ResultMsg = "今日购买次数已用完";
			else if ((res.ResultMsg = pay(s, r, cost)) == null)
			{
				res.BuyGetCoin = (r.level - 1) * 1500 + 20000;
				addCoin(s, r, res.BuyGetCoin);
				res.BuyCoinTimes = --r.buyCoinTimes;
				res.Result = "TRUE";
			}
			s.send(SocketCommands.BUY_COIN_DATA, res);
		}
	}
}
