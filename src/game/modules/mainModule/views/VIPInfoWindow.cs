/*
 * Window for browsing VIP privilege pages and claiming their rewards. Each page is a task whose
 * main id is 22 plus the VIP level, clamped to the range 22 to 37, fetched from TaskModel with a
 * second argument of 1. show fetches the models and opens the page for the player's level, and the
 * arrows step one page at a time. Every page change or task list update rebuilds the description,
 * the three reward cells and the claim button through _updateReward. Claiming checks bag space for
 * the equipment rewards counted during that rebuild.
 */
using teltabex.mvc;
using System;
using System.Linq;
using UnityEngine;
using teltabex.display;
using game.modules.mainModule.model;
using game.modules.config.models;
using game.modules.task.models;
using game.modules.task.models.vo;
using game.common;
using game.modules.config.models.dbvo;
using game.common.components;
using teltabex.assistants.ui.layers;
using teltabex.assistants.ui;
using game.modules.bag.model;
using teltabex.vo;
using teltabex.commands;

namespace game.modules.mainModule.views
{
    public class VIPInfoWindow : WWindow
	{
		public UILabel txtLevel;
		public UILabel txtProgress;
		public UILabel txtTitleLevel;
		public UILabel txtDesc;
		public ItemCell item1, item2, item3;

		private CEquipmentDBModel equipDb;
		private TaskModel taskModel;
		private Day7RewardVO[] rewardList;
		private CTaskSubVO _crtCData = null;
		private MainModel mainModel;
		private CvipDBModel vipDB;
		private int _equipCount = 0;

        protected override void _addToDisplay()
        {
            TopLayer.Instance.add(this);
        }

		protected override void Start()
		{
			base.Start();
			addClickListener(item1.gameObject, _onClickItem);
			addClickListener(item2.gameObject, _onClickItem);
			addClickListener(item3.gameObject, _onClickItem);

			// These bindings use taskModel, which only show assigns, so show must have run before
			// Start; claiming changes these lists and so refreshes the page.
			taskModel.addDataBinding(_refresh, "TaskListNormal");
			taskModel.addDataBinding(_refresh, "SociatyTaskList");

		}

		public override void dispose()
		{
			taskModel.removeDataBinding(_refresh, "TaskListNormal");
			taskModel.removeDataBinding(_refresh, "SociatyTaskList");
			base.dispose();
		}

		private void _refresh(object objData)
		{
			_updateReward();
		}

		public override void show(object param = null)
		{
			base.show(param);
			mainModel = mvcCharge.fetchModel<MainModel>();
			taskModel = mvcCharge.fetchModel<TaskModel>();
			equipDb = mvcCharge.fetchModel<CEquipmentDBModel>();
			vipDB = mvcCharge.fetchModel<CvipDBModel>();

			int nLv = mainModel.vipInfo.Level;
			txtLevel.text = nLv + "";
			// Level 15 is treated as the top, so no next-level target is shown from there on.
			if(nLv < 15)
			{
				txtProgress.text = string.Format("再充值[ffff00]{0}元宝[-]，即可升级到[ffff00]VIP{1}[-]", mainModel.vipInfo.MaxExp - mainModel.vipInfo.Exp, nLv + 1);
			}
			else
			{
				txtProgress.text = "已达最高等级VIP";
			}
			int minId = 22;
			// VIP 5 opens task 27, and any level from 15 up opens task 37.
			int max = (int)Mathf.Min(37, minId + nLv);
			_crtCData = taskModel.getCTaskVOById(max, 1);
			_updateReward();
		}

		public override void onTargetClick(DisplayObject objTarget)
		{
			base.onTargetClick(objTarget);
			CTaskSubVO bak = _crtCData;
			int minId = 22;
			int temp = 0;
			switch (objTarget.name)
			{
			case "bnLeft":

				temp = (int)Mathf.Max(minId, _crtCData.taskMainId - 1);
				_crtCData = taskModel.getCTaskVOById(temp, 1);

				// The check compares references, so the page rebuilds only when the lookup
				// returned a different object; at either end the clamp yields the same page and
				// nothing happens.
				if(bak != _crtCData)
					_updateReward();
				break;
			case "bnRight":

				temp = (int)Mathf.Min(37, _crtCData.taskMainId + 1);
				_crtCData = taskModel.getCTaskVOById(temp, 1);

				if(bak != _crtCData)
					_updateReward();
				break;
			case "bnGetReward":
				// _equipCount comes from the last _updateReward, and with no equipment rewards the
				// bag check is skipped.
				if(_equipCount > 0 && mvcCharge.fetchModel<BagModel>().checkBagFull(_equipCount))
				{
					PopUpTextManager.getInstance().add("背包剩余空间不足");
					return;
				}
				taskModel.requestTaskFinish(_crtCData.taskMainId, 1);
				break;
			case "bnChong":
                PopUpTextManager.getInstance().add("[ff0000]测试期间充值暂不开放[-]");
				break;
			default:
				break;
			}
		}

		private void _updateReward()
		{
			// The level is read back from the page id: task 27 shows VIP5 and that level's
			// privilege text, one line for each '|'-separated part.
			int lv = _crtCData.taskMainId - 22;
			txtTitleLevel.text = "VIP"+lv+"特权";
			CvipVO vvo = vipDB.getCvipVO(lv);
			if(vvo != null)
			{
				string[] arr = vvo.description.Split('|');
				string st = string.Empty;
				for(int i = 0; i < arr.Length; i++)
				{
					st += arr[i] + "\n";
				}
				txtDesc.text = st;
			}
			// Money and then gold take the first free slots, and _joinItems fills the rest with
			// items 1, 2 and 3 in order. With both money and gold, slot 2 gets item 1; with only
			// gold, slots 1 and 2 get items 1 and 2.
			rewardList = new Day7RewardVO[3];
			Day7RewardVO r = _getMoney();
			if(r != null)
				rewardList[0] = r;
			r = _getGold();
			if(r != null)
			{
				if(rewardList[0] == null)
					rewardList[0] = r;
				else
					rewardList[1] = r;
			}
			_joinItems();
			// The count is reset before the three cells are set, so it covers only this page.
			_equipCount = 0;
			_setItemData(item1, rewardList[0]);
			_setItemData(item2, rewardList[1]);
			_setItemData(item3, rewardList[2]);

			// The button follows the first VIP task whose CData is this page. Status 1 enables it
			// with the claim label, status 0 hides it, and missing task data shows it disabled
			// with the claimed label. Any other status, or no matching task, falls through to that
			// same disabled state below.
			foreach (TaskInfoVO info in taskModel.TaskListVIP) {
				if(info.CData == _crtCData) {
					if(info.TaskData!=null) {
						if(info.TaskData.TaskStatus==1) {
							getChildByName("bnGetReward").visible = true;
							getChildByName("bnGetReward").mouseEnabled = true;
							getChildComponentByName<UILabel>("bnGetReward/Label").text = "领 取";
							return;
						} else if(info.TaskData.TaskStatus == 0) {
							getChildByName("bnGetReward").visible = false;
							return;
						}
					} else {
						getChildByName("bnGetReward").visible = true;
						getChildByName("bnGetReward").mouseEnabled = false;
						getChildComponentByName<UILabel>("bnGetReward/Label").text = "已领取";
						return;
					}
				}
			}
			getChildByName("bnGetReward").visible = true;
			getChildByName("bnGetReward").mouseEnabled = false;
			getChildComponentByName<UILabel>("bnGetReward/Label").text = "已领取";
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

		private void _setItemData(ItemCell item, Day7RewardVO rvo) {
			// Slots whose equipment lookup found nothing hide their cell; entries of type 1 add to
			// _equipCount for the bag check.
			if(rvo.cvo == null) {
				item.gameObject.SetActive(false);
				return;
			}
			item.gameObject.SetActive(true);
			if(rvo.cvo.type == 1) {
				_equipCount ++;
			}
			item.setIcon(rvo.cvo.icon);
			item.setQuality(rvo.qulity);
			item.setStrongVisible(false);
			item.setBaseStandaloneDepth(10);
			item.gameObject.transform.FindChild("txtCount").gameObject.GetComponent<UILabel>().text = "x"+rvo.count;
		}

		private Day7RewardVO _getMoney() {
			Day7RewardVO r = null;
			// A money reward exists only when the task pays more than zero. The fixed equipment
			// entry supplies its icon and base quality, and the task supplies the count.
			if(_crtCData.taskAwardMoney > 0) {
				r = new Day7RewardVO();
				r.cvo = equipDb.getCEquipmentVO(500080);
				r.qulity = r.cvo.baseQuality;
				r.data = _crtCData;
				r.count = _crtCData.taskAwardMoney;
			}
			return r;
		}

		private Day7RewardVO _getGold() {
			Day7RewardVO r = null;
			// This works like _getMoney, using the gold amount and a different fixed equipment
			// entry.
			if(_crtCData.taskAwardGold > 0) {
				r = new Day7RewardVO();
				r.cvo = equipDb.getCEquipmentVO(500088);
				r.qulity = r.cvo.baseQuality;
				r.data = _crtCData;
				r.count = _crtCData.taskAwardGold;
			}
			return r;
		}

		private void _joinItems() {
			// type counts the item slots filled so far, so the task's items are used in order
			// whichever slot indexes are free.
			int type = 1;
			for (int i = 0; i < 3; i++) {
				if(rewardList[i] == null) {
					Day7RewardVO r = new Day7RewardVO();
					switch(type) {
					case 1:
						r.cvo = equipDb.getCEquipmentVO(_crtCData.taskAwardItemID1);
						r.qulity = _crtCData.taskAwardItemQuailty1;
						r.data = _crtCData;
						r.count = _crtCData.taskAwardItemCounts1;
						break;
					case 2:
						r.cvo = equipDb.getCEquipmentVO(_crtCData.taskAwardItemID2);
						r.qulity = _crtCData.taskAwardItemQuailty2;
						r.data = _crtCData;
						r.count = _crtCData.taskAwardItemCounts2;
						break;
					case 3:
						r.cvo = equipDb.getCEquipmentVO(_crtCData.taskAwardItemID3);
						r.qulity = _crtCData.taskAwardItemQuailty3;
						r.data = _crtCData;
						r.count = _crtCData.taskAwardItemCounts3;
						break;
					default:break;
					}
					rewardList[i] = r;
					type ++;
				}
			}
		}
    }
}
