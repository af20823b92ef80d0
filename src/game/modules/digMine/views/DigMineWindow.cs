/*
 * Main mining window with two tabs, the mine list ("putong") and the bomb list ("baopo"). On Start
 * it binds to DigMineModel so that the level and miner labels, the mine list and the hire effect
 * refresh whenever the model publishes data, then asks for fresh mine info. The bomb tab also
 * listens to the bag's items while it is selected. An explosion movie clip is kept hidden and gets
 * an action on its last frame that opens the award window with the model's bomb results; onExpMine
 * starts the clip. All bindings are removed in dispose.
 */
using System.Collections.Generic;
using teltabex.mvc;
using teltabex.commands;
using teltabex.vo;
using teltabex.display;
using teltabex.assistants.ui;
using teltabex.assistants.ui.layers;
using teltabex.assistants.ui.comps;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.digMine.model;
using game.service.data;
using game.modules.mainModule;
using game.modules.mainModule.commands;
using game.modules.digMine.model.vo;
using game.modules.digMine.views.coms;
using game.modules.bag.model;
using teltabex;
using game.common;
using game.common.components;
using game.modules.store.views;
using game.modules.guide.view;

namespace game.modules.digMine.views
{
    public class DigMineWindow : WExclusionaryWindow
    {
        public UILabel mxiankuanggong;
        public FilledProgressBar mjindutiao;
        public UILabel mLevel;
        public WDynamicList mputongList;
        public WDynamicList mbaopoList;
        public UISprite putongFlag;
        public UISprite baopoFlag;
        private CMiningBombDBModel mCMiningBombDBModel;
        private DigMineModel mDigMineModel;
        private CMineLevelDBModel mCMineLevelDBModel;
        public WMovieClip mWMovieClip;
        public WMovieClip zhaomuEffect;
        public GuideTrigger sendMinerGuide;

        protected override void Start()
        {
            base.Start();
            // The mine tab is selected by default; the two flag sprites mark which tab is active.
            putongFlag.gameObject.SetActive(true);
            baopoFlag.gameObject.SetActive(false);
            mputongList.setArrangeMethod(-180, true);
            mbaopoList.setArrangeMethod(180-20, false);
            mCMineLevelDBModel = mvcCharge.fetchModel<CMineLevelDBModel>();
            mCMiningBombDBModel = mvcCharge.fetchModel<CMiningBombDBModel>();
            mDigMineModel = mvcCharge.fetchModel<DigMineModel>();
            // The bindings are added before the request below, so its reply updates this view.
            mDigMineModel.addDataBinding(Refresh, "mStructChaMiningInfo");
            mDigMineModel.addDataBinding(Refresh1, "mMineInfoList");
            mDigMineModel.addDataBinding(_zhaomuEffect, "kuanggong");
            mDigMineModel.request_MsgGetMineInfoData();
            // The frame action can only be attached once the clip exists. Until then the same
            // setup is deferred to _AddCreateLis, which runs when the clip reports creation.
            if (mWMovieClip.created)
            {
                mWMovieClip.stop();
                mWMovieClip.visible = false;
                // The existence check ensures only one _AddFram action sits on the last frame when
                // this setup runs more than once.
                if (!mWMovieClip.clips[0].existsFrameAction(mWMovieClip.totalFrames, _AddFram))
                {
                    mWMovieClip.clips[0].addFrameAction(mWMovieClip.totalFrames, _AddFram, null, true);
                }
            }else
            {
                mWMovieClip.addCreatedListener(_AddCreateLis,null);
            }
        }

        /// <summary>
        /// Bound to the model's "kuanggong", which the model changes only after a successful hire.
        /// </summary>
        private void _zhaomuEffect(object objData)
        {
            zhaomuEffect.visible = true;
            zhaomuEffect.playClip(0);
        }

        private void _AddCreateLis(WMovieClip mClip, object param)
        {
            mWMovieClip.stop();
            mWMovieClip.visible = false;
            if (!mWMovieClip.clips[0].existsFrameAction(mWMovieClip.totalFrames, _AddFram))
            {
                mWMovieClip.clips[0].addFrameAction(mWMovieClip.totalFrames, _AddFram, null, true);
            }
        }

        /// <summary>
        /// Runs when the explosion clip reaches its last frame. It opens the award window with the
        /// bomb reply's mines and hides the clip again.
        /// </summary>
        private void _AddFram(object param) 
        {
            sendCommand<OpenWindowCommand>(new WindowVO("ExplodeMineAwardWindow", mDigMineModel.mZhanDanAwardList));
            mWMovieClip.visible = false;
        }

        /// <summary>
        /// Bound to the bag's "allItems" only while the bomb tab is open; it rebuilds the bomb list
        /// on each bag update.
        /// </summary>
        public void RefreshZhanDan(object objData)
        {
            HandleZhaDan();
        }

        /// <summary>
        /// Receives the model's StructChaMiningInfo. Idle miners are Miners - MinersUse, so 3 hired
        /// with 1 in use shows 2/3. The bar percent is 100 * MineExp / the level's required exp, so
        /// 50 of 200 gives 25.
        /// </summary>
        private void Refresh(object param)
        {
            StructChaMiningInfo tmpItem = param as StructChaMiningInfo;
            mLevel.text = "LV." + tmpItem.MineLevel + "  " + tmpItem.MineExp + "/" + mCMineLevelDBModel.getCMineLevelVO(tmpItem.MineLevel).exp;
            mxiankuanggong.text = "[00baff]空闲矿工：[-]" + (tmpItem.Miners - tmpItem.MinersUse) + "/" + tmpItem.Miners;
            mjindutiao.percent = (100 * tmpItem.MineExp / mCMineLevelDBModel.getCMineLevelVO(tmpItem.MineLevel).exp);
        }

        /// <summary>
        /// Also points the send-miner guide trigger at the first cell's button, which requires that
        /// cell to be a DigMineCell.
        /// </summary>
        private void Refresh1(object param)
        {
            List<MineInfoVO> tmpList = (List<MineInfoVO>)param;
            mputongList.setDataSource(tmpList.ToArray());
            if (mputongList.numItems > 0)
            {
                DigMineCell tempCell = mputongList.getItemAt(0) as DigMineCell;
                sendMinerGuide.takeOverWho = tempCell.mButton.gameObject;
            }
        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                // There are three outcomes. If MinersMax is below 3 and every miner is hired, only
                // a message appears. If there is room and at least one miner is already hired, a
                // confirm window shows the cost Miners * 500 (2 miners gives 1000) and hires on
                // confirm. Otherwise the hire is requested directly, for example with Miners 0 and
                // MinersMax above 0, or with MinersMax 3 and all hired, which leaves the server to
                // answer.
                case "zhaomu":
                    if (mDigMineModel.mStructChaMiningInfo.MinersMax < 3 && mDigMineModel.mStructChaMiningInfo.MinersMax == mDigMineModel.mStructChaMiningInfo.Miners)
                    {
                        PopUpTextManager.getInstance().add("[ff0000]矿工招募数已经用完，请提升VIP等级[-]");
                        break;
                    }
                    if (mDigMineModel.mStructChaMiningInfo.MinersMax > mDigMineModel.mStructChaMiningInfo.Miners && mDigMineModel.mStructChaMiningInfo.Miners > 0)
                    {
                        ExpendGoldTipWindow.Data data = new ExpendGoldTipWindow.Data();
                        data.mContentFun = () =>
                        {
                            string tmpText = "你确定要消耗[ff9812]" + mDigMineModel.mStructChaMiningInfo.Miners * 500 + "元宝[-]吗？";
                            return tmpText;
                        };
                        data.mSureFunl = () =>
                        {
                            mDigMineModel.request_MsgEmployMinerData();
                        };
                        data.rememberkey = ExpendGoldTipWindow.DataType.DigMine_ZhaoMu;

                        sendCommand<OpenWindowCommand>(new WindowVO("ExpendGoldTipWindow", data));
                    }
                    else mDigMineModel.request_MsgEmployMinerData();
                    break;
                // Switching back refreshes mine info and removes the bag listener that the bomb
                // tab added.
                case "putong":
                    putongFlag.gameObject.SetActive(true);
                    baopoFlag.gameObject.SetActive(false);
                    mDigMineModel.request_MsgGetMineInfoData();
                    mvcCharge.fetchModel<BagModel>().removeDataBinding(RefreshZhanDan, "allItems");
                    break;
                // Requests the bag and binds to its items so the bomb list follows bag changes,
                // then fills the list at once from config.
                case "baopo":
                    mvcCharge.fetchModel<BagModel>().requestBagInfo();
                    mvcCharge.fetchModel<BagModel>().addDataBinding(RefreshZhanDan, "allItems");
                    putongFlag.gameObject.SetActive(false);
                    baopoFlag.gameObject.SetActive(true);
                    HandleZhaDan();
                    break;
                // Each bomb button sends its own type code: 1, 2 or 3.
                case "bn_shaoliang":
                    mDigMineModel.request_MsgBombMineData(1);
                    break;
                case "bn_daliang":
                    mDigMineModel.request_MsgBombMineData(2);
                    break;
                case "bn_chengdun":
                    mDigMineModel.request_MsgBombMineData(3);
                    break;
                case "bnHelp":
                    sendCommand<game.modules.loginModule.commands.ShowHelpWindowCommand>((int)HelpType.DigMine);
                    break;
            }
        }

        /// <summary>
        /// Lists every bomb template from config in dictionary enumeration order; nothing is
        /// filtered by bag contents.
        /// </summary>
        public void HandleZhaDan()
        {
            List<CMiningBombVO> tmpBomb = new List<CMiningBombVO>();
            Dictionary<int, game.common.vo.ObjectVO> tmpCollect = mCMiningBombDBModel.getCollection();
            foreach (KeyValuePair<int, game.common.vo.ObjectVO> item in tmpCollect)
            {
                CMiningBombVO tmpItem = item.Value as CMiningBombVO;
                tmpBomb.Add(tmpItem);
            }
            mbaopoList.setDataSource(tmpBomb.ToArray());
        }

        /// <summary>
        /// Shows the explosion clip and plays it from frame 1; the last-frame action attached in
        /// Start then opens the award window.
        /// </summary>
        public void onExpMine()
        {
            mWMovieClip.visible = true;
            mWMovieClip.gotoAndPlay(1);
        }

        public override void hide()
        {
            // Asks for fresh bag data before the window closes.
            mvcCharge.fetchModel<BagModel>().requestBagInfo();
            base.hide();
        }

        public override void dispose()
        {
            // Removes every binding added here. The bag binding is removed even if the bomb tab
            // was never opened.
            mDigMineModel.removeDataBinding(Refresh, "mStructChaMiningInfo");
            mDigMineModel.removeDataBinding(Refresh1, "mMineInfoList");
            mDigMineModel.removeDataBinding(_zhaomuEffect, "kuanggong");
            mvcCharge.fetchModel<BagModel>().removeDataBinding(RefreshZhanDan, "allItems");
            base.dispose();
        }
    }
}
