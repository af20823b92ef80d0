/*
 * A client-side model for shop traffic and shop cost lookups. _initModel caches MainModel,
 * RoleModel and BagModel and registers a socket callback for each of the three shop replies. Each
 * request method sends the player's roleId together with a shop id. A successful buy or refresh
 * reply re-requests that shop's data, and the shop-data reply goes to RefreshStoreWindowdCommand,
 * which updates whichever window shows that shop. The cost helpers read config models through
 * mvcCharge to build cost dictionaries and cost text.
 */
using System;
using System.Collections.Generic;
using game.service.socket;
using teltabex.assistants.ui;
using game.service.protocols;
using game.service.data;
using teltabex.mvc;
using game.common.model;
using game.modules.bag.model;
using game.modules.mainModule.model;
using game.modules.roleModule.model;
using game.modules.equip.model;
using game.modules.sociaty.model;
using game.modules.store.views;

namespace game.modules.store.model
{
    public class StoreModel : WGameModel
    {
        private MainModel mMainModel;
        private BagModel mBagModel;
        private RoleModel mRoleModel;

        public StoreModel()
            : base()
        {

        }
        /// <summary>
        /// The request and reply handlers use the cached models, so the models must be fetched here
        /// before any socket traffic.
        /// </summary>
        protected override void _initModel()
        {
            base._initModel();

            mMainModel = mvcCharge.fetchModel<MainModel>();
            mRoleModel = mvcCharge.fetchModel<RoleModel>();
            this.mBagModel = mvcCharge.fetchModel<BagModel>();

            // The private reply handlers below are referenced only here, so these registrations
            // are their only way in.
            addSocketCallBack(SocketCommands.Get_SHOP_DATA, _MsgGetShopResult);
            addSocketCallBack(SocketCommands.Get_SHOP_BUY_DATA, _MsgShopBuyResult);
            addSocketCallBack(SocketCommands.GET_SHOP_REFRESH_DATA, _MsgShopRefreshResult);
        }


        public void request_MsgGetShopData(int shopId)
        {
            MsgGetShopData data = new MsgGetShopData();
            data.CharacterId = mMainModel.roleId;
            data.ShopId = shopId;
            sendSocket(SocketCommands.Get_SHOP_DATA, data);
        }

        private void _MsgGetShopResult(SocketCommandCell cell)
        {
            MsgGetShopResult data = cell.getData<MsgGetShopResult>();
            // Success is signalled by the exact string "TRUE"; any other value, including other
            // casing, counts as failure.
            if (data.Result == "TRUE")
            {
                // The whole reply is passed on, and RefreshStoreWindowdCommand picks the target
                // window by its ShopId.
                sendCommand<RefreshStoreWindowdCommand>(data);
            }
            else
            {
                MsgBox.alert("商店数据出错！");
            }
        }

        public void requset_MsgShopBuyData(int shopId,int shopItemId)
        {
            MsgShopBuyData data = new MsgShopBuyData();
            data.CharacterId = mMainModel.roleId;
            data.ShopId = shopId;
            data.ShopItemId = shopItemId;

            sendSocket(SocketCommands.Get_SHOP_BUY_DATA, data);
        }

        private void _MsgShopBuyResult(SocketCommandCell cell)
        {
            MsgShopBuyResult data = cell.getData<MsgShopBuyResult>();
            if (data.Result == "TRUE")
            {
                // Re-requesting the shop data first means its reply refreshes the open shop window
                // through _MsgGetShopResult, whatever the shop id.
                request_MsgGetShopData(data.ShopId);
                // Shop ids not listed here get no message and no bag refresh, only the shop
                // re-request above.
                switch(data.ShopId)
                {
                    case 1:
                    case 5:
                        PopUpTextManager.getInstance().add("商品购买成功");
                        mBagModel.requestBagInfo();
                        break;
                    case 2:
                        PopUpTextManager.getInstance().add("兑换奖励成功");
                        mBagModel.requestBagInfo();
                        break;
                    case 3:
                    case 4:
                        // Shops 3 and 4 also refresh EquipModel data, before the bag request.
                        mvcCharge.fetchModel<EquipModel>().RequestRonglianZhiInfo();
                        PopUpTextManager.getInstance().add("打造成功");
                        mBagModel.requestBagInfo();
                        break;
                    case 6:
                        PopUpTextManager.getInstance().add("元神兑换成功");
                        // Shop 6 refreshes the role model's ghost list as well as the bag.
                        mRoleModel.requestGhostsList();
                        mBagModel.requestBagInfo();
                        break;
                }

            }
            else
            {
                // The failure text comes from the reply's ResultMsg and is shown in red NGUI
                // markup.
                PopUpTextManager.getInstance().add("[FF2F2F]" + data.ResultMsg + "[-]");
            }
        }


        public void request_MsgShopRefreshData(int shopId)
        {
            MsgShopRefreshData data = new MsgShopRefreshData();
            data.CharacterId = mMainModel.roleId;
            data.ShopId = shopId;

            sendSocket(SocketCommands.GET_SHOP_REFRESH_DATA, data);
        }

        private void _MsgShopRefreshResult(SocketCommandCell cell)
        {
            MsgShopRefreshResult data = cell.getData<MsgShopRefreshResult>();
            if (data.Result == "TRUE")
            {
                // A successful refresh only re-requests the shop data; the window update follows
                // when that reply arrives.
                request_MsgGetShopData(data.ShopId);
            }
            else
            {
                PopUpTextManager.getInstance().add("[FF2F2F]" + data.ResultMsg + "[-]");
            }
        }

        #region 商城消耗方法

        //获取 商城消耗的字典
        public Dictionary<int, int> GetExpendDic(int id, int cout)
        {
            // Builds the cost of the cout-th use of cost row id, keyed by currency type or item
            // id, with the amount as the value.
            Dictionary<int, int> tempexpend = new Dictionary<int, int>();
            // A cout of zero or less returns an empty dictionary without reading any config.
            if (cout <= 0) return tempexpend;
            game.modules.config.models.CSystemExpendDBModel CSystemExpendDB = mvcCharge.fetchModel<game.modules.config.models.CSystemExpendDBModel>();
            game.modules.config.models.dbvo.CSystemExpendVO CSystemExpend = CSystemExpendDB.getCSystemExpendVO(id);

            // Escalating cost applies only after expendAddStartTimes uses, and only when both
            // expendAddStartTimes and expendAddBaseTime are positive. The positive base time also
            // keeps the divisions below from dividing by zero.
            if (cout > CSystemExpend.expendAddStartTimes && CSystemExpend.expendAddStartTimes > 0 && CSystemExpend.expendAddBaseTime > 0)
            {
                // In this branch a currency is added only when its add base is positive, so a row
                // with expendValue1 set but expendAddBase1 at 0 adds nothing for type 1.
                if (CSystemExpend.expendAddBase1 > 0)
                {
                    // Integer division counts steps of expendAddBaseTime. With expendValue1 10,
                    // start 3, base time 2 and addBase1 5: cout 4 gives 10 + (1/2 + 1)*5 = 15,
                    // cout 6 gives 10 + (3/2 + 1)*5 = 20, and cout 3 falls to the else branch and
                    // costs 10.
                    int tempnum = CSystemExpend.expendValue1 + ((cout - CSystemExpend.expendAddStartTimes) / CSystemExpend.expendAddBaseTime + 1) * CSystemExpend.expendAddBase1;
                    // The ContainsKey guards keep Add from throwing when two cost entries share a
                    // key; the entry added first keeps its amount.
                    if (!tempexpend.ContainsKey(CSystemExpend.expendType1)) tempexpend.Add(CSystemExpend.expendType1, tempnum);
                }
                if (CSystemExpend.expendAddBase2 > 0)
                {
                    int tempnum = CSystemExpend.expendValue2 + ((cout - CSystemExpend.expendAddStartTimes) / CSystemExpend.expendAddBaseTime + 1) * CSystemExpend.expendAddBase2;
                    if (!tempexpend.ContainsKey(CSystemExpend.expendType2)) tempexpend.Add(CSystemExpend.expendType2, tempnum);
                }
                if (CSystemExpend.expendItemNumBase > 0)
                {
                    game.modules.config.models.CEquipmentDBModel CEquipmentDBModel = mvcCharge.fetchModel<game.modules.config.models.CEquipmentDBModel>();
                    game.modules.config.models.dbvo.CEquipmentVO CEquipmentVO = CEquipmentDBModel.getCEquipmentVO(CSystemExpend.expendItemId);
                    // Here the item cost is added only when the item id resolves to a
                    // CEquipmentVO; the else branch below adds it without that lookup.
                    if (CEquipmentVO != null)
                    {
                        int tempnum = CSystemExpend.expendItemNumBase + ((cout - CSystemExpend.expendAddStartTimes) / CSystemExpend.expendAddBaseTime + 1) * CSystemExpend.expendAddItemBase;
                        if (!tempexpend.ContainsKey(CSystemExpend.expendItemId)) tempexpend.Add(CSystemExpend.expendItemId, tempnum);
                    }
                }
            }
            else
            {
                // At or below the start count, each cost is its base amount, and it is added only
                // when that amount is positive.
                if(CSystemExpend.expendValue1>0 && !tempexpend.ContainsKey(CSystemExpend.expendType1))
                    tempexpend.Add(CSystemExpend.expendType1, CSystemExpend.expendValue1);
                if (CSystemExpend.expendValue2 > 0 && !tempexpend.ContainsKey(CSystemExpend.expendType2))
                    tempexpend.Add(CSystemExpend.expendType2, CSystemExpend.expendValue2);
                if (CSystemExpend.expendItemNumBase > 0 && !tempexpend.ContainsKey(CSystemExpend.expendItemId))
                    tempexpend.Add(CSystemExpend.expendItemId, CSystemExpend.expendItemNumBase);
            }
            return tempexpend;
        }

        public game.modules.config.models.dbvo.CSystemConfigVO GetExpendTimesInfo(int ID)
        {
            //获取消耗代表的id（对应SystemConfig数据）
            game.modules.config.models.CSystemConfigDBModel CSystemConfigDBModel = mvcCharge.fetchModel<game.modules.config.models.CSystemConfigDBModel>();
            // Scans the whole collection and returns the first row whose systemId equals ID, or
            // null when no row matches.
            foreach (var item in CSystemConfigDBModel.getCollection())
            {
                game.modules.config.models.dbvo.CSystemConfigVO CSystemConfigVO = item.Value as game.modules.config.models.dbvo.CSystemConfigVO;
                if (CSystemConfigVO.systemId == ID)
                    return CSystemConfigVO;
            }
            return null;
        }

        public string GetExpendDicToString(int id, int cout)
        {
            string str = string.Empty;
            Dictionary<int, int> tempdic = GetExpendDic(id, cout);
            // Entries are joined with a full-width comma, each written as the amount followed by
            // its label. Keys outside 0 to 4 get null from GetMoneyTypeDes, which concatenates as
            // nothing, so an item id key shows only its amount.
            foreach (KeyValuePair<int, int> item in tempdic)
            {
                if (str == string.Empty)
                    str += item.Value + GetMoneyTypeDes(item.Key);
                else
                    str += "，" + item.Value + GetMoneyTypeDes(item.Key);
            }
            return str;
        }

        public int GetShopIdByType(int type)
        {
            game.modules.config.models.CShopDBModel CShopDBModel = mvcCharge.fetchModel<game.modules.config.models.CShopDBModel>();
            Dictionary<int, game.common.vo.ObjectVO> tmepdic = CShopDBModel.getCollection();
            // Returns the row id of the first shop row whose shopId equals type, or -1 when no row
            // does.
            foreach (KeyValuePair<int, game.common.vo.ObjectVO> item in tmepdic)
            {
                game.modules.config.models.dbvo.CShopVO CShopVO = item.Value as game.modules.config.models.dbvo.CShopVO;
                if (CShopVO.shopId == type)
                    return CShopVO.id;
            }
            return -1;
        }

        public string GetMoneyTypeDes(int type)
        {
            // Stays null for any type outside 0 to 4.
            string str = null;
            switch (type)
            {
                case 0:
                    str = "元宝";
                    break;
                case 1:
                    str = "银币";
                    break;
                case 2:
                    str = "竞技点";
                    break;
                case 3:
                    str = "熔铸值";
                    break;
                case 4:
                    str = "贡献值";
                    break;
            }
            return str;
        }

        public int GetExpendIdByShopId(int id)
        {
            // Maps shop ids 1 to 5 onto the consecutive ids 30 to 34; any other shop id leaves -1
            // and throws below.
            int _id = -1;
            switch (id)
            {
                case 1:
                    _id = 30;
                    break;
                case 2:
                    _id = 31;
                    break;
                case 3:
                    _id = 32;
                    break;
                case 4:
                    _id = 33;
                    break;
                case 5:
                    _id = 34;
                    break;
            }
            if (_id == -1) throw new Exception("读表出错!");
            return _id;
        }
        #endregion

    }
}
