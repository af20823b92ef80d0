/*
 * List row for one day of a seven-day reward track, bound to a CTaskSubVO whose taskSubId is the
 * day number. _updateUI compares that day with TaskModel.Day7LastIndex and the track task's
 * status. From that it picks the day sprite, the state sprite and whether the get button shows. It
 * then builds three reward slots: money first, gold next, and the configured award items filling
 * the rest in order. Building the slots also recounts TaskModel.Day7TodayEquipCount from the
 * rewards of type 1. Clicking a slot opens ItemTipWindow for the reward in that slot.
 */
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.vo;
using UnityEngine;
using teltabex.commands;
using teltabex.components;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.task.models;
using game.modules.task.models.vo;
using game.common.components;


namespace game.modules.task.views.comp
{
	///<summary>
	///	 Day7ItemCell
	///</summary>
	public class Day7ItemCell : WListItem
	{
		//----------------变量,属性--------------------
		public UISprite spDay;
		public UISprite spStateBg;
		public UISprite spState;
		public ItemCell item1;
		public ItemCell item2;
		public ItemCell item3;
		public WButton bnGet;
		private CEquipmentDBModel equipDB;
		private TaskModel taskModel;

		private bool isToday;

		/// <summary>
		/// Three reward slots in display order, rebuilt on every _updateUI. Index 0 to 2 matches
		/// item1 to item3 and the click names ItemCell1 to ItemCell3.
		/// </summary>
		private Day7RewardVO[] rewardList;

		//----------------构造--------------------

		public Day7ItemCell()
		{
		}

		//----------------保护方法--------------------

		protected override void Start()
		{
			base.Start();
			
			// The handlers are registered once, in Start, and read rewardList when clicked, so
			// they follow later updates of the row.
			addClickListener(this.item1.gameObject, _onClickItem);
			addClickListener(this.item2.gameObject, _onClickItem);
			addClickListener(this.item3.gameObject, _onClickItem);
		}

		protected override void _updateUI(object objParam)
		{
			base._updateUI (objParam);

			// Both models are kept in fields because _getMoney, _getGold, _joinItems and
			// _setItemData read them.
			equipDB = mvcCharge.fetchModel<CEquipmentDBModel> ();
			taskModel = mvcCharge.fetchModel<TaskModel> ();

			CTaskSubVO vo = this.data as CTaskSubVO;

			// With status 2 every row hides the get button and shows its state sprites. Example
			// with Day7LastIndex 3: day 3 gets MingRiLingQu_123x34, days 1 and 2 get dayg1 or
			// dayg2 and YiLingQu_123x34, and days 4 to 7 only get their day sprite.
			if (taskModel.Day7Task.TaskData.TaskStatus == 2) 
			{
				spState.gameObject.SetActive(true);
				spStateBg.gameObject.SetActive(true);
				bnGet.visible = false;

				if(taskModel.Day7LastIndex == vo.taskSubId)
				{
					spState.spriteName = "MingRiLingQu_123x34";
					spDay.spriteName = "day"+vo.taskSubId;

				}
				else if(taskModel.Day7LastIndex > vo.taskSubId)
				{
					spDay.spriteName = "dayg"+vo.taskSubId;
					spState.spriteName = "YiLingQu_123x34";
				}
				else
				{
					spDay.spriteName = "day"+vo.taskSubId;
				}
			} 
			else 
			{
				// Example with Day7LastIndex 3 and a status other than 2: day 3 shows the get
				// button with its state sprites hidden; day 4 gets MingRiLingQu_123x34; days 1 and
				// 2 get grey dayg sprites and YiLingQu_123x34; days 5 to 7 get only their day
				// sprite.
				if(taskModel.Day7LastIndex == vo.taskSubId) 
				{
					spState.gameObject.SetActive(false);
					spStateBg.gameObject.SetActive(false);
					bnGet.visible = true;
					spDay.spriteName = "day"+vo.taskSubId;
					isToday = true;

				}
				else if(taskModel.Day7LastIndex + 1 == vo.taskSubId)
				{
					spDay.spriteName = "day"+vo.taskSubId;
					spState.spriteName = "MingRiLingQu_123x34";

				}
				else if(taskModel.Day7LastIndex > vo.taskSubId)
				{
					spDay.spriteName = "dayg"+vo.taskSubId;
					spState.spriteName = "YiLingQu_123x34";
				}
				else
				{
					spDay.spriteName = "day"+vo.taskSubId;
				}
			}

			_updateReward();

		}

		private void _updateReward()
		{
			// Example: money 100 and gold 0 put money in slot 0 and items 1 and 2 in slots 1 and
			// 2. If both money and gold are set, money takes slot 0, gold slot 1 and item 1 slot
			// 2.
			rewardList = new Day7RewardVO[3];

			Day7RewardVO rvomoney = _getMoney();

			if(rvomoney != null)
			{
				rewardList[0] = rvomoney;
			}

			Day7RewardVO rvogold = _getGold();

			if(rvogold != null)
			{
				if(rewardList[0] == null)
				{
					rewardList[0] = rvogold;
				}
				else
				{
					rewardList[1] = rvogold;
				}
			}

			_joinItems();
			// The count is reset before the three _setItemData calls add one per type-1 reward.
			// TaskModel is shared, so the count reflects whichever row was updated last.
			taskModel.Day7TodayEquipCount = 0;
			_setItemData(item1, rewardList[0]);
			_setItemData(item2, rewardList[1]);
			_setItemData(item3, rewardList[2]);
			

		}

		private void _onClickItem(GameObject obj)
		{
			switch(obj.name)
			{

			case "ItemCell1":
				_showItemInfo(rewardList[0]);
				break;
			case "ItemCell2":
				_showItemInfo(rewardList[1]);
				break;
			case "ItemCell3":
				_showItemInfo(rewardList[2]);
				break;

			}
		}

		private void _showItemInfo(Day7RewardVO cvo)
		{
			sendCommand<OpenWindowCommand>(new WindowVO("ItemTipWindow", cvo));
		}

		private void _setItemData(ItemCell item,Day7RewardVO rvo)
		{
			// Only rewards whose equipment entry has type 1 add to the shared count.
			if(rvo.cvo.type == 1) 
			{
				taskModel.Day7TodayEquipCount = taskModel.Day7TodayEquipCount + 1;
			}

			item.setIcon(rvo.cvo.icon);
			item.setQuality(rvo.qulity);
			item.setStrongVisible(false);
			item.setBaseStandaloneDepth(10);
			// The count label is found by the child name txtCount; a count of 100 shows "x100".
			item.gameObject.transform.FindChild("txtCount").gameObject.GetComponent<UILabel>().text = "x" + rvo.count;
		}
		
		private Day7RewardVO _getMoney() {
			CTaskSubVO vo = this.data as CTaskSubVO;
			Day7RewardVO rvo = null;
			if (vo.taskAwardMoney > 0){
				rvo = new Day7RewardVO();
				// The money reward is shown with equipment entry 500080, and its quality comes
				// from that entry's baseQuality. The method returns null when taskAwardMoney is 0
				// or less.
				rvo.cvo = equipDB.getCEquipmentVO(500080);
				rvo.qulity = rvo.cvo.baseQuality;
				rvo.data = vo;
				rvo.count = vo.taskAwardMoney;
			}
			return rvo;
		}

		private Day7RewardVO _getGold() {
			CTaskSubVO vo = this.data as CTaskSubVO;
			Day7RewardVO rvo = null;
			if (vo.taskAwardGold > 0){
				rvo = new Day7RewardVO();
				// Gold works like money but uses entry 500088, and the method returns null when
				// taskAwardGold is 0 or less.
				rvo.cvo = equipDB.getCEquipmentVO(500088);
				rvo.qulity = rvo.cvo.baseQuality;
				rvo.data = vo;
				rvo.count = vo.taskAwardGold;
			}
			return rvo;
		}


		private void _joinItems() 
		{
			CTaskSubVO vo = this.data as CTaskSubVO;
			// j picks the next configured item, so empty slots take items 1, 2 and 3 in order.
			// With no preset slots all three items are used; with one, items 1 and 2; with two,
			// only item 1.
			int j = 1;
			
			for(int  i = 0;i < 3;i++)
			{
				
				if(rewardList[i] == null)
				{
					Day7RewardVO rvo = new Day7RewardVO();
					switch(j)
					{
					case 1:
						rvo.cvo = equipDB.getCEquipmentVO(vo.taskAwardItemID1);
						rvo.qulity = vo.taskAwardItemQuailty1;
						rvo.data = vo;
						rvo.count = vo.taskAwardItemCounts1;
						break;
					case 2:
						rvo.cvo = equipDB.getCEquipmentVO(vo.taskAwardItemID2);
						rvo.qulity = vo.taskAwardItemQuailty2;
						rvo.data = vo;
						rvo.count = vo.taskAwardItemCounts2;
						break;
					case 3:
						rvo.cvo = equipDB.getCEquipmentVO(vo.taskAwardItemID3);
						rvo.qulity = vo.taskAwardItemQuailty3;
						rvo.data = vo;
						rvo.count = vo.taskAwardItemCounts3;
						break;
					}
					
					rewardList[i] = rvo;
					j++;
				}
			}
		}


	}
}
