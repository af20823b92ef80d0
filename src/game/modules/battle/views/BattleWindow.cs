/*
 * Runs the main battle screen: the side buttons, the fireball meter that fills toward a random
 * event, and the animations that play when an event is opened. BattleModel feeds the screen
 * through the "eventOpenData" binding, which only stores the event. Clicking bnEvent requests the
 * event and starts the click effect and the timer. At fixed timer counts the timer hides the
 * effects and calls _showEvent, which shows the stored event once as chest items, a buff or a
 * fight prompt. Chest items are clones of the hidden "equipment" sprite; each flies out, waits,
 * flies to the bag and is destroyed.
 */
using System;
using System.Collections.Generic;
using game.modules.battle.model;
using game.modules.battle.views.comps;
using game.modules.battle.views.scripts;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.heroTower.model;
using game.modules.mainModule.model;
using game.modules.map.commands;
using game.modules.store.model;
using game.modules.store.views;
using game.service.data;
using UnityEngine;
using teltabex.assistant.manager;
using teltabex.assistants.ui;
using teltabex.assistants.ui.layers;
using teltabex.commands;
using teltabex.display;
using teltabex.mvc;
using teltabex.vo;

namespace game.modules.battle.views
{
	
	/// <summary>
	/// 参加战斗的窗口
	/// </summary>
	public class BattleWindow : WExclusionaryWindow
	{
		
		public BattleWindowMidBar midBar;

		private MsgFightResult m_msgFightResult;
		private BattleModel m_battleModel;
		/// <summary>
		/// Hidden prototype sprite cloned for each loot item.
		/// </summary>
		private UISprite template;
		/// <summary>
		/// Drives the staged effects after an event click; onTimerRunning acts on specific counts.
		/// </summary>
		private WTimer timer;
		/// <summary>
		/// Keeps the "meter full" effect to one showing per fill.
		/// </summary>
		private bool m_bFullPlayed;
		
		public BattleWindow()
		{
		}
		
		/// <summary>
		/// Every effect starts hidden. updateEventState(0) then places the fireball at the model's
		/// current ghostTotal without changing it.
		/// </summary>
		protected override void Start()
		{
			base.Start();
			
			m_battleModel=this.mvcCharge.fetchModel<BattleModel>();
			m_battleModel.addDataBinding(showEventOpenInfo, "eventOpenData");

			template=this.getChildComponentByName<UISprite>("equipment");
			template.gameObject.SetActive(false);

			this.getChildByName("midBar/bnEffectFull").visible=false;
			this.getChildByName("midBar/bnEffectClick").visible=false;
			this.getChildByName("midBar/bnEffectBox").visible=false;
			this.getChildByName("midBar/bnEffectCollection").visible=false;
			this.getChildByName("spBuffs").visible=false;
			
			WTimerCallBack callback=new WTimerCallBack();
			callback.onRunning=onTimerRunning;
			this.timer=new WTimer(100, 20, false, callback);
			this.updateEventState(0);
		}
		
		/// <summary>
		/// Moves midBar between two layouts according to screen aspect. rate is 0 at height/width
		/// 4:3 and 1 at 16:9, clamped outside that range. For 1.5: (1.5-1.333)/(1.778-1.333) is
		/// about 0.375, so midBar moves up by 0.375 of diff.
		/// </summary>
		private void _adjustLayout(object objParam)
		{
			//scale across iPhone4 iPhone5 iPhone6
			DisplayObject midBar=this.getChildByName("midBar");
			DisplayObject battleField=this.getChildByName("battleField");
			float padding=30; //小于会导致底部走动画时露出底图
			float fieldHeight=640; //从头像下沿至底座上沿
			float gridHeight=battleField.GetComponent<UISprite>().localSize.y-100;
			float diff=gridHeight - fieldHeight - padding;
			float top=battleField.y - fieldHeight+padding;
			float h6=4f/3f;
			float br=16f/9f;
			float realBr=(float)Screen.height/(float)Screen.width;
			
			float rate=Mathf.Min(1, (realBr-h6)/(br-h6));
			rate=Mathf.Max(0, rate);
			midBar.y=top-diff*rate;
			
			BattleLogOutput log=this.mvcCharge.fetchCustomSingleton<BattleLogOutput>();
			log.layout();
		}
		
		/// <summary>
		/// Buttons are told apart by object name. Names not listed get only the base handling.
		/// </summary>
		public override void onTargetClick(DisplayObject objTarget)
		{
			base.onTargetClick(objTarget);
			
			switch(objTarget.name)
			{
				case "bnSetting":
					BattleSettingWindow bsw1=(BattleSettingWindow)this.mvcCharge.fetchView("BattleSettingWindow");
					bsw1.show();
					break;
				case "bnFast":
					this._fastFight();
					break;
				case "bnMap":
					this.sendCommand<ShowCampaginMapsCommand>(-1);
					break;
				case "bnEvent":
					// Event opening is refused while a world boss fight is being prepared.
					if(this.m_battleModel.getWorldBossIsFighting())
					{
						PopUpTextManager.getInstance().add("在准备世界BOSS战斗中不能使用！");
						return;
					}
					this.m_battleModel.requestBattleEvent();
					this.playClickEffect();
					break;
				case "bnInfo":
					BattleSyncFightInfoWindow bsw2=(BattleSyncFightInfoWindow)this.mvcCharge.fetchView("BattleSyncFightInfoWindow");
					bsw2.show();
					break;
				case "bnNextFloor":
					HeroTowerModel heroTowerModel=mvcCharge.fetchModel<HeroTowerModel>();
					heroTowerModel.startFight();
					break;
				case "bnHeroAuto":
					// Toggling hero auto-fight off asks the model to switch map with null;
					// toggling it on starts the next hero tower fight.
					this.m_battleModel.heroAutoFighting=!this.m_battleModel.heroAutoFighting;
					this.midBar.updateHeroAutoFight(this.m_battleModel.heroAutoFighting);
					if(!this.m_battleModel.heroAutoFighting)
					{
						this.m_battleModel.requestSwitchMap(null);
					}
					else
					{
						HeroTowerModel heroTowerModel2=mvcCharge.fetchModel<HeroTowerModel>();
						heroTowerModel2.startFight();
					}
					break;
			}
		}
		/// 快速战斗
		private void _fastFight()
		{
			// battleType 3 cannot be sped up.
			if(this.m_battleModel.battleType == 3)
			{
				PopUpTextManager.getInstance().add("[ff0000]"+"竞技场战斗不可使用加速"+"[-]");
				return;
			}

			MainModel mainModel= this.mvcCharge.fetchModel<MainModel>();
			int fastFightTimes=mainModel.roleInfo.FastFightTimes;
			
			// With no uses left, players below VIP 15 are told to raise their VIP level, and
			// others are just told the uses are gone.
			if(fastFightTimes <= 0)
			{
				if(mainModel.vipInfo.Level<15)
				{
					PopUpTextManager.getInstance().add("[ff0000]"+"今日次数已经用完，请提升VIP等级"+"[-]");
				}
				else
				{
					
					PopUpTextManager.getInstance().add("[ff0000]"+"今日次数已经用完"+"[-]");
				}
				
				
				return;
			}
				
			// Nothing is requested here. The cost dialog calls GetContent for its text and
			// SureDelegate on confirm, and rememberkey lets it use the Battle_FastFight entry.
			ExpendGoldTipWindow.Data eagtwdata=new ExpendGoldTipWindow.Data();
			
            //战斗计损提示对话框
            eagtwdata.mContentFun = GetContent;
            eagtwdata.mSureFunl = SureDelegate;
            eagtwdata.rememberkey = ExpendGoldTipWindow.DataType.Battle_FastFight;
            this.sendCommand<OpenWindowCommand>(new WindowVO("ExpendGoldTipWindow", eagtwdata));

		}
        string GetContent()
        {
            StoreModel model=this.mvcCharge.fetchModel<StoreModel>();
            MainModel mainModel = this.mvcCharge.fetchModel<MainModel>();
            int fastFightTimes = mainModel.roleInfo.FastFightTimes;
            // canpossess is the VIP table's fastFight value minus the remaining uses. With 5 and 3
            // remaining it is 2, and 3 is passed as the second cost argument.
            int canpossess = mvcCharge.fetchModel<CvipDBModel>().getCvipVO(mainModel.roleInfo.VipLevel).fastFight - fastFightTimes;
            return 
                
                string.Format("快速战斗2小时将消耗[ff9812]{0}[-]你确定要使用吗？\n"
                +"今日剩余使用次数：[ff9812]{1}[-]", 
                    model.GetExpendDicToString(1, canpossess + 1), fastFightTimes);
        }
        void SureDelegate()
        {
            m_battleModel.requestFightReport(1);
        }
			
		/// <summary>
		/// Adds ghost to the meter. If the fireball clip is not created yet, the update is deferred
		/// to its created callback with ghost as the parameter.
		/// </summary>
		public void updateEventState(int ghost)
		{
			print("处理事件：：更新状态！！");
			
			getChildByName("huoqiu").visible=true;

			if(this.getChildComponentByName<WMovieClip>("huoqiu").created)
			{
				this._onHuoquiCreated(null, ghost);
			}
            else
            {
				this.getChildComponentByName<WMovieClip>("huoqiu").addCreatedListener(this._onHuoquiCreated, ghost);
            }
        }
		
		private void _onHuoquiCreated(WMovieClip mc, object objParams=null)
		{
			// Clamps the total at 100, then maps it to y: -230 + total*112/100 in integer math. 0
			// gives -230, 33 gives -194 and 100 gives -118.
			int val=(int)objParams;
			
			this.m_battleModel.ghostTotal+=val;
			
			if(this.m_battleModel.ghostTotal >= 100)
			{
				this.m_battleModel.ghostTotal=100;
			}
			
			getChildByName("huoqiu").visible=true;
			getChildByName("huoqiu").y=-230+this.m_battleModel.ghostTotal * 112 / 100;
			
			if(this.m_battleModel.ghostTotal == 100)
			{
				getChildByName("midBar/fire1").visible=true;
				getChildByName("midBar/fire2").visible=true;
				getChildByName("midBar/bnEvent").visible=true;
				
				// The full effect appears the first time 100 is reached. Any update below 100
				// rearms it.
				if(!this.m_bFullPlayed)
				{
					getChildByName("midBar/bnEffectFull").visible=true;
					this.m_bFullPlayed=true;
				}
			}
			else
            {
				this.m_bFullPlayed=false;
				getChildByName("midBar/fire1").visible=false;
				getChildByName("midBar/fire2").visible=false;
				getChildByName("midBar/bnEvent").visible=false;
			}
		}
		
		private void _playFullEffect(object para)
		{
			if(this.disposed)
			{
				return;
			}
			
			WMovieClip mc=this.getChildComponentByName<WMovieClip>("midBar/bnEffectFull");
			mc.gotoAndPlay(1);
		}
		
		private void _onFullEnd(object objParam)
		{
			this.getChildComponentByName<WMovieClip>("midBar/bnEffectFull").visible=false;
		}
		
		public void playCollectionEffect()
		{
			if(this.disposed)
			{
				return;
			}
			
			WMovieClip fx=this.getChildComponentByName<WMovieClip>("midBar/bnEffectCollection");
			fx.visible=true;
			fx.gotoAndPlay(1);
		}
		
		/// <summary>
		/// Hides the fire and event button and drops the fireball to its empty position. It then
		/// restarts the timer and plays the box and click effects, which onTimerRunning later
		/// hides.
		/// </summary>
		private void playClickEffect()
		{
			getChildByName("midBar/fire1").visible=false;
			getChildByName("midBar/fire2").visible=false;
			getChildByName("midBar/bnEvent").visible=false;
			
			getChildByName("huoqiu").y=-230f;
			
			this.timer.reset();
			
			WMovieClip fx2=this.getChildComponentByName<WMovieClip>("midBar/bnEffectBox");
			fx2.visible=true;
			fx2.gotoAndPlay(1);
			
			WMovieClip fx1=this.getChildComponentByName<WMovieClip>("midBar/bnEffectClick");
			fx1.visible=true;
			fx1.gotoAndPlay(1);
		}
		
		private void _playClickLater(WMovieClip mc, object objParams=null)
		{
			mc.gotoAndPlay(1);
		}
		
		private void onTimerRunning(object para)
		{
			// Count 5 ends the click effect, 11 shows the stored event and 13 ends the box effect.
			switch(this.timer.currentCount)
			{
				case 5:
					WMovieClip fx=this.getChildComponentByName<WMovieClip>("midBar/bnEffectClick");
					fx.stop();
					fx.visible=false;
					break;
				case 11:
					this._showEvent();
					break;
				case 13:
					WMovieClip fx2=this.getChildComponentByName<WMovieClip>("midBar/bnEffectBox");
					fx2.stop();
					fx2.visible=false;
					break;
			}
		}
		
		/// <summary>
		/// Only stores the event; it is shown later by the timer, after the click animation.
		/// </summary>
		private void showEventOpenInfo(object objData)
		{
			this.m_eventOpenData=objData as MsgEventsResult;
		}
		
		private void _showEvent()
		{
			// Nothing is shown if no event data has arrived by count 11.
			if(this.m_eventOpenData == null)
			{
				return;
			}
			
			switch(this.m_eventOpenData.EventType)
			{
				case 1:
					_showEquip(this.m_eventOpenData.EventChests);
					break;
				case 2:
				case 3:
					this._showBuffs(this.m_eventOpenData.EventBuff);
					break;
				case 4:
					this._showEventFight(this.m_eventOpenData.EventFight);
					break;
			}
			
			// The event is cleared after use so each one is shown at most once.
			this.m_eventOpenData=null;
		}
		
		/// <summary>
		/// 行为-遇到怪物
		/// </summary>
		/// <param name="fight"></param>
		private void _showEventFight(structFight fight)
		{
			MsgBox.ask("遇到一个敌人："+fight.EnemyRole.RoleName, "温馨提示");
		}
		
		private void _showBuffs(structBuff buffs)
		{
			CbuffDBModel cbuffdb=this.mvcCharge.fetchModel<CbuffDBModel>();
			CbuffVO buff=cbuffdb.getCbuffVO(buffs.BuffId);
			
			string str="[FFAC00]";
			str+=buff.buffName+"：[-]";
			str+=buff.buffDes+"（";
			str+="下一场战斗开始生效）";
			this.getChildComponentByName<UILabel>("battleField/txtBuff").text=str;
			
			BattleControl.Instance.addLog("获得了祝福"+str);
			
			this.getChildComponentByName<UISprite>("spBuffs").spriteName=buff.buffEffectResource+string.Empty;
			this.getChildByName("spBuffs").visible=true;
			
			// Grows the buff icon. reverseTween then shrinks it and hides it 1000 ms later.
			TweenScale t=this.getChildComponentByName<TweenScale>("spBuffs");
			t.PlayForward();
			EventDelegate.Add(t.onFinished, this.reverseTween);
		}
		
		private void reverseTween()
		{
			UITweener.current.PlayReverse();
			
			WTimerManager.Instance.addTimeout(this._hideBuffs, 1000);
		}
		private void _hideBuffs(object para)
		{
			if(this.disposed)
			{
				return;
			}
			
			getChildByName("spBuffs").visible=false;
		}
		
		private void _showEquip(structChests Chests)
		{
			string str="获得一个宝藏：";

			// arr is the chest's own list, so the coin and gold entries are added to
			// Chests.LootInfo itself.
			List<StructLootInfo> arr = Chests.LootInfo;
			
			if(Chests.Coin>0)
			{
				StructLootInfo si3=new StructLootInfo();
				str+="\n银币X"+Chests.Coin;
				// Item ids 500080 and 500088 stand for silver and gold. They also serve as sprite
				// names, and the loop below keeps them out of the name text because their amounts
				// are already listed.
				si3.ItemId=500080;
				arr.Add(si3);
				
			}
			if(Chests.Gold>0)
			{
				StructLootInfo si4=new StructLootInfo();
				str+="\n元宝X"+Chests.Gold;
				si4.ItemId=500088;
				arr.Add(si4);
				
			}
			for(int i=0; i < arr.Count; i++)
			{
				
				// Integer Random.Range excludes the upper bound, so items land with x in [-100,
				// 99] and y in [200, 379].
				int x=UnityEngine.Random.Range(-100, 100);
				int y=UnityEngine.Random.Range(200, 380);
                
				UISprite item=this._createItem(arr[i].ItemId+string.Empty);
				
				CEquipmentDBModel equipdb=this.mvcCharge.fetchModel<CEquipmentDBModel>();
                StructLootInfo si = arr[i];
                if (si.ItemId != 500080 && si.ItemId != 500088)
                {
                    str += "\n" + BattleControl.Instance.getItemName(si.ItemId, si.ItemQuality, si.ItemCount);
                }
				
				
				
				TweenPosition tw=item.gameObject.AddComponent<TweenPosition>();
				tw.from=new Vector3(0, 388, 0);
				tw.to=new Vector3(x, y, 0);
				tw.duration=0.1f;
				tw.method=UITweener.Method.EaseOut;
				tw.style=UITweener.Style.Once;
				EventDelegate.Add(tw.onFinished, this._flyToBag);
				
			}
			
			BattleControl.Instance.addLog(str);
		}
		
		private void _flyToBag()
		{
			// UITweener.current tells which cloned item finished, since all items share this
			// handler.
			GameObject go=UITweener.current.gameObject;
			UnityEngine.Object.Destroy(go.GetComponent<TweenPosition>());
			TweenPosition tw=go.AddComponent<TweenPosition>();
			tw.to=new Vector3(300, -600, 0);
			tw.duration=0.25f;
			// Each item waits a random 1.5–2 s before flying to the bag corner, so the items leave
			// one after another.
			tw.delay=UnityEngine.Random.Range(1.5f, 2f);
			tw.method=UITweener.Method.EaseOut;
			tw.style=UITweener.Style.Once;
			
			EventDelegate.Add(tw.onFinished, this._removeEquipChild);
		}
		
		private void _removeEquipChild()
		{
			UnityEngine.Object.Destroy(UITweener.current.gameObject);
		}
		
		private UISprite _createItem(string ids)
		{
			GameObject obj=(GameObject)UnityEngine.Object.Instantiate(this.template.gameObject);
			UISprite item=obj.GetComponent<UISprite>();
			
			item.spriteName=ids;
			
			this.addChildGameObject(obj);
			
			// The template was deactivated in Start, so each clone has to be activated.
			item.gameObject.SetActive(true);
			
			return item;
		}
		
		public override void dispose()
		{
			this.m_battleModel.removeDataBinding(this.showEventOpenInfo, "eventOpenData");

			this.m_msgFightResult=null;
			this.m_battleModel=null;
			this.template=null;
			// The timer is disposed here, so it must not fire into a disposed window.
			this.timer.dispose();
			this.m_bFullPlayed=false;

			base.dispose();
		}

		
		#region 解决显示行为块 
		MsgEventsResult m_eventOpenData;
		
		#endregion
	}
}
