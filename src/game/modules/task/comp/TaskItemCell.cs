/*
 * List row that shows one task. _updateUI takes a TaskInfoVO, uses its main and sub ids to look up
 * the static CTaskSubVO through TaskModel, and fills the progress, name and reward labels.
 * TaskStatus decides whether the receive button or the incomplete marker is visible. The task is
 * kept in a field so onTargetClick can send a finish request for it later. dispose clears the
 * field.
 */
using teltabex.components;
using teltabex.display;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using UnityEngine;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.task.models;
using game.modules.task.models.vo;

namespace game.modules.task.comp
{
	public class TaskItemCell : WListItem
	{
		public UILabel txtProgress;
		public UILabel txtName;
		public UILabel txtReward;

		public WButton bnReceive;
		public WButton bnGoto;

		public UISprite unComplate;


		private TaskInfoVO task;

		protected override void _updateUI(object objParam) 
		{
			base._updateUI(objParam);

			this.task = objParam as TaskInfoVO;

			TaskModel taskModel = this.mvcCharge.fetchModel<TaskModel>();
			// The config lookup needs both the main id and the sub id; the main id alone does not
			// pick the entry.
			CTaskSubVO vo = taskModel.getCTaskVOById(this.task.TaskData.TaskMainId, this.task.TaskData.TaskSubId);	

			// When config is missing, the alert is shown and the method returns, so the labels
			// keep whatever they showed before.
			if(vo ==null)
			{
				MsgBox.alert("没有任务数据", "温馨提示", null);
				return;
			}

			// Example: CompleteValue 3 with taskCompleteValue 5 shows the heading, a line break,
			// then "3/5".
			this.txtProgress.text = "进度\n"+this.task.TaskData.CompleteValue + "/" + vo.taskCompleteValue;

			// Green is applied only once the progress value reaches or passes the target.
			if(this.task.TaskData.CompleteValue >= vo.taskCompleteValue)
			{
				this.txtProgress.color =new Color((float)71/255,(float)229/255,(float)28/255);
			}
					
			this.txtName.text = vo.taskName;
			this.txtReward.text = vo.taskRewardDesc;

			// Status 0 shows the incomplete marker, status 1 shows the receive button, and any
			// other value hides both.
			switch (this.task.TaskData.TaskStatus) 
			{
			case 0:
				this.bnReceive.visible = false;
				this.unComplate.gameObject.SetActive(true);
				break;
			case 1:
				this.bnReceive.visible = true;
				this.unComplate.gameObject.SetActive(false);
				break;
			default:
				this.bnReceive.visible = false;
				this.unComplate.gameObject.SetActive(false);
				break;
			}
		}



		public override void onTargetClick(DisplayObject objTarget) 
		{
			base.onTargetClick(objTarget);

			switch (objTarget.name) 
			{
			case "bnReceive":
				// Only the main id is sent, with a fixed second argument of 1.
				this.mvcCharge.fetchModel<TaskModel>().requestTaskFinish(this.task.TaskData.TaskMainId, 1);
				break;
			case "bnGoto":
				break;
			}
		}

        public override void dispose()
		{
            this.task = null;

			base.dispose();
		}
	}
}
