/*
 * Shows a shop whose type is dataFromShow cast to int. Start lays out the item grid, binds the
 * matching currency to the Tip label, shows the next automatic refresh hour and requests the shop
 * data. Refresh receives the server's MsgGetShopResult, rebuilds the grid and shows the refresh
 * cost or remaining free refreshes. The Refresh button checks limits and currency, then confirms
 * through ExpendGoldTipWindow or requests directly. dispose removes the model bindings.
 */
using game.common.components;
using game.common.utils;
using game.modules.bag.model;
using game.modules.config;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.loginModule.commands;
using game.modules.mainModule.model;
using game.modules.palaistra.model;
using game.modules.sociaty.model;
using game.modules.store.model;
using game.modules.store.model.vo;
using game.service.data;
using System;
using System.Collections.Generic;
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.display;
using teltabex.mvc;
using Assets.Games.Scripts.teltabex.components;
using teltabex.commands;
using teltabex.vo;

namespace game.modules.store.views
{
    public class StoreWindow : WWindow
    {
        /// <summary>
        /// Not looked up by name in Start, so it must already be assigned when Start writes to it.
        /// </summary>
        public UILabel txtRefreshTime;
        private WDynamicList mItemList;
        private GameObject xiaohao1;
        /// <summary>
        /// Copies registered by SetCopyObjState; Refresh destroys them all before rebuilding.
        /// </summary>
        private List<GameObject> mDisposeObjList = new List<GameObject>();
        StoreModel mStoreModel;
        private SociatyModel mSociatyModel;
        PalaistraModel mPalaistraModel;
        /// <summary>
        /// The player's balance in this shop's currency, compared with m_refreshCostCurrency before
        /// a paid refresh.
        /// </summary>
        private int m_ownCurrency;
        private Dictionary<int, int> mRefreshExpendDic = new Dictionary<int, int>();
        private int m_refreshCostCurrency;//刷新需要消耗的货币数量,如果为0则是免费
        private string m_currencyName;//货币名称
        /// <summary>
        /// The last shop result received in Refresh. The refresh click and tip text read its
        /// ShopId, CanUseRefesh and related fields.
        /// </summary>
        public MsgGetShopResult mWindowdata;

        MainModel _mainModel;
        /// <summary>
        /// Models are fetched before GetCurrentRefreshTime and InitTip because both use them. The
        /// shop data request is sent last.
        /// </summary>
        override protected void Start()
        {
            base.Start();
            mItemList = getChildComponentByName<WDynamicList>("ItemList");
            mItemList.setArrangeMethod(ItemArrangeDelegate);
            xiaohao1 = getChildObjectByName("xiaohao1");
            _mainModel = mvcCharge.fetchModel<MainModel>();
            _mainModel.addDataBinding(_onYuanBao, "yuanBao");
            mStoreModel = mvcCharge.fetchModel<StoreModel>();
            mSociatyModel = mvcCharge.fetchModel<SociatyModel>();
            mPalaistraModel = mvcCharge.fetchModel<PalaistraModel>();
            txtRefreshTime.text = "下次自动刷新时间：" + GetCurrentRefreshTime((int)dataFromShow) + "点";
            InitTip();
            mStoreModel.request_MsgGetShopData((int)dataFromShow);
        }
        public Vector2 ItemArrangeDelegate(int i)
        {
            // Three columns, 225 apart: i 0 gives (-225, 245) and i 4 gives (0, -140). Every index
            // from 3 up gets y -140.
            Vector2 result = new Vector2() { x = i % 3 * 225 - 225, y = i / 3 > 0 ? -140 : 245 };

            return result;
        }

        private void _onYuanBao(object objData)
        {
            // Shop types 2 and 5 show other currencies, so yuanBao changes must not overwrite
            // their Tip.
            if ((int)dataFromShow == 2 || (int)dataFromShow == 5) return;
            m_ownCurrency = _mainModel.yuanBao;
            getChildComponentByName<UILabel>("Tip").text = "我的元宝：" + Utils.getShortNumber(m_ownCurrency);
        }
        /// <summary>
        /// Binding callback that receives the new currency value. A null value is ignored. The
        /// default branch clears the Tip and moves the list 10 units down on every call.
        /// </summary>
        private void ShowTip(object objparam = null)
        {
          
            if (objparam != null)
            {
                int shoptype = (int)objparam;
                int type = (int)dataFromShow;
                int value = shoptype;
                m_ownCurrency = value;
                switch (type)
                {
                    case 2:
                        getChildComponentByName<UILabel>("Tip").text = "我的竞技点：" + Utils.getShortNumber(m_ownCurrency);
                        break;
                    case 5://公会商店
                        getChildComponentByName<UILabel>("Tip").text = "我的贡献值：" + Utils.getShortNumber(m_ownCurrency);
                        break;
                    default:
                        getChildComponentByName<UILabel>("Tip").text = string.Empty;
                        var pos = mItemList.transform.localPosition;
                        mItemList.transform.localPosition = new Vector3(pos.x, pos.y - 10, 0);
                        break;
                }
            }
        }


        private void InitTip()
        {
            int type = (int)dataFromShow;
            switch (type)
            {
                case 2:
                    m_currencyName = "竞技点";
                    mPalaistraModel.addDataBinding(ShowTip, "AthleticPoint");
                    m_ownCurrency = mPalaistraModel.AthleticPoint;
                    getChildComponentByName<UILabel>("Tip").text = "我的竞技点：" + Utils.getShortNumber(m_ownCurrency);
                    getChildComponentByName<UISprite>("Sprite/spTitle").spriteName = "com_DuiHuanJiangLi_192x52";
                    break;
                case 5://公会商店
                    m_currencyName = "贡献值";
                    mSociatyModel.addDataBinding(ShowTip, "ContributionValue");
                    // Falls back to the guild info's GuildContribute when ContributionValue is 0
                    // or less.
                    m_ownCurrency = mSociatyModel.ContributionValue > 0 ? mSociatyModel.ContributionValue : mSociatyModel.societyInfo.GuildContribute;
                    getChildComponentByName<UILabel>("Tip").text = "我的贡献值：" + Utils.getShortNumber(m_ownCurrency);
                    break;
                default:
                    m_currencyName = "元宝";
                    m_ownCurrency = mvcCharge.fetchModel<MainModel>().yuanBao;
                    getChildComponentByName<UILabel>("Tip").text = string.Empty;
                    getChildComponentByName<UILabel>("Tip").text = "我的元宝：" + Utils.getShortNumber(m_ownCurrency);
                    break;
            }
        }

        /// <summary>
        /// Removes all three bindings whatever the shop type; dispose calls it.
        /// </summary>
        private void removeBind()
        {
            mPalaistraModel.removeDataBinding(ShowTip, "AthleticPoint");
            mSociatyModel.removeDataBinding(ShowTip, "ContributionValue");
            _mainModel.removeDataBinding(_onYuanBao, "yuanBao");
        }

        /// <summary>
        /// Clears earlier copies, then uses only a MsgGetShopResult; any other param type changes
        /// nothing else.
        /// </summary>
        public void Refresh(object param)
        {
            foreach (GameObject obj in mDisposeObjList)
            {
                DestroyImmediate(obj);
            }
            mDisposeObjList.Clear();

            if (param is MsgGetShopResult)
            {
                MsgGetShopResult mMsgGetShopResult = param as MsgGetShopResult;
                mWindowdata = mMsgGetShopResult;
                // With free refreshes left, the cost sprite is cleared and "免费N次" is shown. This
                // branch does not change m_refreshCostCurrency, which onTargetClick uses to decide
                // whether a refresh is paid.
                if (mMsgGetShopResult.CanUseFreeRefesh > 0)
                {
                    xiaohao1.GetComponent<UISprite>().spriteName = string.Empty;
                    xiaohao1.GetComponentInChildren<UILabel>().text = "免费" + mMsgGetShopResult.CanUseFreeRefesh + "次";
                }
                else
                {
                    int expendId = mStoreModel.GetExpendIdByShopId(mMsgGetShopResult.ShopId);
                    // Cost of the next refresh, tier RefreshCounts + 1, e.g. after 1 refresh the
                    // tier-2 costs apply.
                    Dictionary<int, int> mExpendDic = mStoreModel.GetExpendDic(expendId, mMsgGetShopResult.RefreshCounts + 1);
                    mRefreshExpendDic = mExpendDic;
                    if (mExpendDic.Count > 0)
                    {
                        ShowExpendInfo(mExpendDic);
                    }
                    else
                    {
                        // An empty cost table is shown as free, with the CanUseFreeRefesh count,
                        // which is 0 in this branch.
                        xiaohao1.GetComponent<UISprite>().spriteName = string.Empty;
                        xiaohao1.GetComponentInChildren<UILabel>().text = "免费" + mMsgGetShopResult.CanUseFreeRefesh + "次";
                    }
                }

                List<StructShopItemInfo> list = new List<StructShopItemInfo>(mMsgGetShopResult.ShopItems.ShopItems);
                mItemList.setDataSource(list.ToArray());

                // Renumbers every grid child so its index matches its sibling position, then sets
                // the static indexIsChanged flag.
                int count = mItemList.transform.childCount;
                DisplayObject[] arr = new DisplayObject[count];
                for (int i = 0; i < count; i++)
                {
                    Transform item = mItemList.transform.GetChild(i);
                    DisplayObject mWBtn3d = item.GetComponent<DisplayObject>();
                    if (mWBtn3d.index != i)
                    {
                        mWBtn3d.index = i;
                    }
                }
                DisplayObject.indexIsChanged = true;
            }
        }

        override public void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            if (objTarget.name == "Refresh")
            {
                // A nonzero cost goes through the limit and balance checks plus a confirm dialog.
                // A cost of 0 requests the refresh at once.
                if (m_refreshCostCurrency > 0)
                {
                    // Shop 1 with no paid refreshes left is blocked. Players below VIP level 15
                    // also get a hint to raise their VIP level.
                    if (mWindowdata.ShopId == 1 && mWindowdata.CanUseRefesh <= 0)
                    {
                        if (_mainModel.vipInfo.Level < 15)
                        {
                            PopUpTextManager.getInstance().add("[ff0000]今日刷新次数已经用完，请提升VIP等级[-]");
                        }
                        else
                        {
                            PopUpTextManager.getInstance().add("[ff0000]今日刷新次数已经用完[-]");
                        }
                        return;
                    }

                    if (m_ownCurrency < m_refreshCostCurrency)
                    {
                        PopUpTextManager.getInstance().add(m_currencyName + "不足");
                        return;
                    }
                    int type = (int)dataFromShow;
                        // The confirm window gets the callback, a remember key for its skip
                        // option, and a function that builds its text when needed.
                        ExpendGoldTipWindow.Data data = new ExpendGoldTipWindow.Data();
                        data.mSureFunl = SureDelegate;
                        data.rememberkey = ExpendGoldTipWindow.DataType.Store_Refres;
                        data.mContentFun = GetRefreshShopTipInfo;
                        
                        sendCommand<OpenWindowCommand>(new WindowVO("ExpendGoldTipWindow", data));

                }
                else
                {
                    mStoreModel.request_MsgShopRefreshData(mWindowdata.ShopId);
                }

            }
            else if (objTarget.name == "bnHelp")
            {
                sendCommand<ShowHelpWindowCommand>(10002);
            }
        }
        void SureDelegate()
        {
            mStoreModel.request_MsgShopRefreshData(mWindowdata.ShopId);
        }

        /// <summary>
        /// With cost 20, currency 元宝 and CanUseRefesh 3, the text contains "[ff9812]20元宝[-]" and
        /// "[ff9812]3[-]".
        /// </summary>
        private string GetRefreshShopTipInfo()
        {
            string templateStr = "你确定要消耗[ff9812]{0}[-]刷新商店吗?，\n今日剩余刷新次数：[ff9812]{1}[-]";
            string refreshTipContent = string.Format(templateStr, string.Concat(m_refreshCostCurrency, m_currencyName),
                mWindowdata.CanUseRefesh);
            return refreshTipContent;
        }
        
        /// <summary>
        /// Returns the hour of the next automatic refresh as a string. Midnight plus the four
        /// configured times are sorted, and the first one strictly later than now wins. Midnight or
        /// no later time gives "24". A time that fails to parse becomes TimeSpan.Zero. For times
        /// 09:00, 12:00, 18:00 and 21:00, at 13:30 this returns "18" and at 22:00 it returns "24".
        /// A missing shop config returns "00:00:00".
        /// </summary>
        private string GetCurrentRefreshTime(int shoptype)
        {
            CShopDBModel mCShopDBModel = mvcCharge.fetchModel<CShopDBModel>();
            CShopVO mCShopVO = mCShopDBModel.getCShopVO(mStoreModel.GetShopIdByType(shoptype));

            if (mCShopVO == null)
            {
                return TimeSpan.Zero.ToString();
            }

            DateTime currentTime = DateTime.Now;
            TimeSpan currentTimeSpan = currentTime.TimeOfDay;
            TimeSpan zeroTime = TimeSpan.Zero;
            TimeSpan zeroTime1 = TimeSpan.Zero;
            TimeSpan zeroTime2 = TimeSpan.Zero;
            TimeSpan zeroTime3 = TimeSpan.Zero;
            TimeSpan zeroTime4 = TimeSpan.Zero;
            string ZeroStr = zeroTime.ToString();
            string refreshTime = mCShopVO.refreshTime1;
            string refreshTime1 = mCShopVO.refreshTime2;
            string refreshTime2 = mCShopVO.refreshTime3;
            string refreshTime3 = mCShopVO.refreshTime4;
            TimeSpan.TryParse(ZeroStr, out zeroTime);
            TimeSpan.TryParse(refreshTime, out zeroTime1);
            TimeSpan.TryParse(refreshTime1, out zeroTime2);
            TimeSpan.TryParse(refreshTime2, out zeroTime3);
            TimeSpan.TryParse(refreshTime3, out zeroTime4);
            List<TimeSpan> mTimespans = new List<TimeSpan>();
            mTimespans.Add(zeroTime);
            mTimespans.Add(zeroTime1);
            mTimespans.Add(zeroTime2);
            mTimespans.Add(zeroTime3);
            mTimespans.Add(zeroTime4);
            mTimespans.Sort(_SortTime);



            foreach (TimeSpan timespan in mTimespans)
            {
                if (TimeSpan.Compare(currentTimeSpan, timespan) == -1)
                {
                    if (timespan.Hours == 0)
                    {
                        return "24";
                    }
                    else
                    {
                        return timespan.Hours.ToString();
                    }
                }
            }
            return "24";
        }

        /// <summary>
        /// Ascending comparer used to sort the refresh times.
        /// </summary>
        private int _SortTime(TimeSpan time0, TimeSpan time1)
        {
            if (time0.CompareTo(time1) == 1)
                return 1;
            else if (time0.CompareTo(time1) == -1)
                return -1;
            else
                return 0;
        }


        /// <summary>
        /// Sends a buy request with this window's shop type; ItemTipWindow calls it after the
        /// purchase is confirmed.
        /// </summary>
        public void requestBuyInfo(int ShopItemId)
        {
            mStoreModel.requset_MsgShopBuyData((int)dataFromShow, ShopItemId);
        }

        /// <summary>
        /// Only counts 1 and 2 get positions. For other counts the array keeps its default zero
        /// vectors.
        /// </summary>
        private void SetPosition(int cout, Vector3[] mArray)
        {
            switch (cout)
            {
                case 1:
                    mArray[0] = new Vector3(-50, -440, 0);
                    break;
                case 2:
                    mArray[0] = new Vector3(-200, -440, 0);
                    mArray[1] = new Vector3(-4, -440, 0);
                    break;
            }
        }

        /// <summary>
        /// Puts a copy under this window at a fixed spot and registers it so the next Refresh
        /// destroys it.
        /// </summary>
        private void SetCopyObjState(GameObject obj)
        {
            obj.SetActive(true);
            obj.transform.parent = this.transform;
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.transform.localPosition = new Vector3(-100, -440, 0);
            mDisposeObjList.Add(obj);
        }

        /// <summary>
        /// Every entry rewrites the same xiaohao1 object, so with several entries the last one is
        /// what stays visible. Keys 0 and 2 to 4 set m_refreshCostCurrency; key 1 does not. Any
        /// other key is treated as an equipment template id for the icon. For example, the single
        /// entry {0: 50} is placed at (-50, -440) and sets the cost to 50.
        /// </summary>
        private void ShowExpendInfo(Dictionary<int, int> mExpendDic)
        {
            int count = mExpendDic.Count;
            Vector3[] arr = new Vector3[count];
            SetPosition(count, arr);
            int index = 0;
            foreach (KeyValuePair<int, int> kvp in mExpendDic)
            {
                switch (kvp.Key)
                {
                    case 0:
                        xiaohao1.GetComponent<UISprite>().spriteName = "500088";
                        if (xiaohao1.GetComponentInChildren<UILabel>() != null)
                        {
                            (xiaohao1.GetComponentInChildren<UILabel>()).text = kvp.Value.ToString();
                        }
                        else
                        {
                           print(xiaohao1.transform.childCount);
                        }
                        xiaohao1.transform.localPosition = arr[index];
                        m_refreshCostCurrency = kvp.Value;
                        index++;
                        break;
                    case 1:
                        xiaohao1.GetComponent<UISprite>().spriteName = "500080";
                        (xiaohao1.GetComponentInChildren<UILabel>()).text = kvp.Value.ToString();
                        xiaohao1.transform.localPosition = arr[index];
                        index++;
                        break;
                    case 2:
                    case 3:
                    case 4:
                        xiaohao1.GetComponent<UISprite>().spriteName = " ";
                        xiaohao1.GetComponentInChildren<UILabel>().text = m_currencyName + "：" + kvp.Value;
                        // Text-only costs are shifted 50 units left of the computed position.
                        xiaohao1.transform.localPosition = new Vector3(arr[index].x - 50, arr[index].y, 0);
                        m_refreshCostCurrency = kvp.Value;
                        index++;
                        break;

                    default:
                        xiaohao1.transform.localPosition = arr[index];
                        CEquipmentDBModel cEquipModel = mvcCharge.fetchModel<CEquipmentDBModel>();
                        CEquipmentVO cEquipVo = cEquipModel.getCEquipmentVO(kvp.Key);
                        xiaohao1.GetComponent<UISprite>().spriteName = cEquipVo.icon;
                        xiaohao1.GetComponentInChildren<UILabel>().text = kvp.Value.ToString();
                        index++;
                        break;
                }
            }
        }
   
       
        public override void dispose()
        {
            // Bindings are removed before the base dispose, so model updates no longer call back
            // into this window.
            removeBind();
            base.dispose();
        }
    }
   
}
