/*
 * Task list window with a normal tab and a daily tab. Start binds _onDataBack to TaskModel's
 * TaskListNormal update and requests data. The bnNormal toggle's onChange switches the list source
 * and records currentType, which _onDataBack uses to redraw the same tab after each refresh.
 * showTip points the finish-task guide at the first row's receive button and sets each tab's tip
 * marker from the model.
 */
using game.modules.task.models;
using game.modules.task.models.vo;
using teltabex.assistants.ui.comps;
using teltabex.assistants.ui.layers;
using teltabex.display;
using teltabex.mvc;
using teltabex.components;
using game.modules.guide.view;

namespace game.modules.task
{
    public class TaskWindow : WWindow
    {
        public WButton bnNormal;
        public WButton bnDalay;
        public WDynamicList listTask;
        private TaskModel taskModel;
        private bool initOnchange;
        /// <summary>
        /// 0 is the normal tab and 1 is the daily tab. It starts at 0, so the first data refresh
        /// shows the normal list.
        /// </summary>
        private int currentType;

        public GuideTrigger finishTaskGuide;

        public TaskWindow()
            :base()
        {}

        protected override void Start()
        {
            base.Start();
            taskModel = this.mvcCharge.fetchModel<TaskModel>();
            taskModel.addDataBinding(_onDataBack, "TaskListNormal");
            taskModel.requestTaskData();
            listTask.setArrangeMethod(-170, true);
            UIToggle toggle = bnNormal.GetComponent<UIToggle>();
            EventDelegate.Add(toggle.onChange, _onChange);
            // The first onChange call is ignored, and only later toggle changes switch tabs.
            initOnchange = false;
        }

        private void _onChange()
        {
            if (!initOnchange)
            {
                initOnchange = true;
                return;
            }
            if (UIToggle.current.value)
            {
                listTask.setDataSource(taskModel.TaskListNormal.ToArray());
                currentType = 0;
            }
            else
            {
                listTask.setDataSource(taskModel.TaskListDaily.ToArray());
                currentType = 1;
            }
            showTip();
        }
        private void showTip()
        {
            // The guide target is updated only when the list has rows; an empty list leaves the
            // previous target in place.
            if (listTask.numItems > 0)
            {
                finishTaskGuide.takeOverWho = (listTask.getItemAt(0).getChildObjectByName("bnReceive"));
            }
            getChildByName("bnNormal/tipNormal").visible = taskModel.TipNormal;
            getChildByName("bnDaily/tipDaily").visible = taskModel.TipDaily;
        }

        protected override void _addToDisplay()
        {
            teltabex.assistants.ui.layers.TopLayer.Instance.add(this);
        }

        private void _onDataBack(object objData)
        {
            if (currentType == 0)
            {
                listTask.setDataSource(taskModel.TaskListNormal.ToArray());
            }
            else
            {
                listTask.setDataSource(taskModel.TaskListDaily.ToArray());
            }
            showTip();
        }

        public override void dispose()
        {
            // Removes the binding added in Start so model updates stop calling into this window.
            taskModel.removeDataBinding(_onDataBack, "TaskListNormal");
            taskModel = null;
            base.dispose();
        }
    }
}
