/*
 * Drives the main city screen. Dragging turns the city, with slower parallax for the clouds and
 * background. Mail and task effects switch on and off from model data, and a level-up clip plays
 * on a top-layer panel. Named buttons open other windows through OpenWindowCommand, many of them
 * after a function-level check. Start wires the level-up clip, the press listener and the mail
 * binding, and dispose undoes the drag hook and the binding. Drag state is a single stored mouse x
 * that each frame callback compares against and then replaces.
 */
using System.Collections.Generic;
using UnityEngine;
using teltabex.display;
using teltabex.mvc;
using teltabex.vo;
using teltabex.commands;
using game.modules.mainModule.model;
using game.modules.mail.model;
using teltabex.assistants.ui.layers;
using game.modules.mainModule.views.comp;
using game.modules.mainModule.commands;
using game.modules.guide.model;
using game.common;
using game.modules.task.views.vo;
using game.modules.task.views;
using game.modules.task.models;
using game.service.data;
using teltabex.assistants.manager;
using teltabex.assistants.ui;
using game.modules.store.views;
using game.modules.config.models;
using game.modules.config.models.dbvo;

namespace game.modules.mainModule.views
{
	public class MainView : WExclusionaryWindow
	{
		public WMovieClip mcLevelUp;
		public DisplayObject levelupPanel;
		public DisplayObject cityBg;
		public DisplayObject cityClouds;
		public DisplayObject city;

        public GameObject stage;
		public WMovieClip mTipMail;

        public WMovieClip TaskEffect;
		
		private float m_dMouseX;
		private MainModel mMainModel;
        private MailModel mMailModel;
		public bool isInteractive;
		
		#region 初始化
		protected override void Start() {
			base.Start();
			// The level-up clip may still be loading, so its setup runs now or once the created
			// event fires.
			if(mcLevelUp.created){
				_initLevelupClip(null);
			}
			else{
				mcLevelUp.addCreatedListener(_initLevelupClip);
			}
			sendCommand<MainViewCreatedCommand>(null);
			// Presses on the window itself start and end dragging; MainButton forwards presses on
			// its buttons to the same handler through onMousePress.
			addPressListener(gameObject, _onPress);
			mMainModel = mvcCharge.fetchModel<MainModel>();
            mMailModel = mvcCharge.fetchModel<MailModel>();

            // The binding keeps the mail tip in step with changes to mMailList; dispose removes it
            // again.
            mMailModel.addDataBinding(_CheckOrHaveAwardMail, "mMailList");
		}

        private void _CheckOrHaveAwardMail(object param) 
        { 
           
           List<StructMail> mailList = param as List<StructMail>;
            int nHaveSystemMailNum = 0;//下可以领的数量
            // The loop stops at the first mail carrying coins, gold, athletic points or items, so
            // the count is only 0 or 1 and just decides whether the tip shows; mails with no
            // contents are skipped.
            foreach (StructMail strmail in mailList)
            {
                StructMailContain structmail = strmail.MailContain;
                if (structmail == null)
                    continue;
                if(structmail.Coin >0 || structmail.Gold >0 || structmail.AthleticPoint >0 || structmail.MailItems.Count > 0) {
                    nHaveSystemMailNum++;
                    break;
                }
            }
            if (nHaveSystemMailNum > 0) ShowTipMailEffect(true);
            else ShowTipMailEffect(false);

        }

        private void ShowTipMailEffect(bool orShow) 
        {
            if (orShow)
            {
                mTipMail.visible = true;
                mTipMail.playClip(0);
            }
            else { 
                mTipMail.stop();
                mTipMail.visible = false;
            }
        }

        public void showTaskFinishedEffect(bool isShow)
        {
            // Returning early when visibility already matches keeps repeated calls from restarting
            // the clip.
            if (TaskEffect.visible == isShow) return;
            TaskEffect.visible = isShow;
            if (isShow)
            {
                TaskEffect.playClip(0);
            }
            else
            {
                TaskEffect.stop();
            }

        }

		public void onMousePress(GameObject go, bool state) {
			_onPress(go, state);
		}

		private void _onPress(GameObject go, bool state) {
			if(state) 
				_startDrag();
			else
				_endDrag();
		}

		private void _startDrag() {
			m_dMouseX = _getMouseX();
			// The per-frame callback runs until _endDrag removes it, and the stored x is the
			// reference for its first frame.
			EnterFrame.Instance.add(_doDrag);
		}

		private float _getMouseX() {
			return Input.mousePosition.x;
		}

		private void _endDrag() {
			EnterFrame.Instance.remove(_doDrag);
		}

		/// <summary>
		/// Each frame the city turns by a tenth of the horizontal mouse movement, against its
		/// direction: moving right 100 pixels gives delta 10, so a rotation of 45 becomes 35.
		/// Results above 180 are held at 310 or more and the rest at 50 or less, so dragging left
		/// 100 pixels from 45 gives 55, which is clamped to 50.
		/// </summary>
		private void _doDrag(object objParam) {
			float a = 0.1f;
			float mousex = _getMouseX();
			float delta = a*(mousex-m_dMouseX);
			float rol = city.rotation-delta;
			
			print("_doDrag:"+rol);
			
			if(rol > 180)
				rol = Mathf.Max(310, rol);
			else
				rol = Mathf.Min(50, rol);
			
			city.rotation = rol;
			// Clouds follow at half the city's angle and the background at a quarter, measured
			// back from 360 on the high side: rol 320 gives clouds 340 and background 350, while
			// rol 40 gives 20 and 10.
			if(rol >= 310) {
				cityClouds.rotation = 360-(360-rol)/2;
				cityBg.rotation = 360-(360-rol)/4;
			}
			else {
				cityClouds.rotation = rol/2;
				cityBg.rotation = rol/4;
			}
			
			
			// Storing the current x means the next frame uses only the new movement, not the total
			// since the press.
			m_dMouseX = mousex;
		}

		public override void dispose() {
			// Removing the frame callback first stops drag updates from running on after the
			// window is disposed.
			_endDrag();
            mMailModel.removeDataBinding(_CheckOrHaveAwardMail, "mMailList");
			base.dispose();
		}
		
		private void _initLevelupClip(WMovieClip mc, object objParams = null) {
			mcLevelUp.visible = false;
			levelupPanel.visible = false;
			WClip c = mcLevelUp.getClip("mc1");
			// An action on the last frame of mc1 hides the clip and panel again and asks the guide
			// model to try a guide.
			c.addFrameAction(c.totalFrames, _onLevelupEnd);
			TopLayer.Instance.add(levelupPanel);
		}
		#endregion
		
		#region 窗口
		public override void show(object param = null) {
			base.show(param);
			// Each show turns the city, clouds and background back to zero and, in auto mode,
			// picks the day or night atlas again from the current hour.
			resetCityPos();
			MainCityPart.refreshIfAutoState();
		}

		public void resetCityPos() {
			city.rotation = 0;
			cityBg.rotation = 0;
			cityClouds.rotation = 0;
		}
		#endregion
		
		#region 升级面板
		public void playLevelUp() {
			mcLevelUp.visible = true;
			levelupPanel.visible = true;
			mcLevelUp.playClip("mc1");
		}
		
		private void _onLevelupEnd(object objParam) {
			mcLevelUp.visible = false;
			levelupPanel.visible = false;
			mvcCharge.fetchModel<GuideModel>().tryTriggerGuide();
		}
		#endregion
		
		#region 按钮
		public override void onTargetClick(DisplayObject objTarget) {
			base.onTargetClick(objTarget);
			// Buttons are matched by object name; cases going through _tryOpenWindow depend on a
			// function's open level, while the others open directly or only show a popup message.
			switch(objTarget.name) {
			case "bnPets":
				_tryOpenWindow((int)eFunction.GHOST_HOUSE, "GhostWindow");
				break;
			case "bnBag":
				sendCommand<OpenWindowCommand>(new WindowVO("BagUI"));
				break;
			case "bnRole":
				sendCommand<OpenWindowCommand>(new WindowVO("RoleWindow"));
				break;
			case "bnFight":
				sendCommand<OpenWindowCommand>(new WindowVO("BattleWindow"));
				break;
			case "bnHome":
				sendCommand<OpenWindowCommand>(new WindowVO("MainView"));
				break;
			case "bnChat":
				sendCommand<OpenWindowCommand>(new WindowVO("ChatWindow"));
				break;
			case "bnSmelt":
				WindowVO vo = new WindowVO("EquipCastWindow");
                sendCommand<OpenWindowCommand>(vo);
				break;
			case "bnOperation":
				_tryOpenWindow((int)eFunction.OPERATION, "HeroTowerWindow");
				break;
			case "bnSkills":
				_tryOpenWindow((int)eFunction.SKILL, "GhostAltarWindow");
				break;
			case "bnShop":
				// The extra argument 1 reaches the store window as its WindowVO parameter.
				_tryOpenWindow((int)eFunction.MALL, "StoreWindow", 1);
				break;
			case "bnArena":
				_tryOpenWindow((int)eFunction.ARENA, "PalaistraWindow");
				break;
			case "bnMail":
				sendCommand<OpenWindowCommand>(new WindowVO("MailWindow"));
				break;
			case "bnGodMonster":
				_tryOpenWindow((int)eFunction.OFFICE_DEMON, "GodMonsterWindow");
				break;
			case "bnSociaty":
				_tryOpenWindow((int)eFunction.GUILD, "SociatyWindow");
				break;
			case "bnTask":
                
                    sendCommand<OpenWindowCommand>(new WindowVO("TaskWindow"));
                  
				break;
			case "bnAddCoins":
				_buyCoins();
				break;
			case "bnDigMine":
				_tryOpenWindow((int)eFunction.COLLECT_GHOSTS, "DigMineWindow");
				break;
			case "bnSetting":
				sendCommand<OpenWindowCommand>(new WindowVO("SysSettingWindow"));
				break;
			case "bnActivity":
				sendCommand<OpenWindowCommand>(new WindowVO("PromotionWindow"));
				break;
			case "bnAddvip":
				sendCommand<OpenWindowCommand>(new WindowVO("VIPInfoWindow"));
				break;
			case "bnAddYuanBao":
			case "bnChong":
                PopUpTextManager.getInstance().add("[ff0000]测试期间充值暂不开放[-]");
				break;
			case "bnDragonCity":
				PopUpTextManager.getInstance().add("[FF0000]功能暂未开放[-]");
				break;
			case "bnWorldBoss":
				_tryOpenWindow((int)eFunction.DAY_BOSS,"WorldBossMapWindow");
				break;
			}
		}

		/// <summary>
		/// checkFunctionIsOpen returns a positive level while the function is locked; that level is
		/// shown in a popup and nothing opens. A result of zero or less opens the window with
		/// objParam.
		/// </summary>
		private bool _tryOpenWindow(int nFun, string winName, object objParam = null) {
			int nUp = mMainModel.checkFunctionIsOpen(nFun);
			if(nUp > 0) {
				PopUpTextManager.getInstance().add("[FF2F2F]开放等级："+nUp+"级[-]");
				return false;
			}
			sendCommand<OpenWindowCommand>(new WindowVO(winName, objParam));
			return true;
		}

		private void _buyCoins() {
			ExpendGoldTipWindow.Data data = new ExpendGoldTipWindow.Data();
			// The content is a callback, so the model values are read when it runs, not when this
			// method runs.
			data.mContentFun = () => {
				CSystemConfigVO csco = mvcCharge.fetchModel<game.modules.store.model.StoreModel>().GetExpendTimesInfo((int)ExpendGoldTipWindow.DataType.Buy_Coin);
				// The offer grows by 1500 for each level above 1, starting from 20000: level 10
				// gives 9 × 1500 + 20000 = 33500.
				int GetCount = (mMainModel.level-1) * 1500 + 20000;
				// Remaining purchases are the VIP level's buyMoney allowance minus the purchases
				// already made; the cost is looked up for that number plus one.
				int theBuyMoneyTimes = mvcCharge.fetchModel<CvipDBModel>().getCvipVO (mMainModel.roleInfo.VipLevel).buyMoney - mMainModel.BuyCoinTimes;
				string cost = mvcCharge.fetchModel<game.modules.store.model.StoreModel>().GetExpendDicToString((int)ExpendGoldTipWindow.DataType.Buy_Coin , theBuyMoneyTimes+1);
				// The amount fills both {0} and {2}, and {3} shows BuyCoinTimes itself.
				string param = string.Format("购买[ff9812]{0}[-]银币需消耗[ff9812]{1}[-]\n你确定要购买[ff9812]{2}[-]银币?\n\n今日还可购买[ff9812]{3}[-]次",GetCount,cost,GetCount,mMainModel.BuyCoinTimes);
				return param;
			};
			data.mSureFunl = () => {
				mMainModel.request_MsgBuyCoinData();
			};
			data.rememberkey = ExpendGoldTipWindow.DataType.Buy_Coin;
			// Confirming sends the buy request to MainModel; the dialog itself opens only if the
			// GOLD function is unlocked.
			_tryOpenWindow((int)eFunction.GOLD, "ExpendGoldTipWindow", data);
		}

		#endregion

	}
}
