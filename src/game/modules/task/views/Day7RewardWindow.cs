/*
 * Seven-day reward window. On show it lists every config row with main id 3, sorted by taskSubId,
 * and sizes the progress bar from TaskModel's Day7LastIndex. The Day7Task binding registered in
 * Awake makes the rows already shown redraw. bnGet checks bag space against Day7TodayEquipCount
 * and asks TaskModel to finish the current seven-day task, and hiding the window opens
 * PromotionWindow.
 */
using game.modules.bag.model;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.task.models;
using game.modules.task.models.vo;
using System;
using System.Collections.Generic;
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.assistants.ui.layers;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.task.views
{
    public class Day7RewardWindow : WWindow
    {
        public WList listItem;
        public UISprite progressBar;
        private TaskModel m_taskModel;
        public Day7RewardWindow()
            :base()
        { }

        protected override void Awake()
        {
            base.Awake();
            m_taskModel = mvcCharge.fetchModel<TaskModel>();
            m_taskModel.addDataBinding(_onRefresh, "Day7Task");
           
        }

        protected override void _addToDisplay()
        {
            teltabex.assistants.ui.layers.TopLayer.Instance.add(this);
        }

        private void _onRefresh(object objData)
        {
            if (listItem == null)
            {
                return;
            }
            foreach (WListItem item in listItem.items)
            {
                item.forceUpdateUI();
            }
        }

        private void _updateUI()
        {
            // Requires config rows under main id 3, since subDic is iterated without a null check.
            Dictionary<int, CTaskSubVO> subDic = m_taskModel.getCTaskVOListByMainId(3);
            List<CTaskSubVO> list = new List<CTaskSubVO>();
            foreach (KeyValuePair<int, CTaskSubVO> item in subDic)
            {
                list.Add(item.Value);
            }
            list.Sort(_sortCTaskVO);
            listItem.setDataSource(list.ToArray());
            // Status 2 undoes the +1 that TaskModel added. For example, sub 4 with status 2 gives
            // Day7LastIndex 5, so LastIndex is 4 and the bar height is 130 * 3 = 390.
            int LastIndex = m_taskModel.Day7Task.TaskData.TaskStatus == 2 ? m_taskModel.Day7LastIndex - 1 : m_taskModel.Day7LastIndex;
            progressBar.height = 130 * (LastIndex - 1);
        }

        public override void show(object param = null)
        {
            base.show(param);
            _updateUI();

        }

        public override void onTargetClick(teltabex.display.DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            if (objTarget.name == "bnGet")
            {
                // Bag space is checked only when today's equipment count is positive; a full bag
                // shows a popup and sends no request.
                if (m_taskModel.Day7TodayEquipCount > 0 && mvcCharge.fetchModel<BagModel>().checkBagFull(m_taskModel.Day7TodayEquipCount))
                {
                    PopUpTextManager.getInstance().add("背包剩余空间不足");
                    return;
                }
                m_taskModel.requestTaskFinish(m_taskModel.Day7Task.TaskData.TaskMainId);
            }

        }

        /// <summary>
        /// Ascending by taskSubId, so the lowest sub id comes first.
        /// </summary>
        private int _sortCTaskVO(CTaskSubVO x, CTaskSubVO y)
        {
            if (x.taskSubId > y.taskSubId)
            {
                return 1;
            }
            else if (x.taskSubId < y.taskSubId)
            {
                return -1;
            }
            return 0;
        }

        public override void hide()
        {
            sendCommand<teltabex.commands.OpenWindowCommand>(new teltabex.vo.WindowVO("PromotionWindow", null));
            base.hide();
        }
    }
}
