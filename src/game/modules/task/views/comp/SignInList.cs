/*
 * Sign-in calendar cell bound to one day's CTaskSubVO. It shows a single reward, choosing money,
 * else gold, else the first award item. The cell counts as today when its position (indexOfList +
 * 1) equals TaskModel.SignInLast and the sign-in task's status is not 2. Clicking today's cell
 * sends requestTaskFinish and shows the mask and selected children at once, without waiting for a
 * reply. Any other click opens ItemTipWindow with the stored reward.
 */
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.components;
using teltabex.mvc;
using teltabex.commands;
using teltabex.vo;
using game.modules.task.models;
using game.modules.config.models;
using game.common;
using game.modules.config.models.dbvo;
namespace game.modules.task.views.comp
{

	public class SignInItemCell : WListItem
	{

		public UISprite quality;
		public UISprite icon;

		public UILabel txtCount;
		public UILabel txtDay;
		public teltabex.display.DisplayObject vipDouble;
		public teltabex.display.DisplayObject signTipFlag;
		private CEquipmentVO reward;

		protected override void _updateUI(object objParam)
		{
			base._updateUI(objParam);
			this.addClickListener(this.gameObject, _onClick);

			CTaskSubVO vo = objParam as CTaskSubVO;
			TaskModel taskModel = mvcCharge.fetchModel<TaskModel>();
			CEquipmentDBModel equipDB = mvcCharge.fetchModel<CEquipmentDBModel>();
			// The reward and the tip flag are reset first, so a reused cell starts from a clean
			// state before the reward is chosen.
			reward = null;
			int count=0;
			this.signTipFlag.visible = false;
			// Only one reward is shown, with priority money, then gold, then award item 1.
			if (vo.taskAwardMoney > 0) {
				//有铜钱奖励
				reward = equipDB.getCEquipmentVO(500080);
				count = vo.taskAwardMoney;
			}else if(vo.taskAwardGold > 0){
				//有元宝奖励
				reward = equipDB.getCEquipmentVO(500088);
				count = vo.taskAwardGold;
			}else{
				//有物品奖励
				reward = equipDB.getCEquipmentVO(vo.taskAwardItemID1);
				count = vo.taskAwardItemCounts1;
			}

			if (vo.vipdoublelevel > 0) {
				UILabel txtLevel = this.vipDouble.getChildComponentByName<UILabel>("txtLevel");
				// Example: vipdoublelevel 3 shows "V3" in yellow NGUI color markup, followed by
				// the double label.
				txtLevel.text = "[ffff00]V"+vo.vipdoublelevel+"[-]双倍";
				this.vipDouble.visible = true;
			}

			this.quality.spriteName = "quality"+reward.baseQuality;
			this.icon.spriteName = reward.icon;
			txtCount.text = "x"+count;

			// Example: SignInLast 5 makes the cell at index 4 today, as long as the status is not
			// 2.
			if (indexOfList+1 == taskModel.SignInLast  && taskModel.SignInTask.TaskData.TaskStatus != 2) {
				//今天可签到
				this.txtDay.text = "今天";
				this.signTipFlag.visible = true;
			}else{
				// Other cells show their day number, so index 2 shows "3天".
				this.txtDay.text = (indexOfList+1) + "天";
			}

			// Example: with SignInLast 5, indexes 4 and above hide mask and selected; indexes 0 to
			// 3 keep them as they are.
			if (indexOfList+2 > taskModel.SignInLast) {
				//未达到的天数
				this.getChildByName("mask").visible = false;
				this.getChildByName("selected").visible = false;
			}

		}
		private void _onClick(GameObject go)
		{
			TaskModel taskModel = mvcCharge.fetchModel<TaskModel>();
			// Once the status is 2, every click only opens the item tip.
			if (taskModel.SignInTask.TaskData.TaskStatus == 2) {
				//已领取

				this.sendCommand<OpenWindowCommand>(new WindowVO("ItemTipWindow", this.reward));
				return;
			}

			if (indexOfList+1 == taskModel.SignInLast) {
				//可签到
				CTaskSubVO vo = this.data as CTaskSubVO;
				taskModel.requestTaskFinish(vo.taskMainId, 1);
				//隐藏签到标记
				this.getChildByName("mask").visible = true;
				this.getChildByName("selected").visible = true;
				this.signTipFlag.visible = false;
			}else{
				//物品显示tip
				this.sendCommand<OpenWindowCommand>(new WindowVO("ItemTipWindow", this.reward));
			}
		}
	}
}
