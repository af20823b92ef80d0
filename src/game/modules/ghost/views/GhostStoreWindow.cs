/*
 * Shows one shop's goods list and handles its free or paid refresh. Showing the window asks the
 * store model for the data of shop 6. Refresh is then called with the reply. It fills the list and
 * works out the cost of the next refresh, keeping it in m_currentExpendNum and canUseRefresh. A
 * refresh click reads that cost: at zero it sends the refresh request at once, and above zero it
 * first opens a confirmation window whose accept callback sends the same request. The altar button
 * opens the altar window in place of this one.
 */
using UnityEngine;
using System.Collections.Generic;
using teltabex.components;
using teltabex.display;
using teltabex.assistants.ui.comps;
using teltabex.mvc;
using teltabex.commands;
using teltabex.vo;
using game.common.utils;
using game.service.data;
using game.modules.store.model;
using game.modules.mainModule.model;
using game.modules.roleModule.model;
using game.modules.ghost.model;
using game.modules.ghost.views.comps;
using game.modules.store.views;
using game.common.consts;

namespace game.modules.ghost.views
{
	public class GhostStoreWindow : WWindow
	{
		public WList listItems;

		public UILabel txtAutoRefresh;
		public UILabel txtShenhun;
        public UILabel txtFreeTime;
		
		private StoreModel m_storeModel;
        private MainModel m_mainModel;
		private GhostModel m_ghostModel;
        private RoleModel m_roleModel;
        /// <summary>
        /// Cost of the next refresh as last set by Refresh; 0 means the refresh is sent without
        /// asking.
        /// </summary>
        private int m_currentExpendNum = 0;
        private int canUseRefresh;
		
		protected override void Awake()
		{
			base.Awake();
            
            m_storeModel = mvcCharge.fetchModel<StoreModel>();
			m_mainModel = mvcCharge.fetchModel<MainModel>();
			m_ghostModel = mvcCharge.fetchModel<GhostModel>();
            m_roleModel = mvcCharge.fetchModel<RoleModel>();
		}
		
		public override void show(object param = null)
		{
			base.show(param);
            m_storeModel.request_MsgGetShopData(6);
        }
		
		public override void onTargetClick(DisplayObject objTarget)
		{
			base.onTargetClick(objTarget);
			
			switch(objTarget.name)
			{
			case "bnRefresh":
                if (m_currentExpendNum > 0)
                {
                    ExpendGoldTipWindow.Data vdata = new ExpendGoldTipWindow.Data();
                    // The text comes from a callback, so it reads the cost and remaining refresh
                    // count when the tip window calls it, not when the click happened.
                    vdata.mContentFun = delegate()
                    {
                        return string.Format("你确定要消耗[ff9812]{0}魂玉[-]刷新商店吗?，\n今日剩余刷新次数：[ff9812]{1}[-]", m_currentExpendNum, canUseRefresh);
                    };
                    vdata.mSureFunl = delegate()
                    {
                        m_storeModel.request_MsgShopRefreshData(6);
                    };
                    vdata.rememberkey = ExpendGoldTipWindow.DataType.Ghost_Story_refresh;
                    this.sendCommand<OpenWindowCommand>(new WindowVO("ExpendGoldTipWindow", vdata));
                }
                else
                {
                    m_storeModel.request_MsgShopRefreshData(6);
                }
				break;				
			case "bnAltar":
				_showAltar();
				break;
			}
		}
		
		private void _showAltar()
		{
			this.sendCommand<OpenWindowCommand>(new WindowVO("GhostAltarWindow", null));
		    hide();   
        }
		
		public void Refresh(MsgGetShopResult param)
		{
            if (param.ShopItems == null)
			{
				// A reply without a shop item block still clears the list, so old goods are not
				// left on screen.
				listItems.setDataSource(new object[0] );				
			}
            else
            {
                listItems.setDataSource(param.ShopItems.ShopItems.ToArray());
            }
			// Looks up the expense table for the refresh after the ones already used, e.g. with 2
			// refreshes done today it asks for the entry of refresh 3.
			Dictionary<int , int> dic = m_storeModel .GetExpendDic (35,param .RefreshCounts+1);
            canUseRefresh = param.CanUseRefesh;
            // Reset first, so that when free refreshes remain the refresh click skips the
            // confirmation window.
            m_currentExpendNum = 0;
            // A cost applies only when the table has entries and no free refreshes are left; the
            // cost is then read from key 5 and shown in place of the free count.
            if (dic.Count > 0 && param.CanUseFreeRefesh <= 0)
            {
                m_currentExpendNum = dic[5];
                txtFreeTime.text = "魂玉:" + m_currentExpendNum;
            }
            else
            {
                txtFreeTime.text = "免费刷新次数:" + param.CanUseFreeRefesh;
            }
            txtShenhun.text = "我的魂玉:" + Utils.getShortNumber(m_mainModel.roleInfo.PetSoul);
		}
		
		public override void dispose()
		{
			m_storeModel = null;
            m_mainModel = null;
			m_ghostModel = null;
            m_roleModel = null;
            base.dispose();
		}
	}
}
