/*
 * Sign-in calendar window. Start requests fresh task data but fills the grid from the SignInTask
 * that TaskModel already holds, listing its config rows in sub-id order four to a row. If no task
 * is held, it shows a popup and stops. A binding on SignInLast keeps the signed-day label current
 * until hide removes it and opens PromotionWindow.
 */
using game.common.utils;
using game.modules.config.models.dbvo;
using game.modules.task.models;
using game.modules.task.models.vo;
using System;
using System.Collections.Generic;
using System.Linq;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.assistants.ui.layers;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.task.views
{
    public class SignInWindow : WWindow
    {
        public WDynamicList listTask;
        public UILabel txtCount;
        public UILabel txtTitle;
        private TaskModel taskModel;

        protected override void _addToDisplay()
        {
            teltabex.assistants.ui.layers.TopLayer.Instance.add(this);
        }

        protected override void Start()
        {
            base.Start();
            taskModel = mvcCharge.fetchModel<TaskModel>();
            taskModel.requestTaskData();

            listTask.setArrangeMethod(_listArrange);

            TaskInfoVO signinTask = taskModel.SignInTask;
            if (signinTask == null)
            {
                PopUpTextManager.getInstance().add("没有任务数据");
                return;
            }
            Dictionary<int,CTaskSubVO> subDic = taskModel.getCTaskVOListByMainId(signinTask.CData.taskMainId);
            int[] key = subDic.Keys.ToArray();
            CTaskSubVO[] vo = subDic.Values.ToArray();
            // Array.Sort reorders vo by the matching keys, which puts the rows in ascending sub-id
            // order.
            Array.Sort(key, vo);
            listTask.setDataSource(vo);

            taskModel.addDataBinding(_onDayChange, "SignInLast");
            // SignInLast is the next day to sign, so one less is the count already signed.
            txtCount.text = "已累计签到" + (taskModel.SignInLast - 1) + "天";
            // Scrolls only from the third row on: SignInLast 13 gives 13 / 4 - 2 = 1, which moves
            // the panel 180 down.
            int pos = taskModel.SignInLast / 4 - 2;
            if (pos > 0)
            {//向下滚动pos行
                Utils.setScrollPanelPositon(listTask.GetComponent<UIPanel>(),pos * 180, true);
            }
        }


        public override void hide()
        {
            taskModel.removeDataBinding(_onDayChange, "SignInLast");
            sendCommand<teltabex.commands.OpenWindowCommand>(new teltabex.vo.WindowVO("PromotionWindow", null));
            base.hide();
        }
        public override void onTargetClick(teltabex.display.DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                case "bnHelp":
                    sendCommand<game.modules.loginModule.commands.ShowHelpWindowCommand>((object)10011);
                    break;
            }
        }

        private void _onDayChange(object objData)
        {
            txtCount.text = "已累计签到" + (taskModel.SignInLast - 1) + "天";
        }

        UnityEngine.Vector2 _listArrange(int i)
        {
            UnityEngine.Vector2 vec = new UnityEngine.Vector2();
            int maxCol = 4;
            // Four columns 150 apart starting at -226, with rows 180 apart going down; i = 5 gives
            // x = 150 - 226 = -76 and y = -180.
            vec.x = i % maxCol * 150 - 226;
            vec.y = -(i / maxCol) * 180;
            return vec;
        }
    }
}
