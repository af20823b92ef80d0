/*
 * Shows one weekly guild task from a TaskInfoVO. For TaskType 2 it looks up the task's config row
 * in TaskModel by main and sub id, writes the name, reward and a "done/required" progress text,
 * and switches between the receive button and the not-complete sprite by TaskStatus. Other task
 * types only log an error. Clicking receive asks TaskModel to finish the task by its main id.
 */
using UnityEngine;
using teltabex.components;
using teltabex.mvc;
using game.modules.task.models.vo;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using teltabex.display;
using game.modules.task.models;

namespace game.modules.sociaty.views.comps
{
    public class SociatyWeekTaskCell : teltabex.assistants.ui.comps.WListItem
    {
        public UILabel txtProgress;
        public UILabel txtName;
        public UILabel txtReward;
        public WButton bnReceive;
        /// <summary>
        /// 未完成显示的
        /// </summary>
        public UISprite unComplate;
        /// <summary>
        /// The last task given to _updateUI; the receive click reads its TaskMainId, and dispose
        /// clears it.
        /// </summary>
        private TaskInfoVO task;
        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            this.task = objParam as TaskInfoVO;
            if (task.TaskData.TaskType == 2)
            {
                CTaskSubVO ctask = mvcCharge.fetchModel<TaskModel>().getCTaskVOById(task.TaskData.TaskMainId, task.TaskData.TaskSubId);
                // Without a config row, the cell alerts and returns before touching any label, so
                // it keeps what it showed before.
                if (ctask == null)
                {
                    teltabex.assistants.ui.MsgBox.alert("没有任务数据");
                    return;
                }
                txtProgress.text= "进度\n" + task.TaskData.CompleteValue + "/" + ctask.taskCompleteValue;
                // The progress text turns green once CompleteValue reaches the required value, as
                // with 5/5 or 6/5; below that, this line sets no color.
                if (task.TaskData.CompleteValue >= ctask.taskCompleteValue)
                {
                    txtProgress.color = new Color(0.2784314f, 0.8980392f, 0.10980392f);
                }
                txtName.text = ctask.taskName;
                txtReward.text = ctask.taskRewardDesc;

                // Status 1 shows the receive button and hides the not-complete sprite, and status
                // 0 does the reverse. Any other status leaves both as they were.
                if (task.TaskData.TaskStatus == 1)
                {
                    unComplate.gameObject.SetActive(false);
                    bnReceive.visible = true;
                }
                else if(task.TaskData.TaskStatus==0)
                {
                    unComplate.gameObject.SetActive(true);
                    bnReceive.visible = false;
                }
            }
            else
            {
                Debug.LogError("血盟任务界面竟然含有普通任务，这是不正常的！！！");
            }
        }
        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                case "bnReceive":
                    // Finishes the task last shown, identified by its TaskMainId.
                    mvcCharge.fetchModel<TaskModel>().requestTaskFinish(task.TaskData.TaskMainId, 2);
                    break;
                case "bnGoto":
                    break;
            }
        }
        public override void dispose()
        {
            task = null;
            base.dispose();
        }
    }
}
