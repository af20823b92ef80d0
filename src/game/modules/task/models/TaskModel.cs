/*
 * Client-side store of task state fed by three socket replies. _initModel indexes every CTaskSubVO
 * config row by main and sub id, reads the role id, and registers handlers for messages 130, 131
 * and 132. A type-1 reply to the task request sorts tasks into sign-in, seven-day, VIP, one-off
 * and repeatable lists and fires the bindings windows listen to. A type-2 reply fills
 * SociatyTaskList and hands it to SociatyModel. Finishing a task sends 131; a successful reply
 * shows reward popups and re-requests the list type that was last used.
 */
using game.common.model;
using game.common.utils;
using game.common.vo;
using game.modules.bag.model;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.mainModule.model;
using game.modules.sociaty.model;
using game.modules.task.commands;
using game.modules.task.models.vo;
using game.service.data;
using game.service.socket;
using System;
using System.Collections.Generic;
using teltabex.assistants.ui;
using teltabex.mvc;

namespace game.modules.task.models
{
    public class TaskModel : WGameModel
    {
        /// <summary>
        /// Role id copied from MainModel in _initModel; any request sent before that carries 0.
        /// </summary>
        private int CharacterId;
        public List<TaskInfoVO> TaskListNormal;
        public bool TipNormal;
        public List<TaskInfoVO> TaskListDaily;
        public bool TipDaily;
        public TaskInfoVO SignInTask;
        /// <summary>
        /// Next sign-in day: the current sub id, plus one when its status is 2. SignInWindow shows
        /// SignInLast - 1 as the number of days signed.
        /// </summary>
        public int SignInLast;
        public TaskInfoVO Day7Task;
        /// <summary>
        /// Computed the same way as SignInLast. Day7New is true while the current step's status is
        /// not 2.
        /// </summary>
        public int Day7LastIndex;
        public bool Day7New;
        public int Day7TodayEquipCount;
        public List<TaskInfoVO> TaskListVIP;
        public List<TaskInfoVO> SociatyTaskList;

        /// <summary>
        /// Request type from the last task reply or finish request; _onTaskFinished re-requests
        /// using it.
        /// </summary>
        private int TaskType;
        /// <summary>
        /// Config rows keyed first by taskMainId, then by taskSubId.
        /// </summary>
        private Dictionary<int, Dictionary<int, CTaskSubVO>> mainDic;

        public TaskModel()
            : base()
        {

        }

        private void _initTaskCData()
        {
            CTaskSubDBModel taskModel = this.mvcCharge.fetchModel<CTaskSubDBModel>();
            mainDic = new Dictionary<int, Dictionary<int, CTaskSubVO>>();
            Dictionary<int, ObjectVO>.Enumerator it = taskModel.getCollection().GetEnumerator();
            while (it.MoveNext())
            {
                CTaskSubVO vo = (CTaskSubVO)it.Current.Value;

                Dictionary<int, CTaskSubVO> subDic;
                if (mainDic.TryGetValue(vo.taskMainId, out subDic))
                {
                    // Dictionary.Add throws if the same taskSubId appears twice under one main id.
                    subDic.Add(vo.taskSubId, vo);
                }
                else
                {
                    subDic = new Dictionary<int, CTaskSubVO>();
                    mainDic.Add(vo.taskMainId, subDic);
                    subDic.Add(vo.taskSubId, vo);
                }

            }
        }

        /// <summary>
        /// Returns null when the index is not built yet or either id is missing.
        /// </summary>
        public CTaskSubVO getCTaskVOById(int mainID, int subID)
        {
            if (mainDic == null)
            {
                return null;
            }
            CTaskSubVO vo = null;
            Dictionary<int, CTaskSubVO> subDic;
            if (mainDic.TryGetValue(mainID, out subDic))
            {
                subDic.TryGetValue(subID, out  vo);
            }
            return vo;
        }
        /// <summary>
        /// Returns the stored sub-id dictionary itself, not a copy, or null when the main id is
        /// absent.
        /// </summary>
        public Dictionary<int, CTaskSubVO> getCTaskVOListByMainId(int mainID)
        {
            if (mainDic == null)
            {
                return null;
            }
            Dictionary<int, CTaskSubVO> vo;
            mainDic.TryGetValue(mainID, out vo);
            return vo;
        }

        protected override void _initModel()
        {
            base._initModel();
            _initTaskCData();
            MainModel model = this.mvcCharge.fetchModel<MainModel>();
            CharacterId = model.roleId;
            this.addSocketCallBack(130, _onTaskDataBack);
            this.addSocketCallBack(131, _onTaskFinished);
            this.addSocketCallBack(132, _onTaskSyncStatus);
        }

        /// <summary>
        /// The parameterless overload always asks for type 1, the list the task windows read.
        /// </summary>
        public void requestTaskData()
        {
            MsgGetRoleTaskData data = new MsgGetRoleTaskData();
            data.RequestType = 1;
            data.CharacterId = CharacterId;
            this.sendSocket(130, data);
        }

        public void requestTaskData(int TaskType)
        {
            MsgGetRoleTaskData data = new MsgGetRoleTaskData();
            data.RequestType = TaskType;
            data.CharacterId = CharacterId;
            this.sendSocket(130, data);
        }

        private void _onTaskDataBack(SocketReceivedCommandCell cell)
        {
            MsgGetRoleTaskResult data = cell.getData<MsgGetRoleTaskResult>();
            
            
            // Result is compared with the string TRUE; any other value shows ResultMsg in a red
            // alert.
            if (data.Result == "TRUE")
            {
                TaskType = data.RequestType;
                if (data.RequestType == 1)
                {
                    CTaskSubDBModel taskDBModel = this.mvcCharge.fetchModel<CTaskSubDBModel>();
                    // Type-1 replies rebuild the normal, daily and VIP lists from scratch and
                    // reset both tip flags.
                    TaskListNormal = new List<TaskInfoVO>();
                    TaskListDaily = new List<TaskInfoVO>();
                    TaskListVIP = new List<TaskInfoVO>();
                    TipNormal = false;
                    TipDaily = false;
                    foreach (StructTaskInfo item in data.AllTaskInfo)
                    {
                        TaskInfoVO vo = new TaskInfoVO();
                        vo.TaskData = item;
                        // The config key is main id times 1000 plus sub id, so main 3 and sub 5
                        // give 3005. Every returned task needs a config row, because cVO is
                        // dereferenced right away.
                        CTaskSubVO cVO = taskDBModel.getCTaskSubVO(item.TaskMainId * 1000 + item.TaskSubId);
                        vo.CData = cVO;
                        switch (cVO.category)
                        {
                            case 2://签到
                                this.SignInTask = vo;

                                // Status 2 moves the day one past the current sub id: sub 4 with
                                // status 2 gives 5, and any other status gives 4.
                                if (item.TaskStatus == 2)
                                {
                                    SignInLast = item.TaskSubId + 1;
                                }
                                else 
                                {
                                    SignInLast = item.TaskSubId;
                                }
                                updateBinding("SignInTask");
                                updateBinding("SignInLast");
                                break;
                            case 3://7日
                                this.Day7Task = vo;
                                if (item.TaskStatus == 2)
                                {
                                    Day7LastIndex = item.TaskSubId + 1;
                                    Day7New = false;
                                }
                                else
                                {
                                    Day7LastIndex = item.TaskSubId;
                                    Day7New = true;
                                }
                                updateBinding("Day7Task");
                                updateBinding("Day7LastIndex");
                                break;
                            case 1://vip任务
                                TaskListVIP.Add(vo);
                                break;
                            default:
                            
                            // Categories other than 1 to 3 go to the normal list when repeated is
                            // 0 and to the daily list otherwise. Status 1 sends
                            // TaskFinishedCommand(true) and sets that tab's tip.
                            if (cVO.repeated == 0)//一次性的
                          
                            {
                                TaskListNormal.Add(vo);
                                if (item.TaskStatus == 1)//通知任务完成了
                                {
                                    this.sendCommand<TaskFinishedCommand>((object)true);
                                    TipNormal = true;
                                }
                            }
                            else
                            {
                                TaskListDaily.Add(vo);
                                if (item.TaskStatus == 1)//通知任务完成了
                                {
                                    this.sendCommand<TaskFinishedCommand>((object)true);
                                    TipDaily = true;
                                }
                            }
                            break;
                        }

                    }
                    // Sorted with the highest status first. List.Sort is unstable, so tasks with
                    // equal status may change order.
                    TaskListNormal.Sort(_sortTask);
                    TaskListDaily.Sort(_sortTask);
                    this.mvcCharge.fetchModel<BagModel>().requestBagInfo();
                    // Only the TaskListNormal binding fires for a type-1 reply; TaskWindow uses it
                    // to redraw whichever tab is open.
                    updateBinding("TaskListNormal");
                }
                else if (data.RequestType == 2)
                {
                    CTaskSubDBModel taskDBModel = this.mvcCharge.fetchModel<CTaskSubDBModel>();
                    SociatyTaskList = new List<TaskInfoVO>();
                    foreach (StructTaskInfo item in data.AllTaskInfo)
                    {
                        TaskInfoVO vo = new TaskInfoVO();
                        vo.TaskData = item;
                        CTaskSubVO cVO = taskDBModel.getCTaskSubVO(item.TaskMainId * 1000 + item.TaskSubId);
                        vo.CData = cVO;
                        SociatyTaskList.Add(vo);
                        if (item.TaskStatus == 1)//通知任务完成了
                        {
                            this.sendCommand<TaskFinishedCommand>((object)true);
                            // Completions in this list set TipNormal, the same flag used for
                            // one-off tasks.
                            TipNormal = true;
                        }
                    }
                    SociatyTaskList.Sort(_sortTask);
                    this.mvcCharge.fetchModel<BagModel>().requestBagInfo();
                    // The same list instance is handed to SociatyModel before the binding fires.
                    this.mvcCharge.fetchModel<SociatyModel>().SociatyTaskList = SociatyTaskList;
                    updateBinding("SociatyTaskList");
                }
            }
            else
            {
                MsgBox.alert("[FF2F2F]" + data.ResultMsg + "[-]", "温馨提示");
            }
        }

        /// <summary>
        /// Descending by TaskStatus: x with status 2 against y with status 1 returns -1, which puts
        /// x first.
        /// </summary>
        private int _sortTask(TaskInfoVO x, TaskInfoVO y)
        {
            if (x.TaskData.TaskStatus > y.TaskData.TaskStatus)
            {
                return -1;
            }
            else if (x.TaskData.TaskStatus < y.TaskData.TaskStatus)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Stores taskType in TaskType before sending so the reply refreshes the same list; TaskId
        /// is sent as TaskMainID.
        /// </summary>
        public void requestTaskFinish(int TaskId, int taskType = 1)
        {
            MsgFinishRoleTaskData data = new MsgFinishRoleTaskData();
            data.CharacterId = CharacterId;
            data.RequestType = taskType;
            this.TaskType = taskType;
            data.TaskMainID = TaskId;
            this.sendSocket(131, data);
        }

        private void _onTaskFinished(SocketReceivedCommandCell cell)
        {

            MsgFinishRoleTaskResult data = cell.getData<MsgFinishRoleTaskResult>();
            if (data.Result == "TRUE")
            {
                // Passing false reaches MainView.showTaskFinishedEffect through
                // TaskFinishedCommand.
                this.sendCommand<TaskFinishedCommand>((object)false);
                if (data.AwardExp > 0)
                {
                    PopUpTextManager.getInstance()
                        .add("[00FF00]获得经验：" + data.AwardExp + "[-]");
                }

                if (data.AwardMoney > 0)
                {
                    PopUpTextManager.getInstance()
                        .add("[00FF00]获得银币：" + data.AwardMoney + "[-]");
                }

                if (data.AwardGold > 0)
                {
                    PopUpTextManager.getInstance()
                        .add("[00FF00]获得元宝：" + data.AwardGold + "[-]");
                }

                if (data.AwardGuildExp > 0)
                {
                    PopUpTextManager.getInstance()
                        .add("[00FF00]获得血盟经验：" + data.AwardGuildExp + "[-]");
                }
                if (data.AwardGuildCondition > 0)
                {
                    PopUpTextManager.getInstance()
                        .add("[00FF00]获得血盟贡献：" + data.AwardGuildCondition + "[-]");
                }

                // Each item's name comes from CEquipmentDBModel, with the count appended right
                // after the name and coloured by quality; a count of 2 gives 获得：name2.
                if (data.AwardItems.Count > 0)
                {
                    CEquipmentDBModel model = this.mvcCharge.fetchModel<CEquipmentDBModel>();
                    foreach (StructMailItem item in data.AwardItems)
                    {
						CEquipmentVO vo = model.getCEquipmentVO(item.ItemTempletId);
                        PopUpTextManager.getInstance()
                            .add(Utils.getRichColorTextByQuality("获得：" + vo.name + item.Counts, item.Quailty));
                    }
                   

                }
                // Re-requests the list type that requestTaskFinish stored.
                requestTaskData(TaskType);
            }
            else 
            {
                PopUpTextManager.getInstance()
                 .add("[FF2F2F]" + data.ResultMsg + "[-]");
            }
        }

        private void _onTaskSyncStatus(SocketReceivedCommandCell cell)
        {

            MsgSyncRoleTaskStatusResult data = cell.getData<MsgSyncRoleTaskStatusResult>();

            // Sync messages act only on daily tasks whose status is TASK_STATUS_WIN; they trigger
            // the finished effect and leave the stored lists unchanged.
            if (data.task.TaskType == (int)TaskResultType.TASK_TYPE_DAILY)//日常
            {



                if (data.task.TaskStatus == (int)TaskResultType.TASK_STATUS_WIN)//已完成
                {
                    this.sendCommand<TaskFinishedCommand>((object)true);
                
                }
            }
        }







    }
}
