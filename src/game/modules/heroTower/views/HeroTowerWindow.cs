/*
 * Main tower window. On wake it binds Refresh to the model's "CurrentTowerLayer" key and requests
 * tower data. Each notification redraws the record text, the reset and fast-fight hints and a
 * three-floor window of config rows. Button clicks route by object name to model requests. Resets
 * go through a gate that checks remaining counts, then either a gold-cost confirmation or a plain
 * yes/no box. resetCost, computed in Refresh, is the value those confirmations read, so it is only
 * current after the latest refresh.
 */
using game.common;
using game.common.utils;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.heroTower.model;
using game.modules.heroTower.model.vo;
using game.modules.loginModule.commands;
using game.modules.mainModule.commands;
using game.modules.mainModule.model;
using game.modules.map.commands;
using game.modules.task.models;
using game.modules.store.model;
using System.Collections.Generic;
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.commands;
using teltabex.components;
using teltabex.display;
using teltabex.mvc;
using teltabex.vo;
using game.service;
using game.service.data;
using game.modules.task.models.vo;
using game.modules.store.views;

namespace game.modules.heroTower.views
{
    public class HeroTowerWindow : WExclusionaryWindow
    {
        //{SLOT_BEGIN_DEFINITIONS
        public WList         listFloors;
        public WButton       bnShop;
        public WButton       bnRank;
        public WButton       bnStart;
        public WButton       bnFastFight;
        public WButton       bnReset;
        public UILabel      txtFastFloor;
        public UILabel      ResetLabel;
        public UILabel mRecordLabel;
        //SLOT_END}
        private HeroTowerModel mHeroTowerModel;

        /// <summary>
        /// Gold needed for the next reset; 0 means free or unknown, which selects the plain
        /// confirmation in _readyReset.
        /// </summary>
        private int resetCost;

        protected override void Awake()
        {
            base.Awake();
            // The binding goes before the request so the data reply triggers Refresh.
            mHeroTowerModel = mvcCharge.fetchModel<HeroTowerModel>();
            mHeroTowerModel.addDataBinding(Refresh, "CurrentTowerLayer");
            mHeroTowerModel.request_MsgGetFightTowerData();
        }

        void Refresh(object param)
        {
            int currentFloor = mHeroTowerModel.CurrentTowerLayer;
            int maxFloor = mHeroTowerModel.MaxCanFightTowerLayer;
            mRecordLabel.text = "当前位置：" + currentFloor + "层 历史记录：" + maxFloor + "层";
            // It is cleared every refresh so a cost from an earlier state never carries over once
            // free resets remain or no cost entry exists.
            resetCost = 0;
            if (mHeroTowerModel.TowerResetTimes == 0)
            {
                ResetLabel.text = "今日重置次数已经用完";
            }
            else
            {
                // The canUseTimes of config row 13 is taken as the daily reset total for the
                // used-count arithmetic below.
                CSystemConfigVO cCanUseTimesData = mvcCharge.fetchModel<CSystemConfigDBModel>().getCSystemConfigVO(13);
                //消耗元宝使用重置
                if (mHeroTowerModel.TowerResetFreeTimes > 0)
                {
                    ResetLabel.text = "今天免费重置次数:" + mHeroTowerModel.TowerResetFreeTimes;
                }
                else
                {
                    // Example: canUseTimes 5 and TowerResetTimes 3 gives 2 resets used, so the
                    // cost lookup asks for the 3rd one.
                    int expendTime = cCanUseTimesData.canUseTimes - mHeroTowerModel.TowerResetTimes;    //已重置次数
                    Dictionary<int, int> expendDic = mvcCharge.fetchModel<StoreModel>().GetExpendDic(72, expendTime + 1);
                    if (expendDic.Count > 0)
                    {
                        // Only key 0 of the returned dictionary is read; an empty dictionary
                        // leaves resetCost 0 and the label unchanged.
                        resetCost = expendDic[0];
                        ResetLabel.text = "剩余" + mHeroTowerModel.TowerResetTimes + "次，本次消耗" + resetCost + "元宝";
                    }
                }
            }
            // Fast fight needs a record above floor 1; 0 or 1 shows the red unavailable text.
            if (maxFloor == 0 || maxFloor == 1)
            {
                txtFastFloor.text = "[ff0000]目前不可快速战斗[-]";
            }
            else
            {
                txtFastFloor.text = "可快速战斗至第" + maxFloor + "层";
            }

            CFightTowerDBModel cModel = mvcCharge.fetchModel<CFightTowerDBModel>();
            CFightTowerVO hisTemp = null;
            CFightTowerVO curTemp = null;
            CFightTowerVO nextTemp = null;
            // Three null slots are filled below as the previous, current and next rows. An
            // unfilled slot stays null and its item hides itself.
            List<CFightTowerVO> floorData = new List<CFightTowerVO>();
            floorData.Add(hisTemp);
            floorData.Add(curTemp);
            floorData.Add(nextTemp);
            // Example with 30 floors: current 1 shows 1,2,3; current 10 shows 9,10,11; current 30
            // shows 28,29,30. Anything outside 1..MaxTowerLayer logs and returns without touching
            // the list.
            if (currentFloor == 1)
            {
                floorData[0] = cModel.getCFightTowerVO(currentFloor);
                floorData[1] = cModel.getCFightTowerVO(currentFloor + 1);
                floorData[2] = cModel.getCFightTowerVO(currentFloor + 2);
            }
            else if (currentFloor > 1 && currentFloor < mHeroTowerModel.MaxTowerLayer)
            {
                floorData[0] = cModel.getCFightTowerVO(currentFloor - 1);
                floorData[1] = cModel.getCFightTowerVO(currentFloor);
                floorData[2] = cModel.getCFightTowerVO(currentFloor + 1);
            }
            else if (currentFloor == mHeroTowerModel.MaxTowerLayer)
            {
                floorData[0] = cModel.getCFightTowerVO(currentFloor - 2);
                floorData[1] = cModel.getCFightTowerVO(currentFloor - 1);
                floorData[2] = cModel.getCFightTowerVO(currentFloor);
            }
            else
            {
                print("CurrentTowerLayer:" + mHeroTowerModel.CurrentTowerLayer);
                print("MaxTowerLayer:" + mHeroTowerModel.MaxTowerLayer);
                return;
            }
            // An empty source is set first, so the list is cleared before the three rows are
            // assigned.
            listFloors.setDataSource(new int[0]);
            listFloors.setDataSource(floorData.ToArray());
        }

        
        //{SLOT_BEGIN_EVENTS
        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            // Dispatch uses the clicked object's name; names not listed only get the base
            // handling.
            switch (objTarget.name)
            {
                case "bnRank":
                    sendCommand<OpenWindowCommand>(new WindowVO("HeroTowerListWindow"));
//{SLOT_BEGIN_BN_RANK
                    
//SLOT_END}
                    break;
                case "bnStart":
                    mHeroTowerModel.startFight();
//{SLOT_BEGIN_BN_START
                    
//SLOT_END}
                    break;
                case "bnFastFight":
                    mHeroTowerModel.requestFastFight();
//{SLOT_BEGIN_BN_FASTFIGHT
                    
//SLOT_END}
                    break;
                case "bnReset":
                    // With no resets left, the message depends on VIP level below or at least 15,
                    // and no reset dialog opens.
                    if (mHeroTowerModel.TowerResetTimes == 0)
                    {
                        MainModel model = mvcCharge.fetchModel<MainModel>();
                        if (model.vipInfo.Level < 15)
                        {
                            PopUpTextManager.getInstance().add("[ff0000]今日重置次数已经用完，请提升VIP等级[-]");
                        }
                        else
                        {
                            PopUpTextManager.getInstance().add("[ff0000]今日重置次数已经用完[-]");
                        }
                        return;
                    }
                    // Further checks and the confirmation choice happen in _readyReset; the model
                    // request is sent only after confirmation.
                    _readyReset();
//{SLOT_BEGIN_BN_RESET
                    
//SLOT_END}
                    break;
                case "bnHelp":
//{SLOT_BEGIN_BN_HELP
                    sendCommand<ShowHelpWindowCommand>(10014);
//SLOT_END}
                    break;
                case "bnGetReward":
                    MsgBox.ask("领取所有奖励后，将终止本次武神塔挑战", "温馨提示", _askSureGetReward);
                    break;
            }
        }

        private void _readyReset()
        {
            // Floor 1 needs no reset, so this check comes before the count check and spends
            // nothing.
            if (mHeroTowerModel.CurrentTowerLayer == 1)
            {
                PopUpTextManager.getInstance().add("[ff0000]您当前位于第一层，无需重置[-]");
                return;
            }

            if (mHeroTowerModel.TowerResetTimes <= 0)
            {
                PopUpTextManager.getInstance().add("[ff0000]今日次数已用完[-]");
                return;
            }
            // A positive cost opens the gold confirmation window with a tip callback and a
            // remember key; confirming calls _onDecideResetCost.
            if (resetCost > 0)
            {
                ExpendGoldTipWindow.Data data = new ExpendGoldTipWindow.Data();
                data.mContentFun = _getResetCostTip;
                data.mSureFunl = _onDecideResetCost;
                data.rememberkey = ExpendGoldTipWindow.DataType.HERO_TOWER_RESET;
                sendCommand<OpenWindowCommand>(new WindowVO("ExpendGoldTipWindow", data));
            }
            else
            {
                // Free resets get a plain yes/no box whose answer goes to _adkReset.
                MsgBox.ask("将要重置，确定重置请点击确认按钮！", string.Empty, _adkReset);
            }
        }

        private void _onDecideResetCost()
        {
            mHeroTowerModel.requestReset();
        }

        /// <summary>
        /// Built when the gold window asks for it, so it reads resetCost at that moment.
        /// </summary>
        private string _getResetCostTip()
        {
            return "[ff0000]重置需要消耗" + resetCost + "元宝;[-]\n确定重置吗？";
        }

        void _askSureGetReward(int button, object objParams)
        {
            // Only button 2 sends the reward request; any other value closes without effect.
            if (button == 2)
            {
                mHeroTowerModel.requestGetReward();
            }
        }

        /// <summary>
        /// Only button 2 sends the reset request.
        /// </summary>
        void _adkReset(int button, object objParams)
        {
            if (button == 2)
            {
                mHeroTowerModel.requestReset();
            }
        }
        //SLOT_END}
        //{SLOT_BEGIN_FUNC

        public override void dispose()
        {
            // Removes the binding added in Awake, so model replies stop calling Refresh on a
            // disposed window.
            mHeroTowerModel.removeDataBinding(Refresh, "CurrentTowerLayer");
            base.dispose();
        }

        //SLOT_END}
    }
}
