/*
 * Drives the step-by-step tutorial. triggeredId is the last guide step reached. GuideTrigger
 * components register the ids they serve into m_dicTriggers. tryTriggerGuide waits 100 ms and then
 * may show step triggeredId + 1 in the GuideBox, locking the screen. The box's click calls
 * finishGuide, which reports the step to the server, applies battle side effects for some ids and
 * tries the next step. Battle end can unpause or release waiting steps, and skipCurrent jumps past
 * all steps. initGuide must run before any trigger registers, because it creates the dictionary.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using teltabex.mvc;
using teltabex.display;
using teltabex.assistant.manager;
using teltabex.assistants.ui.layers;

using game.common;
using game.common.model;
using game.modules.battle.views.scripts;
using game.modules.battle.model;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.guide.model.vo;
using game.modules.mainModule.model;
using game.modules.mainModule.views;
using game.modules.guide.view;

using game.service.data;

namespace game.modules.guide.model
{
	public class GuideModel: WGameModel
	{
		/// <summary>
		/// Highest guide id reached. isGuideFinished treats every id below it as done.
		/// </summary>
		public int triggeredId;
		public int maxId;
		private Dictionary<int, GuideTriggerVO> m_dicTriggers;
		private GuideBox m_guideInstance;
		private bool m_bGuiding;
		/// <summary>
		/// While true, _triggerGuide returns early. finishGuide sets it after steps 12, 18, 53 and
		/// 54; battle end or skipCurrent clears it.
		/// </summary>
		private bool m_bNeedWaittingFighting;

		public GuideModel()
		{			
		}
		/// <summary>
		/// 获取是否正在指引
		/// </summary>
		public bool isGuiding
		{
			get
			{
				return m_bGuiding;
			}
		}

        /// <summary>
        /// 有时不想触发指引，这个变量设置为true就能够不触发指引
        /// 只能当次关卡不触发指引。下次关卡还会触发指引
        /// </summary>
        public bool notTrigger;
		/// <summary>
		/// 初始化指引
		/// </summary>
		/// <param name="lastId">上一次指引id</param>
		public void initGuide(int lastId)
		{
			triggeredId = lastId;
			// Starts with triggering blocked; _triggerGuide does nothing until notTrigger is
			// false.
			notTrigger = true;
				
			GuideBox pref = Resources.Load<GuideBox>("ui/GuideUI");
			m_guideInstance = (GuideBox)UnityEngine.Object.Instantiate(pref);
			m_guideInstance.visible = false;
			GuideLayer.Instance.add(m_guideInstance.guidingTip);
			m_guideInstance.guidingTip.visible = false;
			// The tip starts hidden and is placed at y 640 before any guide runs.
			m_guideInstance.guidingTip.y = 640f;

			m_dicTriggers = new Dictionary<int, GuideTriggerVO>();

			BattleControl.Instance.addOverListener(_onBattleOver);
		}

		/// <summary>
		/// 战斗结束
		/// </summary>
		/// <param name="bWin">是否胜利</param>
		private void _onBattleOver(bool bWin)
		{
            switch (BattleControl.Instance.battleType)
            {
                case 1:
                    {
                        // E.g. with triggeredId 2, step 2 is not yet finished, so the battle is
                        // paused and the next step is tried.
                        if (!isGuideFinished(2))
                        {
                            BattleControl.Instance.pause = true;
                            tryTriggerGuide();
                            return;
                        }
                    }
                    break;
                case 2://主线
                    {
                        if (!isGuideFinished(13))
                        {
                            // Clearing the wait flag lets a step held back after 12 or 18 proceed
                            // now that the battle is over.
                            m_bNeedWaittingFighting = false;
                            tryTriggerGuide();
                            return;
                        }

                        if (!isGuideFinished(18))
                        {
                            m_bNeedWaittingFighting = false;
                            tryTriggerGuide();
                            return;
                        }
                    }
                    break;
                case 3:
                    break;
                case 6://伏妖塔
                    {
                        if (!isGuideFinished(54))
                        {
                            BattleControl.Instance.pause = true;
                            m_bNeedWaittingFighting = false;
                            tryTriggerGuide();
                            return;
                        }

                        if (!isGuideFinished(55))
                        {
                            BattleControl.Instance.pause = true;
                            m_bNeedWaittingFighting = false;
                            tryTriggerGuide();
                            return;
                        }
                    }
                    break;
                default:
                    break;
            }
		}
		/// <summary>
		/// 注册指引触发点
		/// </summary>
		/// <param name="inst">指引触发点</param>
		public void registerGuideTrigger(GuideTrigger inst)
		{
			int[] ids = inst.ids;
			int numIds = ids.Length;
			
			CGuideDBModel cdata = MVCCharge.Instance.fetchModel<CGuideDBModel>();
			for(int i=0;i<numIds;i++)
			{
				int id = ids[i];
				// If an id is already registered, the first trigger keeps it.
				if(!m_dicTriggers.ContainsKey(id))
				{
					GuideTriggerVO vo = new GuideTriggerVO();
					vo.trigger = inst;
					vo.triggered = false;
					vo.cdata = cdata.getCGuideVO(id);
					m_dicTriggers.Add(id, vo);
				}
				//如果指引Id大于上次保存的id，那么尝试触发
				if(id > maxId)
				{
					maxId = id;
				}
				// May schedule more than one timeout. Only the first one that shows a guide runs,
				// because later ones see m_bGuiding and return.
				if(!isGuideFinished(id))
				{
					tryTriggerGuide();
				}
			}
		}

		/// <summary>
		/// 移除指引触发点
		/// </summary>
		/// <param name="inst">指引触发点</param>
		public void removeGuideTrigger(GuideTrigger inst)
		{
			int[] ids = inst.ids;
			int numIds = ids.Length;
			
			for(int i=0;i<numIds;i++)
			{
				int id = ids[i];
				// Removes entries by id alone, whichever trigger registered them.
				if(m_dicTriggers.ContainsKey(id))
				{
					m_dicTriggers.Remove(id);
				}
			}
		}
		/// <summary>
		/// 每一次指引结束都会执行，哪怕这一次指引并没有触发
		/// </summary>
		public void tryTriggerGuide()
		{
			if(m_bGuiding)
			{
				return;
			}

			// The 100 ms delay lets windows and triggers settle before the checks run; m_bGuiding
			// is checked again when the timeout fires.
			WTimerManager.Instance.addTimeout(_triggerGuide, 100u);
		}
		
		private void _triggerGuide(object obj)
		{
			if((notTrigger) ||
				(m_bGuiding) || 
				(m_bNeedWaittingFighting) ||
				m_guideInstance == null)
			{
				return;
			}

			List<WWindow> winsOnshow = WWindow.winsOnShow;
			int numWins = winsOnshow.Count;
			// Nothing is shown while no window is open.
			if(numWins == 0)
			{
				return;
			}

			int lastId = triggeredId;
			// Only the step right after triggeredId can fire, e.g. triggeredId 4 looks for id 5;
			// if 5 is not registered, nothing happens.
			int id = lastId + 1;
			GuideTriggerVO vo = null;
			m_dicTriggers.TryGetValue(id, out vo);
			if(vo == null)
			{
				return;
			}

			int level = MVCCharge.Instance.fetchModel<MainModel>().level;

			// A city-only step needs MainView to be the only open window and the player level to
			// reach the step's level, e.g. step level 10 with player level 9 waits.
			if(numWins == 1 && 
				winsOnshow[0] is MainView && 
				!vo.triggered && vo.trigger.onlyCity && 
				(vo.cdata.level <= level)
				)
			{
				//先将城市置为初始位置，然后再去指引
				(winsOnshow[0] as MainView).resetCityPos();

				_trigger(vo);
			}

			else if(!vo.triggered && !vo.trigger.onlyCity && (vo.cdata.level <= level))
			{
				_trigger(vo);
			}
		}

		/// <summary>
		/// 触发指引
		/// </summary>
		/// <param name="vo">触发者数据</param>
		private void _trigger(GuideTriggerVO vo)
		{
			m_bGuiding = true;
			m_guideInstance.show(vo);
			// triggeredId is now this step's id, which moves isGuideFinished forward for lower
			// ids.
			vo.triggered = true;
			//设置Id
			triggeredId = vo.cdata.id;
			//对层级进行修改，使得界面禁止交互
			_forbidInteraction(true);
		}

		/// <summary>
		/// 结束当前指引
		/// </summary>
		public void finishGuide()
		{
			m_bGuiding = false;
			//向服务端发送指引
			GuideTriggerVO vo = m_dicTriggers[triggeredId];
			MsgSetHelpIdData l_data = new MsgSetHelpIdData();
			l_data.CharacterId = MVCCharge.Instance.fetchModel<MainModel>().roleId;
			l_data.HelpId = vo.cdata.recordId;

			sendSocket(134, l_data);

			switch(triggeredId)
			{
				case 1:
					{
						//指引触发起松开暂停，以便让野怪与鬼火连接
						BattleControl.Instance.pause = false;
						//直接让鬼火数量变成最高
						BattleModel battleModel = MVCCharge.Instance.fetchModel<BattleModel>();
						battleModel.ghostTotal = 99;
					}
					break;
				case 3:
					{
						BattleControl.Instance.pause = false;
					}
					break;
				case 12:
					{
						m_bNeedWaittingFighting = true;
					}
					break;
				case 18:
					{
						m_bNeedWaittingFighting = true;
					}
					break;
				case 37:
					{
					}
					break;
				case 53:
					{
						m_bNeedWaittingFighting = true;
					}
                    break;
                // Step 54 both holds the next step until battle end and unpauses the battle.
                case 54:
                    {
                        m_bNeedWaittingFighting = true;
                    }
                    {
                        BattleControl.Instance.pause = false;
                    }
                    break;
                case 55:
                    {
                        BattleControl.Instance.pause = false;
                    }
					break;
			}

			// After the step ends, the screen stays locked only if the finished step's isLock is
			// 1.
			_forbidInteraction(vo.cdata.isLock == 1);

			//结束一次指引之后就去尝试触发新的指引
			tryTriggerGuide();
		}
		/// <summary>
		/// 获取指引是否结束
		/// </summary>
		/// <returns>true: 已完成，否则: 未完成</returns>
		/// <param name="id">指引id</param>
		public bool isGuideFinished(int id)
		{
			// Strictly lower: the step equal to triggeredId counts as unfinished, e.g. triggeredId
			// 13 makes isGuideFinished(13) false and isGuideFinished(12) true.
			return id < triggeredId;
		}
		/// <summary>
		/// 禁止交互
		/// </summary>
		/// <param name="bLock">true: 禁止，否则 : 启用</param>
		private void _forbidInteraction(bool bLock)
		{
			//指引交互，那么当前指引层置顶
			GuideLayer.Instance.lockScreen(bLock);
			//文字提示
			m_guideInstance.guidingTip.visible = bLock;
			if(bLock)
			{
				// Re-adds the tip to GuideLayer each time the screen is locked.
				GuideLayer.Instance.add(m_guideInstance.guidingTip);
			}
		}

		//跳过当前指引
		public void skipCurrent()
		{
			m_bGuiding = false;
			
			// 999999 makes isGuideFinished true for every lower id, and the next lookup is for
			// 1000000. This value, not a recordId, is what gets sent.
			triggeredId = 999999;
			//向服务端发送指引
			MsgSetHelpIdData l_data = new MsgSetHelpIdData();
			l_data.CharacterId = MVCCharge.Instance.fetchModel<MainModel>().roleId;
			l_data.HelpId = triggeredId;
			sendSocket(134, l_data);
			
			BattleControl.Instance.pause = false;
			m_bNeedWaittingFighting = false;

			m_guideInstance.hide();
			_forbidInteraction(false);
		}
	}
}
