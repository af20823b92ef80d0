/*
 * Asks the player to confirm paying for a shop refresh. show reads a MsgGetShopResult, looks up
 * the cost of the next refresh and writes it into the content label. OK sends the refresh request
 * and hides the window; Cancel only hides it. The Toggle checkbox stores a per-role flag in
 * PlayerPrefs.
 */
using game.modules.mainModule.model;
using game.modules.palaistra.model;
using game.modules.sociaty.model;
using game.modules.store.model;
using game.service.data;
using System.Collections.Generic;
using UnityEngine;
using Assets.Games.Scripts.teltabex.components;
using teltabex.assistants.ui;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.store.views
{
    public class StoreRefreshExpendTipWindow : WWindow
    {
        StoreModel mStoreModel;
        MsgGetShopResult mdata;

        public override void show(object param = null)
        {
            mdata = param as MsgGetShopResult;
            mStoreModel = mvcCharge.fetchModel<StoreModel>();
            int expendId = mStoreModel.GetExpendIdByShopId(mdata.ShopId);
            // The cost tier is the next refresh, RefreshCounts + 1, e.g. after 2 refreshes the
            // tier-3 cost is shown.
            getChildComponentByName<UILabel>("txtContent").text = GetRefreshShopTipInfo(mStoreModel.GetExpendDic(expendId, mdata.RefreshCounts + 1));
            addClickListener(getChildObjectByName("bnOK"), SureDelegate);
            getChildComponentByName<WCheckBox>("Toggle").MClickEvent = (c)=>
            {
                if (c == true)
                {
                    // The key ends with the role id, so each role keeps its own 1/0 setting.
                    PlayerPrefs.SetInt("StoreRefreshExpendTipWindow_Toggle_" + mvcCharge.fetchModel<MainModel>().roleId, 1);
                }
                else
                {
                    PlayerPrefs.SetInt("StoreRefreshExpendTipWindow_Toggle_" + mvcCharge.fetchModel<MainModel>().roleId, 0);
                }
            };
            base.show(param);

            
        }

        void SureDelegate(GameObject g)
        {
            mStoreModel.request_MsgShopRefreshData(mdata.ShopId);
            visible = false;

        }

        /// <summary>
        /// Appends amount plus currency description for each cost entry, in dictionary enumeration
        /// order, between the fixed opening and closing phrases.
        /// </summary>
        private string GetRefreshShopTipInfo(Dictionary<int, int> mRefreshExpendDic)
        {
            string refreshTipContent = "你确定要消耗";
            foreach (KeyValuePair<int, int> kvp in mRefreshExpendDic)
            {
                refreshTipContent += kvp.Value + mStoreModel.GetMoneyTypeDes(kvp.Key);
            }
            refreshTipContent += "刷新商店吗?";
            return refreshTipContent;
        }
        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            if (objTarget.name == "bnCancel")
            {
                visible = false;
            }
        }
    }

}
