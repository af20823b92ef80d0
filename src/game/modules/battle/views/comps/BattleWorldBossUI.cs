/*
 * Drives the world boss panel: HP bar and text, the cheer bonus label, and the quit, ranking,
 * cheer and revive buttons. Awake binds two BattleModel fields so that boss status syncs and cheer
 * results from the server redraw the panel; dispose removes both bindings. Start draws from the
 * newest data held: the sync or cheer result when present, otherwise the initial boss info. Cheer
 * and revive check a VIP value, then open a gold confirmation window whose confirm action sends
 * the request. Quit asks first, then requests a map switch and the quit.
 */
using game.common.components;
using game.modules.battle.model;
using game.modules.mainModule.model;
using game.modules.store.views;
using game.service.data;
using teltabex.assistant.manager;
using teltabex.assistants.ui;
using teltabex.commands;
using teltabex.display;
using teltabex.mvc;
using teltabex.vo;

namespace game.modules.battle.views.comps
{
    public class BattleWorldBossUI : DisplayObject
    {
        public FilledProgressBar hpBar;
        public UILabel txtBuff;
        public UILabel txtHp;
        private BattleModel btModel;

        protected override void Awake()
        {
            base.Awake();
            if (btModel == null)
            {
                btModel = MVCCharge.Instance.fetchModel<BattleModel>();
            }
            btModel.addDataBinding(_onWorldBossSync, "SyncWorldBossStatus");
            btModel.addDataBinding(_onWorldBossCheerBack, "WorldBossCheer");
        }

        protected override void Start()
        {
            base.Start();
            _initInfo();
        }

        /// <summary>
        /// Draws nothing until boss info exists. If no sync has arrived yet and the info says the
        /// boss is dead (IsAlive 0), the player is alerted, a map switch is requested and the panel
        /// is hidden.
        /// </summary>
        private void _initInfo()
        {
            if (btModel.WorldBossInfoData == null)
            {
                return;
            }

            if (btModel.SyncWorldBossStatus == null)
            {
                if (btModel.WorldBossInfoData.IsAlive == 0)
                {
                    MsgBox.alert("BOSS已经死亡", "温馨提示");
                    btModel.requestSwitchMap(null);
                    visible = false;
                    return;
                }
                updateBossHp(btModel.WorldBossInfoData.BossHp, btModel.WorldBossInfoData.BossMaxHp);
            }
            else
            {
                _onWorldBossSync(btModel.SyncWorldBossStatus);
            }



            // The cheer count comes from the initial info until the first cheer result is stored
            // in the model.
            if (btModel.WorldBossCheer == null)
            {
                updateBuff(btModel.WorldBossInfoData.CheerCounts);
            }
            else
            {
                updateBuff(btModel.WorldBossCheer.CheerCounts);
            }

            // If a quit has already been requested, spBottom is hidden here as well.
            if (btModel.WorldBossQuitting)
            {
                getChildByName("spBottom").visible = false;
            }
        }

        /// <summary>
        /// Ignores its argument and reads the model field, so it works both as a binding callback
        /// and as the direct call from _initInfo.
        /// </summary>
        private void _onWorldBossSync(object objData)
        {
            MsgSyncWorldBossStatusResult data = btModel.SyncWorldBossStatus;

            updateBossHp(data.BossHp, data.BossMaxHp);
        }

        /// <summary>
        /// The float division keeps the fraction before scaling. Example: 2500 of 10000 gives 25,
        /// and the text reads "2500/10000".
        /// </summary>
        public void updateBossHp(int current, int total)
        {
            hpBar.percent = (int)(current / ((float)total) * 100);
            txtHp.text = current + "/" + total;
        }

        /// <summary>
        /// Each cheer level adds 10%. Example: 3 gives "30%". The text is wrapped in NGUI colour
        /// markup.
        /// </summary>
        public void updateBuff(int leyer)
        {
            string lvInfo = "[FFAC00]";
            lvInfo += "鼓舞：";
            lvInfo += leyer * 10 + "%攻击[-]";
            txtBuff.text = lvInfo;
        }

        private void _onWorldBossCheerBack(object objParam)
        {
            MsgWorldBossCheerResult data = btModel.WorldBossCheer;

            updateBuff(data.CheerCounts);
        }

        /// <summary>
        /// Acts on the clicked child's name. The ranking button sends the request and opens the
        /// window in the same step.
        /// </summary>
        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                case "bnQuit":
                    _readyQuitWorldBoss();
                    break;
                case "bnRanklist":
                    btModel.requestWorldBossRanklist();
                    MVCCharge.Instance.sendCommand<OpenWindowCommand>(new WindowVO("WorldBossRanklistWindow", null));
                    break;
                case "bnBuff":
                    _readyBuff();
                    break;
                case "bnRelive":
                    _readyRelive();
                    break;
            }
        }

        /// <summary>
        /// A worldBossWish value of 0 blocks cheering. A count of 10 is treated as full, checked
        /// against the newest cheer count held. The confirmation states a fixed cost of 20, and
        /// only confirming sends the request.
        /// </summary>
        private void _readyBuff()
        {
            MainModel mainModel = MVCCharge.Instance.fetchModel<MainModel>();
            if (mainModel.vipInfo.cdata.worldBossWish == 0)
            {
                PopUpTextManager.getInstance().add("需要至少VIP2");
                return;
            }

            if (btModel.WorldBossCheer == null)
            {
                if (btModel.WorldBossInfoData.CheerCounts == 10)
                {
                    PopUpTextManager.getInstance().add("鼓舞值已满");
                    return;
                }
            }
            else
            {
                if (btModel.WorldBossCheer.CheerCounts == 10)
                {
                    PopUpTextManager.getInstance().add("鼓舞值已满");
                    return;
                }
            }

            ExpendGoldTipWindow.Data data = new ExpendGoldTipWindow.Data();
            data.mContentFun = delegate ()
            {
                return "你确定要花费" + 20 + "个元宝鼓舞吗？";
            };
            data.mSureFunl = delegate ()
            {
                btModel.requestWorldBossCheer();
            };
            data.rememberkey = ExpendGoldTipWindow.DataType.WorldBoss_buff;
            MVCCharge.Instance.sendCommand<OpenWindowCommand>(new WindowVO("ExpendGoldTipWindow", data));
        }
        /// <summary>
        /// Refused while the battle controller reports fighting. A worldBossRevive value of 0
        /// blocks it. Otherwise a confirmation with the fixed cost of 20 is shown, and confirming
        /// sends the revive request.
        /// </summary>
        private void _readyRelive()
        {
            if (scripts.BattleControl.Instance.isFighting)
            {
                PopUpTextManager.getInstance().add("无需复活");
                return;
            }
            MainModel mainModel = MVCCharge.Instance.fetchModel<MainModel>();
            if (mainModel.vipInfo.cdata.worldBossRevive == 0)
            {
                PopUpTextManager.getInstance().add("[ff0000]需要VIP2，请提升VIP等级[-]");
                return;
            }
            ExpendGoldTipWindow.Data data = new ExpendGoldTipWindow.Data();
            data.mContentFun = delegate ()
            {
                return "你确定要花费" + 20 + "个元宝复活吗？";
            };
            data.mSureFunl = delegate ()
            {
                btModel.requestWorldBossRevive();
            };
            data.rememberkey = ExpendGoldTipWindow.DataType.WorldBoss_relive;
            MVCCharge.Instance.sendCommand<OpenWindowCommand>(new WindowVO("ExpendGoldTipWindow", data));
        }


        private void _readyQuitWorldBoss()
        {
            MsgBox.ask("退出世界BOSS将清除所有祝福，你确定要退出吗？", "温馨提示", _sureExitWorldBoss);
        }

        /// <summary>
        /// Only button 2 acts. It sends the map switch and quit requests, then sets
        /// WorldBossQuitting so _initInfo also hides spBottom.
        /// </summary>
        private void _sureExitWorldBoss(int button, object objParams)
        {
            if (button == 2)
            {

                btModel.requestSwitchMap(null);
                btModel.requestWorldBossQuit();
                btModel.WorldBossQuitting = true;
                getChildByName("spBottom").visible = false;
            }
        }

        /// <summary>
        /// Removes the two bindings added in Awake before dropping the model reference.
        /// </summary>
        public override void dispose()
        {
            btModel.removeDataBinding(_onWorldBossSync, "SyncWorldBossStatus");
            btModel.removeDataBinding(_onWorldBossCheerBack, "WorldBossCheer");
            btModel = null;


            base.dispose();
        }
    }
}
