/*
 * Top bar showing the character's name, level, coin, yuanbao, experience, power, VIP level and an
 * activity tip. Awake registers the bar as a singleton and caches MainModel and TaskModel. Start
 * fills every label from roleInfo first and then binds handlers, so later syncs update individual
 * labels. The level handler also plays MainView's level-up effect. dispose unregisters the bar,
 * removes the same bindings and drops the model references.
 */
using teltabex.mvc;
using teltabex.commands;
using teltabex.assistants.ui.layers;
using teltabex.display;
using game.modules.roleModule.commands;
using game.modules.mainModule.model;
using game.modules.config.models.dbvo;
using game.modules.config.models;
using game.service.data;
using UnityEngine;
using game.common.utils;
using teltabex.assistants.ui;
using game.common.components;
using game.service.socket;
using game.modules.task.models;
using game.modules.task.commands;
using game.modules.task.models.vo;
using game.common.consts;
namespace game.modules.mainModule.views
{
    public class MainTopBarView : WComponent,IWSingleton
    {
        /// <summary>
        /// Animated tip that plays its first clip while getActivityTip is true and is stopped
        /// otherwise.
        /// </summary>
        public WMovieClip tipActivity;

        public UILabel txtVip;
        public UISprite roleIcon;
        public UISprite profFlag;

        private MainModel _mainModel;
        private TaskModel _taskModel;
        public MainTopBarView()
            : base()
        {
            
        }

        protected override void Awake()
        {
            base.Awake();
            mvcCharge.registerCustomSingleton(this);

            _mainModel = mvcCharge.fetchModel<MainModel>();
            _taskModel = mvcCharge.fetchModel<TaskModel>();
        }

        protected override void Start()
        {
            base.Start();
            // _initInfo runs before the bindings so the labels show current values even if no sync
            // ever arrives. It needs roleInfo to be set already.
            _initInfo();
            _initBindings();
        }

        private void _initBindings()
        {
            _mainModel.addDataBinding(_onLevel, "level");
            _mainModel.addDataBinding(_onYuanBao, "yuanBao");
            _mainModel.addDataBinding(_onCoin, "coin");
            _mainModel.addDataBinding(_onExp, "exp");
            _mainModel.addDataBinding(_onPower, "allPower");
            _mainModel.addDataBinding(_onVip, "vipInfo");
            // Both task keys feed the same handler. It recomputes the tip from TaskModel state and
            // ignores the value passed in.
            _taskModel.addDataBinding(refreshActivityTip, "Day7Task");
            _taskModel.addDataBinding(refreshActivityTip, "SignInTask");

        }

        private void _removeBindings()
        {
            _mainModel.removeDataBinding(_onLevel, "level");
            _mainModel.removeDataBinding(_onYuanBao, "yuanBao");
            _mainModel.removeDataBinding(_onCoin, "coin");
            _mainModel.removeDataBinding(_onExp, "exp");
            _mainModel.removeDataBinding(_onPower, "allPower");
            _mainModel.removeDataBinding(_onVip, "vipInfo");
            _taskModel.removeDataBinding(refreshActivityTip, "Day7Task");
            _taskModel.removeDataBinding(refreshActivityTip, "SignInTask");
        }

        /// <summary>
        /// Reads vipInfo, which _onVIPInfo refreshes before it notifies "vipInfo".
        /// </summary>
        private void _onVip(object objData)
        {
            txtVip.text = _mainModel.vipInfo.Level + string.Empty;
        }

        /// <summary>
        /// Shows the bound allPower value itself, after the power label text.
        /// </summary>
        private void _onPower(object objData)
        {
            getChildComponentByName<UILabel>("txtPower").text = "战力:"+objData + string.Empty;
        }

        private void _onExp(object objData)
        {
            // Integer percentage with truncation: exp 250 of maxExp 1000 gives 25, and 999 of 1000
            // gives 99. A maxExp of 0 throws DivideByZeroException.
            int percent = _mainModel.exp * 100 / _mainModel.maxExp;
            getChildComponentByName<FilledProgressBar>("prgExp").percent = percent;
            getChildComponentByName<UILabel>("txtExp").text = "经验值: "+percent+"%";
        }

        private void _onCoin(object objData)
        {
            // Ignores the passed value and shows MainModel's short coin text. _initInfo writes the
            // full number at start, so the label switches to short form on the first coin sync.
            getChildComponentByName<UILabel>("txtCoin").text = _mainModel.coinShort;
        }

        private void _onYuanBao(object objData)
        {
            // Casts the bound value to int and shortens it with the same helper used for coin.
            getChildComponentByName<UILabel>("txtYuanBao").text = Utils.getShortNumber((int)objData);
        }



        /// <summary>
        /// Plays MainView's level-up effect, fetched by name and cast, on every "level"
        /// notification. It then rewrites the level label from the model.
        /// </summary>
        private void _onLevel(object objData)
        {
            ((MainView)mvcCharge.fetchView("MainView")).playLevelUp();
            getChildComponentByName<UILabel>("txtLevel").text = "LV."+_mainModel.level + string.Empty;
        }

        /// <summary>
        /// Picks the icon prefix and profession flag from the profession (1, 2, or anything else),
        /// then appends "nan" when sex is 1 and "nv" otherwise. Example: profession 1 with sex 2
        /// gives icon "zhanshi_nv" and flag "prof_flag_1". The title and union labels are cleared.
        /// Reading vipInfo here creates the cached VIP snapshot if nothing has created it yet.
        /// </summary>
        private void _initInfo()
        {
            StructCharacterBase info = _mainModel.roleInfo;
            string url;
            string flag;
            switch (info.Profession)
            {
                case 1:
                    url = "zhanshi_";
                    flag = "prof_flag_1";
                    break;
                case 2:
                    url = "daoshi_";
                    flag = "prof_flag_2";
                    break;
                default:
                    url = "fashi_";
                    flag = "prof_flag_3";
                    break;
            }

            getChildComponentByName<UILabel>("txtTitle").text =string.Empty;
            getChildComponentByName<UILabel>("txtName").text = info.NickName;
            getChildComponentByName<UILabel>("txtLevel").text = "LV." + info.Level+string.Empty;
            getChildComponentByName<UILabel>("txtUnion").text = string.Empty;
            getChildComponentByName<UILabel>("txtCoin").text = info.Coin+string.Empty;
            getChildComponentByName<UILabel>("txtYuanBao").text =Utils.getShortNumber(info.YuanBao);
            // Same truncated percentage as _onExp, taken from roleInfo directly; it also throws
            // when MaxExp is 0.
            int percent = info.Exp * 100 / info.MaxExp;
            getChildComponentByName<FilledProgressBar>("prgExp").percent = percent;
            if (_mainModel.roleInfo.Sex == 1)
            {
                url += "nan";
            }
            else
            {
                url += "nv";
            }
            roleIcon.spriteName = url;
            profFlag.spriteName = flag;
            txtVip.text=_mainModel.vipInfo.Level+string.Empty;
           
        }

        private void refreshActivityTip(object objData)
        {
            bool visible = getActivityTip();
            tipActivity.visible = visible;
            if (visible)
            {
                tipActivity.playClip(0);
            }
            else
            {
                tipActivity.stop();
            }
        }

        /// <summary>
        /// Returns true when Day7New is set. Otherwise it returns true only when a sign-in task
        /// exists and its status is 1; with no sign-in task it returns false.
        /// </summary>
        private bool getActivityTip()
        {
            if (_taskModel.Day7New)
            {
                return true;
            }
            TaskInfoVO signTask = mvcCharge.fetchModel<TaskModel>().SignInTask;
            if (signTask == null)
            {
                return false;
            }
            if (signTask.TaskData.TaskStatus == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows or hides the child at path "bnChat/spNew".
        /// </summary>
        public void showChatNew(bool show)
        {
            getChildByName("bnChat/spNew").visible = show;
        }

        /// <summary>
        /// Unregisters the singleton and removes the bindings before nulling the models, because
        /// _removeBindings needs both model references.
        /// </summary>
        public override void dispose()
        {
            mvcCharge.removeCustomSingleton(this);
            _removeBindings();
            _mainModel = null;
            _taskModel = null;
            base.dispose();
        }
    }
}
