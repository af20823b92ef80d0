/*
 * Keeps the client-side state for world events and ranking activities. At init it registers reply
 * handlers for world-event info and command 7000. It keeps only the world-event config rows whose
 * eventMainType is 1 in worldBosslist, turns their start and end strings into OpenDateList, and
 * creates a timer that calls _onRunTimer. requestGetWorldEvent and requestGetActivityInfo send the
 * current roleId. A reply with Result "TRUE" is stored in the field of the same name and published
 * through updateBinding, where views subscribe. The timer recomputes isOpen from the local clock
 * and the battle model's boss status.
 */
using System;
using System.Collections.Generic;
using game.common.model;
using game.common.vo;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.mainModule.model;
using game.service.data;
using game.service.protocols;
using game.service.socket;
using teltabex.assistant.manager;

namespace game.modules.eventModule.models
{
	//============================================================
	//<T>模型类，活动数据管理。</T>
	//============================================================
	public class EventsModel: WGameModel
	{
		private WTimer m_timer;
		public List<CWorldEventsVO> worldBosslist;
		/// <summary>
		/// One entry per worldBosslist row, in the same order; stays null until _initTimer runs,
		/// which _onRunTimer checks for.
		/// </summary>
		private List<WorldBossOpenDate> OpenDateList;
		/// <summary>
		/// True while the local time lies inside any boss window and the boss is not reported dead;
		/// views bind to "isOpen".
		/// </summary>
		public bool isOpen;
		public MsgGetWorldEventStatsResult worldEventInfo;
		public MsgGetActivityInfoResult currentActivityInfo;

		//------------------------------------------------------------
		//<T>构造函数。</T>
		//------------------------------------------------------------
		public EventsModel()
		{
		}

		//------------------------------------------------------------
		//<T>初始化模型。</T>
		//------------------------------------------------------------
		protected override void _initModel()
		{
			base._initModel();
			
			addSocketCallBack(SocketCommands.WORLD_EVENT_INFO, _onWorldEventInfo);
			// Command 7000 is used both to send activity requests and to receive their replies.
			addSocketCallBack(7000, _activityInfo);
			
			CWorldEventsDBModel worldDB = mvcCharge.fetchModel<CWorldEventsDBModel>();
			Dictionary<int, ObjectVO> dic = worldDB.getCollection();
			worldBosslist = new List<CWorldEventsVO>();
			foreach(var de in dic)
			{
				CWorldEventsVO cwvo = de.Value as CWorldEventsVO;
				// Rows of any other eventMainType are left out of the world boss list.
				if(cwvo.eventMainType == 1)
				{
					worldBosslist.Add (cwvo);
				}	
			}
			// _initTimer reads worldBosslist, so it must follow the filtering loop; the timer is
			// created last, after OpenDateList exists.
			_initTimer();
			m_timer = new WTimer(1000, 0, true, new WTimerCallBack(){onRunning = _onRunTimer});
		}
		
		public void requestGetWorldEvent()
		{
			MsgGetWorldEventStatsData data = new MsgGetWorldEventStatsData();
			data.CharacterId= mvcCharge.fetchModel<MainModel>().roleId;
			sendSocket (SocketCommands.WORLD_EVENT_INFO, data);
		}
		
		private void _onWorldEventInfo(SocketReceivedCommandCell cell)
		{
			MsgGetWorldEventStatsResult data = cell.getData<MsgGetWorldEventStatsResult>();
			// Only the literal "TRUE" is accepted; any other reply shows ResultMsg as a popup and
			// keeps the previous worldEventInfo.
			if(data.Result == "TRUE")
			{
				worldEventInfo = data;
				updateBinding("worldEventInfo");
			}
			else
			{
				teltabex.assistants.ui.PopUpTextManager.getInstance().add (data.ResultMsg);
			}
		}
		//时间控制世界boss
		private void _initTimer()
		{
			OpenDateList = new List<WorldBossOpenDate>();
			WorldBossOpenDate data ;
			data = new WorldBossOpenDate();
			foreach(CWorldEventsVO wvo in worldBosslist)
			{
				data = new WorldBossOpenDate();
				// DateTime.Parse throws FormatException on a config string it cannot read, which
				// stops model init at this row.
				data.start = DateTime.Parse(wvo.startTime);
				data.end = DateTime.Parse(wvo.endTime);
				OpenDateList.Add(data);
			}
		}

		/**
		 * 定时轮询事件
		 * */
		
		private void _onRunTimer(object para)
		{
			if(null == OpenDateList)
				return;

			// The previous state is kept so that bindings are notified only when isOpen actually
			// flips.
			bool tmp = isOpen;
			isOpen = false;

			MsgSyncWorldBossStatusResult result = mvcCharge.fetchModel<game.modules.battle.model.BattleModel>().SyncWorldBossStatus;

			// 测试状态
			foreach (var data in OpenDateList)
			{
				// Both bounds are strict: for a window from 20:00 to 20:30, 20:10 counts as open,
				// but exactly 20:00 or 20:30 does not.
				if(data.start.CompareTo(DateTime.Now) < 0 && data.end.CompareTo(DateTime.Now) > 0)
				{
					// A missing status (null) counts as alive; IsAlive with any value other than 1
					// keeps the window closed.
					if (result == null || result.IsAlive == 1)
					{
						isOpen = true;
						// When a window reopens, it notifies and returns at once; when isOpen was
						// already true, the loop finishes and the check below sees no change.
						if(tmp != isOpen)
						{
							updateBinding("isOpen");
							return;
						}
					}
				}
			}
				
			// 如果改变，则刷新
			if(tmp != isOpen)
			{
				updateBinding("isOpen");
			}
		}

		/// <summary>
		/// 活动信息
		/// </summary>
		public void requestGetActivityInfo (int type)
		{
			MsgGetActivityInfoData data = new MsgGetActivityInfoData();
			data.ActivityType =type;
			data.CharacterId = mvcCharge.fetchModel<MainModel>().roleId;
			sendSocket (7000, data);
		}

		private void _activityInfo (SocketReceivedCommandCell cell)
		{
			MsgGetActivityInfoResult data = cell.getData<MsgGetActivityInfoResult>();
			// Replies other than "TRUE" are dropped silently, with no popup as the world-event
			// handler shows.
			if(data.Result == "TRUE")
			{
				currentActivityInfo = data;	
				updateBinding("currentActivityInfo");
			}
		}
	}
}
