/*
 * Shows one mine row and drives its whole life cycle: locked, idle, counting down, and ready to
 * harvest. _updateUI reads the row's MineInfoVO and picks one of these states. While mining runs,
 * a one-second WTimer repeatedly calls _TimeUpdate, which recomputes the remaining time and the
 * speed-up cost from the server clock. When the remaining time reaches zero it switches the cell
 * to the harvest state. The button's GameObject name doubles as the action key. onTargetClick
 * reads it to choose between dispatching miners, paying to speed up, or harvesting.
 */
using game.common.utils;
using game.modules.bag.model.vo;
using game.modules.battle.model;
using game.modules.battle.model.vo;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.digMine.model;
using game.modules.digMine.model.vo;
using game.modules.mainModule.model;
using game.service.data;
using game.service.protocols;
using UnityEngine;
using teltabex.assistant.manager;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.commands;
using teltabex.display;
using teltabex.mvc;
using teltabex.vo;
using game.modules.store.views;

namespace game.modules.digMine.views.coms
{
    public class DigMineCell : WListItem
    {

        public UILabel mName;
        public UISprite mIcon;
        public UISprite mFlag;
        public UISprite mButton;
        public UILabel mButtonName;

        public UILabel txtCD;
        public UILabel txtSpeedUpCost;

        private DigMineModel mDigMineModel;
        private CMiningTempleteDBModel mTableData;
        private CEquipmentDBModel mItemModel;
        /// <summary>
        /// Remaining mining time in server-time units, floored at 0. It is written by _TimeUpdate
        /// and read by _updateUI and the speed-up click.
        /// </summary>
        private int m_leftTime;

        /// <summary>
        /// Set only for unlocked rows, so _TimeUpdate and the click handlers rely on the row having
        /// been shown as open.
        /// </summary>
        private MineInfoVO mData;

        /// <summary>
        /// Ticks _TimeUpdate once started. It is stopped when the countdown ends and in dispose.
        /// </summary>
        WTimer mWTimer;

        public DigMineCell()
        {

        }

        /// <summary>
        /// Caches the shared models and builds the timer once per cell. The timer is not started
        /// here; _updateUI starts it only for a running mine.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            mDigMineModel = mvcCharge.fetchModel<DigMineModel>();
            mTableData = mvcCharge.fetchModel<CMiningTempleteDBModel>();
            mItemModel = mvcCharge.fetchModel<CEquipmentDBModel>();

            WTimerCallBack timerCallBack = new WTimerCallBack();
            timerCallBack.onRunning += _TimeUpdate;
            mWTimer = new WTimer(1000, 0, false, timerCallBack);
        }

        /// <summary>
        /// Remaining time is the configured interval minus the time elapsed since
        /// MineInfo.MineTime. MineTimeType 1 and 2 pick intervalTime and intervalTime2; any other
        /// value picks intervalTime3.
        /// </summary>
        private void _TimeUpdate(object para)
        {
            int startTime = mData.info.MineTime;
            int nowTime = ServerTime.getServerTime();
            int passTime = nowTime - startTime;

            int duration = 0;
            switch (mData.info.MineTimeType)
            {
                case 1:
                    duration = mData.cdata.intervalTime;
                    break;
                case 2:
                    duration = mData.cdata.intervalTime2;
                    break;
                default:
                    duration = mData.cdata.intervalTime3;
                    break;
            }
            // Scales the config interval by 60 so it matches the server-time difference. For
            // example, intervalTime 30 gives 1800; started at 1000 and now at 1600, 1200 remains.
            duration *= 60;

            m_leftTime = System.Math.Max(0, duration - passTime);

            // On reaching zero the cell turns itself into the harvest state and stops the timer,
            // so no further ticks run.
            if (m_leftTime == 0)
            {
                txtCD.gameObject.SetActive(false);
                mButton.name = "bn_shouhuo";
                mButton.GetComponent<UISprite>().spriteName = "com_DaAnNiu";

                mFlag.gameObject.SetActive(false);

                mButtonName.text = "立刻收矿";

                mWTimer.stop();

                txtCD.text = "[00baff]开采时间[-]\n00:00:00";
                txtSpeedUpCost.text = "开采完成";
            }
            else
            {
                // Converts the remaining time to units of 60, with a floor of 1. 1200 gives 20,
                // and 30 gives 0.5, raised to 1.
                float mTime = System.Math.Max(m_leftTime / 60.0f, 1);
                txtCD.text = "[00baff]开采时间[-]\n" + Utils.getTimeFormat(m_leftTime);
                // The cost rounds up. With mTime 20, buyTimeBase 10 and buyTimeBaseGold 5, the
                // label shows ceil(20/10*5) = 10.
                txtSpeedUpCost.text = "加速消耗" + System.Math.Ceiling(mTime / mData.cdata.buyTimeBase * mData.cdata.buyTimeBaseGold) + "元宝";
            }
            if (!txtCD.gameObject.activeSelf)
            {
                txtCD.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The name and icon are shown for every row. Locked rows only show the unlock level; open
        /// rows call _TimeUpdate first so m_leftTime is current before a state is chosen.
        /// </summary>
        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);

            MineInfoVO dataVO = (MineInfoVO)objParam;
            CMiningTempleteVO _cdata = dataVO.cdata;
            CEquipmentVO activeItemData = mItemModel.getCEquipmentVO(_cdata.dropItemTempId);

            this.mName.text = "[00baff]矿点名称：[-]" + _cdata.name;
            this.mIcon.spriteName = dataVO.cdata.icon;

            if (dataVO.isOpen)
            {
                mData = dataVO;
                _TimeUpdate(null);

                // Harvest state: the server flags the mine as harvestable, or it was started and
                // its countdown already reached zero.
                if (dataVO.info.MineHarvest == 1 || (m_leftTime == 0 && dataVO.info.MineTime > 0))
                {
                    mButton.name = "bn_shouhuo";
                    mButton.GetComponent<UISprite>().spriteName = "com_DaAnNiu";

                    mButtonName.text = "立刻收矿";

                    txtCD.text = "[00baff]开采时间[-]\n00:00:00";
                    txtSpeedUpCost.text = "开采完成";
                }
                else if (m_leftTime > 0 && dataVO.info.MineTime > 0)
                {
                    // Running state: the countdown is still positive, so the timer starts and
                    // keeps the labels updated each second.
                    mButton.name = "bn_jiasu";
                    mButton.GetComponent<UISprite>().spriteName = "com_ChangYongAnNiu2";
                    mButtonName.text = "加速";

                    mFlag.gameObject.SetActive(true);
                    mWTimer.start();
                }
                else if (dataVO.info.MineTime == 0)
                {
                    // MineTime 0 means no mining has started, so the button offers to dispatch
                    // miners.
                    mButton.name = "bn_start";
                    mButton.spriteName = "com_DaAnNiu2";

                    this.txtCD.text = string.Empty;
                    mButtonName.text = "派遣矿工";
                    txtSpeedUpCost.text = string.Empty;
                }
                mButton.gameObject.SetActive(true);
            }
            else
            {
                // Locked rows hide the button, so no action key on this cell can be clicked.
                mButton.gameObject.SetActive(false);
                txtSpeedUpCost.text = string.Empty;
                txtCD.text = "[ff0000]采矿等级" + _cdata.level + "级开启[-]";
            }
        }

        /// <summary>
        /// Dispatches on the name that _updateUI gave the button.
        /// </summary>
        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);

            if (objTarget.name == "bn_start")
            {
                // Miners in use equal to total miners means none are free, so the time-choice
                // window is not opened.
                if (mDigMineModel.mStructChaMiningInfo.MinersUse == mDigMineModel.mStructChaMiningInfo.Miners)
                {
                    PopUpTextManager.getInstance().add("没有足够的矿工");
                }
                else 
                {
                    // Passes this row's list data to the window where the mining duration is
                    // chosen.
                    this.sendCommand<OpenWindowCommand>(new WindowVO("DigMineTimeWindow", data));
                }

            }
            else if (objTarget.name == "bn_jiasu")
            {
                // With no speed-ups left, players below VIP level 15 also see a hint to raise
                // their VIP level.
                if (mDigMineModel.mStructChaMiningInfo.MinersClearCDTimes <= 0)
                {
                    if (mvcCharge.fetchModel<MainModel>().vipInfo.Level < 15)
                    {
                        PopUpTextManager.getInstance().add("[ff0000]今日加速次数已经用完，请提升VIP等级[-]");
                    }
                    else
                    {
                        PopUpTextManager.getInstance().add("[ff0000]今日加速次数已经用完[-]");
                    }
                    
                }
                else
                {
                    // Recomputes the same cost as the label, from the m_leftTime of the last tick.
                    float mTime = System.Math.Max(m_leftTime / 60.0f, 1);

                    // A positive cost asks for confirmation first. A cost of zero or less sends
                    // the speed-up request at once.
                    if (mTime / mData.cdata.buyTimeBase * mData.cdata.buyTimeBaseGold > 0)
                    {
                        ExpendGoldTipWindow.Data mdata = new ExpendGoldTipWindow.Data();
                        // The prompt text is built when the window asks for it, using the captured
                        // mTime and the current remaining speed-up count.
                        mdata.mContentFun = () =>
                        {
                            double need = System.Math.Ceiling(mTime / mData.cdata.buyTimeBase * mData.cdata.buyTimeBaseGold);
                            string text = string.Format("你确定要消耗[ff9812]{0}元宝[-]来加速采矿吗?，\n今日剩余加速次数：[ff9812]{1}[-]",
                                need
                                , mDigMineModel.mStructChaMiningInfo.MinersClearCDTimes);
                            return text;
                        };
                        mdata.mSureFunl = () =>
                        {
                            mDigMineModel.request_MsgClearTimeMineData(mData.info.MineId);
                        };
                        // Tags the confirmation with the mining speed-up type.
                        mdata.rememberkey = ExpendGoldTipWindow.DataType.DigMine_JiaSu;
                        this.sendCommand<OpenWindowCommand>(new WindowVO("ExpendGoldTipWindow"
                       , mdata));
                    }
                    else {
                        mDigMineModel.request_MsgClearTimeMineData(mData.info.MineId);
                    }

                }

            }
            else if (objTarget.name == "bn_shouhuo")
            {
                // Harvest sends the request for this mine's id; the cell redraws when new data
                // arrives through _updateUI.
                mDigMineModel.request_MsgHarvestMineData(mData.info.MineId);
            }
        }

        /// <summary>
        /// Stops the countdown before base disposal so the timer does not tick on a disposed cell.
        /// </summary>
        public override void dispose()
        {
            if (mWTimer != null)
            {
                mWTimer.stop();
            }
            base.dispose();
        }
    }


}
