/*
 * Lists bag items in a WDynamicList for choosing and hands the chosen items to a callback when
 * Sure is clicked. setData must run first. It calls Init to show the window, find the list and
 * reset MSelectCastList, then builds EquipForSelectVO rows with previously chosen items placed
 * first. Each ItemSelectCell checkbox calls trySelecteItem or removeData, which keep
 * MSelectCastList within MaxNumber.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using teltabex.mvc;
using teltabex.display;
using teltabex.commands;
using teltabex.vo;

using game.service.data;
using game.modules.config.models;

using game.modules.config.models.dbvo;

using game.modules.bag.model.vo;

using teltabex.assistants.ui.comps;
using teltabex.assistants.ui;

using game.modules.equip.view.comps;
using game.modules.equip.model.vo;

using game.modules.equip.model;

using game.@enum;

using game.modules.bag.model;

namespace game.modules.equip.view
{
    public class ItemSelectWindow : WWindow
    {
        WDynamicList mDynamicList;
        BagModel m_bagmodel;

        ItemSelectCell m_lastItemSelect;

        public List<BagItemVO> MSelectCastList;
        List<BagItemVO> mNeedAllItemList;

        public delegate void SelecteItemsCallback(List<BagItemVO> selectedList);
        SelecteItemsCallback m_callBack;
        public uint MaxNumber;
        public game.modules.guide.view.GuideTrigger guideTip;

        public void setData(SelecteItemsParams p)
        {
            // Forwards the packed parameters; needCounts becomes MaxNumber.
            this.setData((uint)p.needCounts, p.oldSelection, p.dataSource, p.onSelected);
        }

        public void setData(uint maxNumber, List<BagItemVO> selectedList, List<BagItemVO> NeedAllItem,
            SelecteItemsCallback callBack)
        {
            Init();

            mNeedAllItemList = NeedAllItem;

            MaxNumber = maxNumber;
            m_callBack = callBack;

            List<EquipForSelectVO> sortedList = new List<EquipForSelectVO>();
            List<EquipForSelectVO> topList = new List<EquipForSelectVO>();


            foreach (var item in NeedAllItem)
            {
                var target = new EquipForSelectVO();

                target.itemVO = item;
                // Items matched by ItemId against the old selection are marked selected and go in
                // sortedList, which comes before topList: old selection {B} over A, B, C gives B,
                // A, C.
                target.selected = _isSelectedListContains(item, selectedList);

                if (target.selected)
                {
                    sortedList.Add(target);
                }
                else
                {
                    topList.Add(target);
                }
            }


            sortedList.AddRange(topList);

            mDynamicList.setDataSource(sortedList.ToArray());

            if (mDynamicList.numItems > 0)
            {
                // The guide points at the orselect child of the first row, so it is set only when
                // the list is not empty.
                guideTip.takeOverWho = mDynamicList.getItemAt(0).getChildObjectByName("orselect");
            }
        }

        private void Init()
        {
            show(null);

            m_bagmodel = mvcCharge.fetchModel<BagModel>();
            mDynamicList = getChildComponentByName<WDynamicList>("ItemList");
            mDynamicList.setArrangeMethod(-305, true);

            // A fresh list on each setData, so choices from an earlier opening do not carry over.
            MSelectCastList = new List<BagItemVO>();
        }

        bool _isSelectedListContains(BagItemVO mCurrentItem, List<BagItemVO> mLastSelectItemList)
        {
            // A null old selection means nothing starts selected; matching is by ItemId, not by
            // reference.
            if (mLastSelectItemList == null)
            {
                return false;
            }

            foreach (BagItemVO item in mLastSelectItemList)
            {
                if (item.info.ItemId == mCurrentItem.info.ItemId)
                {
                    return true;
                }
            }
            return false;
        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);

            switch (objTarget.name)
            {
                case "Sure":
                    // The callback receives the live MSelectCastList before the window hides.
                    this.m_callBack.Invoke(this.MSelectCastList);
                    this.hide();
                    break;

                case "Close":
                    this.hide();
                    break;
            }
        }


        public bool trySelecteItem(ItemSelectCell itemSelectCell)
        {
            // When one more pick would pass MaxNumber, a cap above 1 refuses with a message. A cap
            // of 1 swaps instead: the previous cell is unchecked and its item removed, so with A
            // chosen, picking B leaves just B.
            if (MSelectCastList.Count + 1 > MaxNumber)
            {
                if (MaxNumber > 1)
                {
                    PopUpTextManager.getInstance().add("已达所选物品上限！");

                    return false;
                }
                m_lastItemSelect.mWCheckBox.Selected = false;
                this.removeData(m_lastItemSelect);
            }

            BagItemVO target = ((EquipForSelectVO)itemSelectCell.data).itemVO;

            MSelectCastList.Add(target);

            // Remembered so a cap of 1 can undo this cell on the next pick.
            m_lastItemSelect = itemSelectCell;
            return true;
        }

        public void removeData(ItemSelectCell itemSelectCell)
        {
            BagItemVO target = ((EquipForSelectVO)itemSelectCell.data).itemVO;

            // Removal is by reference to the BagItemVO held in the row's data.
            if (MSelectCastList.Contains(target))
            {
                this.MSelectCastList.Remove(target);
            }
        }


        public override void dispose()
        {
            mDynamicList = null;

            MSelectCastList = null;

            base.dispose();
        }
    }
}
