/*
 * Shows one ranking activity (level, stage or fighting) chosen by the parameter passed to show.
 * show looks up the activity config by that type, requests its activity info and fills the
 * remaining-time text and title sprite. When EventsModel publishes currentActivityInfo,
 * _onInfoRefresh builds ten rows for ranks 1 to 10 and binds them to the list. It also refreshes
 * the separate threshold-reward cell. The binding added in Awake is removed in dispose, which also
 * reopens PromotionWindow.
 */
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.assistants.ui.layers;
using teltabex.display;
using teltabex.mvc;
using game.common.components;
using game.common.utils;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.eventModule.models;
using game.modules.eventModule.views.comps;
using game.modules.task.models;
using teltabex.commands;
using teltabex.vo;

namespace game.modules.eventModule.views
{
	public class LevelRushWindow : WWindow
	{
		/// <summary>
		/// The numeric values double as the activity config id and as the ActivityType sent to the
		/// server.
		/// </summary>
		public enum RushType
		{
			level = 1, 	// 人物等级
			stage = 2,	// 副本推图
			fighting = 3	// 人物战力 
		};

		private EventsModel evtModel;

		public CactivityVO currentCvo;
		public WDynamicList list;
		public UISprite spTitle;
		public UILabel txtTimes;
		public DisplayObject txtEmpty;

		/// <summary>
		/// Stand-alone cell fed the int 11 rather than a rank row; LevelRushItemCell treats int
		/// data as the threshold-reward row.
		/// </summary>
		public LevelRushItemCell item;
		
		public RushType CrtType;
		//------------------------------------------------------------
		//<T>添加到显示。</T>
		//------------------------------------------------------------
		protected override void _addToDisplay()
		{
			TopLayer.Instance.add (this);
		}
		
		//------------------------------------------------------------
		//<T>唤醒时的处理函数。</T>
		//------------------------------------------------------------
		protected override void Awake()
		{
			base.Awake();
			
			evtModel = mvcCharge.fetchModel<EventsModel>();
			evtModel.addDataBinding(_onInfoRefresh, "currentActivityInfo");
			list.setArrangeMethod(-150, true);
		}
		
		//------------------------------------------------------------
		//<T>回收时的处理函数。</T>
		//------------------------------------------------------------
		public override void dispose()
		{
			evtModel.removeDataBinding(_onInfoRefresh, "currentActivityInfo");
			this.sendCommand<OpenWindowCommand>(new WindowVO("PromotionWindow"));
			base.dispose();
		}

		//------------------------------------------------------------
		//<T>信息更新。</T>
		//------------------------------------------------------------
		private void _onInfoRefresh(object objData)
		{
			LeverRushDataVO[] objs = new LeverRushDataVO[10];
			// Ranks 1–10 always get a row; a rank missing from ThreeInfo keeps data null, which
			// the cell shows as no player listed.
			for(int i = 0; i < 10; i++)
			{
				LeverRushDataVO obj ;
				obj = new LeverRushDataVO();
				obj.ranking = i+1;
				foreach(var data in evtModel.currentActivityInfo.ThreeInfo)
				{
					// If the server sends the same rank twice, the first entry wins.
					if(data.Ranking == obj.ranking)
					{
						obj.data = data;
						break;
					}
				}
				objs [i] = obj;
			}
			list.setDataSource(objs);
			// Through the cell's int path this yields award id rankingAwardType*1000+11, e.g. 3011
			// when rankingAwardType is 3.
			item.data = 11;
			item.forceUpdateUI ();
		}

		//------------------------------------------------------------
		//<T>显示。</T>
		//------------------------------------------------------------
		public override void show (object param = null)
		{
			base.show(param);

			CactivityDBModel database = mvcCharge.fetchModel<CactivityDBModel>();
			// The same number selects the activity config, the server request type and the title
			// sprite below.
			CrtType = (RushType)(int)param ;
			currentCvo = database.getCactivityVO((int)CrtType);
			// The reply arrives later through the "currentActivityInfo" binding, not as a return
			// value.
			evtModel.requestGetActivityInfo ((int)CrtType);
	
			//剩余时间计算

			string strTime = string.Empty;
			System.DateTime endDT = System.DateTime.Parse (currentCvo.overTime);
			int endTamp = Utils.ConvertDateTimeInt (endDT);
			// The remaining time is the config end time minus the server time; zero or less shows
			// the ended text instead of a countdown.
			int time = (int)(endTamp - ServerTime.getServerTime ());
			if (time <= 0)
			{
				strTime = "活动已结束\n奖励在活动结束后通过邮件发送";	
			}
			else
			{
				string timeStr = Utils.getTimeDateFormat (time);
				strTime = "活动剩余时间：[1c8ee5]" + timeStr + "[-]"+ "\n奖励在活动结束后通过邮件发送";
			}
			txtTimes.text = strTime;
			switch (CrtType) 
			{
			case RushType.level:
				spTitle.spriteName = "DengJiChongCi";
				break;
			case RushType.fighting:
				spTitle.spriteName = "ZhanLiPaiXing";
				break;
			case RushType.stage:
				spTitle.spriteName = "FuBenJinDu";
				break;
			}
		}

		private void AddContent(int type)
		{

		}

		/// <summary>
		/// Comparison for award rows, ascending by rankingLow; equal lows compare as 0.
		/// </summary>
		private int _sortFun(CArenaAwardVO v1, CArenaAwardVO v2)
		{
			if (v1.rankingLow < v2.rankingLow)
			{
				return -1;
			}	
			else if (v1.rankingLow > v2.rankingLow)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}
	}
}
