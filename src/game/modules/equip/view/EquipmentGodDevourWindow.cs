/*
 * Lets the player feed other god-flagged equipment and items with config id 500071, 500072 or
 * 500073 into one god-flagged item to raise its god property level. show stores the target item,
 * and _updateUI caches its id and the EquipModel and draws the current and next level. The add
 * button opens ItemSelectWindow, whose callback replaces the selection; the auto button fills the
 * selection directly; both end in a list refresh and an experience preview. The start button sends
 * the selected ids through EquipModel, and updateItem applies the returned item info and redraws,
 * so show must run before any click.
 */
using System.Collections.Generic;
using game.common.components;
using game.common.utils;
using game.modules.bag.model;
using game.modules.bag.model.vo;
using game.modules.config.models;
using game.modules.equip.commands;
using game.modules.equip.model;
using game.service.data;
using UnityEngine;
using teltabex.mvc;
using teltabex.assistants.ui.comps;

namespace game.modules.equip.view
{
    public class EquipmentGodDevourWindow : WWindow
    {
        /// <summary>
        /// Filled as a 0–100 percent of experience over LevelUpExp; both _refreshExp (preview) and
        /// _setValue (actual) write it.
        /// </summary>
        public FilledProgressBar AddExpBar;
        public WList ItemList;

        private EquipModel m_equipModel;
        /// <summary>
        /// Items chosen to be consumed; null until the add or auto button first runs, and set back
        /// to null by getIds once a request is sent.
        /// </summary>
        private List<BagItemVO> m_selectedList;
        /// <summary>
        /// ItemId of the target item, used to keep it out of the candidates and as the target of
        /// the devour request.
        /// </summary>
        private int m_selfID;
        private BagItemVO m_currentItem;

        public EquipmentGodDevourWindow()
        {
        }

        public override void show(System.Object param)
        {
            base.show(param);
            // param is expected to be the BagItemVO being upgraded, since _updateUI reads its info
            // and cdata directly.
            m_currentItem = param as BagItemVO;
            _updateUI(m_currentItem);
        }

        public override void hide()
        {
            // Role and pet equipment sends RefreshEquipsInfoOnwareCommand before the window
            // closes; other data types do not.
            switch ((dataFromShow as BagItemVO).dataType)
            {
                case BagItemVO.EquipDataType.ROLE:
                case BagItemVO.EquipDataType.PET:
                    this.sendCommand<RefreshEquipsInfoOnwareCommand>(null);
                    break;
                default:
                    BagModel m_bagModel = mvcCharge.fetchModel<BagModel>();
                    break;
            }
            base.hide();
        }

        public override void onTargetClick(teltabex.display.DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                case "bnAuto":
                    // Order matters: the list view and the preview both read the m_selectedList
                    // that _autoFilterEquips rebuilds.
                    _autoFilterEquips();
                    _setDataSource();
                    _refreshExp();
                    break;
                case "bnStart":
                    if (m_selectedList == null || m_selectedList.Count < 1)
                    {
                        teltabex.assistants.ui.PopUpTextManager.getInstance().add("请选择装备！！");
                        return;
                    }
                    // getIds also nulls m_selectedList, so the next add click starts from an empty
                    // selection; the list view is cleared without waiting for the result.
                    m_equipModel.request_MsgGodEatData(m_selfID, getIds());
                    ItemList.setDataSource(new BagItemVO[0]);
                    break;
                case "ItemCell":
                case "bnAdd":
                    var mSelectWindow = mvcCharge.fetchView("ItemSelectWindow") as ItemSelectWindow;
                    mSelectWindow.show(null);
                    if (m_selectedList == null)
                    {
                        m_selectedList = new List<BagItemVO>();
                    }
                    // Passes a limit of 6, the current selection, the candidates from getNeedItems
                    // and onCallback, which receives the new selection.
                    mSelectWindow.setData(6, m_selectedList, this.getNeedItems(), this.onCallback);

                    break;
                default:
                    break;
            }
        }

        private void onCallback(List<BagItemVO> selectedList)
        {
            m_selectedList = selectedList;
            _setDataSource();
            _refreshExp();
        }

        private void _refreshExp()
        {
            // Preview experience: 500071, 500072 and 500073 give 5, 10 and 20 each, and any other
            // selected item gives 1. Two 500072 plus three equipments give 23; with a current Exp
            // of 40 the label reads "63/100" and the bar 63.
            int _exp = 0;
            foreach (var single in m_selectedList)
            {
                switch (single.cdata.id)
                {
                    case 500071:
                        _exp += 5;
                        break;
                    case 500072:
                        _exp += 10;
                        break;
                    case 500073:
                        _exp += 20;
                        break;
                    default:
                        _exp++;
                        break;
                }
            }
            StructGodProperty godProp = m_currentItem.info.Attribute.GodProperty;
            _exp += godProp.Exp;
            var labelAdd = getChildComponentByName<UILabel>("panel/txtExpDesc");
            labelAdd.text = _exp + "/" + godProp.LevelUpExp;
            // A LevelUpExp of 0 shows an empty bar instead of dividing by zero.
            if (godProp.LevelUpExp == 0)
            {
                AddExpBar.percent = 0;
            }
            else
            {
                AddExpBar.percent = (int)((float)_exp / (float)(godProp.LevelUpExp) * 100);
            }
        }

        private void _setDataSource()
        {
            if (ItemList != null)
            {
                // Pushes a copy of the selection, so later changes to m_selectedList do not reach
                // the list until this runs again.
                ItemList.setDataSource(m_selectedList.ToArray());
            }
        }

        private void _updateUI(BagItemVO mEquipInfo)
        {

            // Clears the displayed list on each show, while m_selectedList keeps whatever it held
            // before.
            ItemList.setDataSource(new BagItemVO[0]);
            var itemOld = getChildComponentByName<ItemCell>("panel/OldItem");
            // m_equipModel is set only here, so _setValue and the start button depend on _updateUI
            // having run.
            m_equipModel = mvcCharge.fetchModel<EquipModel>();
            m_selfID = mEquipInfo.info.ItemId;
            int _str = 1;
            int _fig = 0;
            int _qal = 1;
            _str = mEquipInfo.info.ItemStreng;
            _fig = mEquipInfo.info.ItemFightPower;
            _qal = mEquipInfo.info.ItemQulity;
            itemOld.setIcon(mEquipInfo.cdata.icon);
            itemOld.setQuality(_qal);
            itemOld.showGodEffect(true);
            itemOld.setStrong("+" + _str);
            itemOld.setDescription("Lv." + mEquipInfo.cdata.levelRequire);

            _setValue(mEquipInfo.info);
        }

        private List<BagItemVO> getNeedItems()
        {
            // Candidates: every bag equipment with ItemGodFlg 1 except the target itself, followed
            // by every bag item with one of the three config ids.
            List<BagItemVO> _tempList = mvcCharge.fetchModel<BagModel>().allEquips;
            List<BagItemVO> _needList = new List<BagItemVO>();
            foreach (var single in _tempList)
            {
                if (m_selfID == single.info.ItemId) continue;
                if (single.info.ItemGodFlg == 1)
                {
                    _needList.Add(single);
                }
            }
            List<BagItemVO> _tempList2 = mvcCharge.fetchModel<BagModel>().allItems;
            foreach (var single in _tempList2)
            {
                if (single.cdata.id == 500071 || single.cdata.id == 500072 || single.cdata.id == 500073)
                {
                    _needList.Add(single);
                }
            }
            return _needList;
        }

        private void _autoFilterEquips()
        {
            // A new list is built on each press, so any earlier manual selection is dropped.
            m_selectedList = new List<BagItemVO>();
            List<BagItemVO> _tempList = mvcCharge.fetchModel<BagModel>().getEquipsForBag(0);
            // With no equipment returned the method stops here, leaving the selection empty even
            // if matching items exist.
            if (_tempList.Count == 0)
            {
                teltabex.assistants.ui.PopUpTextManager.getInstance().add("没有可吞噬的装备！");
                return;
            }
            // Reversed so that equipment is taken from the end of the getEquipsForBag result
            // first.
            _tempList.Reverse();
            List<BagItemVO> _tempList2 = mvcCharge.fetchModel<BagModel>().allItems;
            foreach (var single in _tempList2)
            {
                if (single.cdata.id == 500071 || single.cdata.id == 500072 || single.cdata.id == 500073)
                {
                    m_selectedList.Add(single);
                }
            }
            for (int i = 0; i < _tempList.Count; i++)
            {
                BagItemVO one = _tempList[i];
                if (one.info.ItemId == m_selfID) continue;
                if (one.info.ItemGodFlg == 1)
                {
                    m_selectedList.Add(_tempList[i]);
                    // Only equipment additions check the limit of 6. The items added above count
                    // toward it but are not limited by it, so seven of them leave a list of eight.
                    if (m_selectedList.Count >= 6) return;
                }
            }
        }

        /// <summary>
        /// Side effect: clears m_selectedList after copying its ids.
        /// </summary>
        private List<int> getIds()
        {
            List<int> _list = new List<int>();
            foreach (var single in m_selectedList)
            {
                _list.Add(single.info.ItemId);
            }
            m_selectedList = null;
            return _list;
        }

        /// <summary>
        /// param is expected to be a MsgGodEatResult; the target keeps the returned info, so the
        /// next preview starts from the new Exp.
        /// </summary>
        internal void updateItem(object param)
        {
            MsgGodEatResult _res = param as MsgGodEatResult;
            SturctItemInfo _info = _res.EquipmentInfo;
            m_currentItem.info = _info;
            _setValue(_info);
        }

        private void _setValue(SturctItemInfo equipinfo)
        {
            var mGodProp = equipinfo.Attribute.GodProperty;

            var labelCurrentLevel = getChildComponentByName<UILabel>("panel/txtCurrentLevel");
            labelCurrentLevel.text = "当前：" + equipinfo.Attribute.GodProperty.Level + "级";
            var labelCurrentDesc = getChildComponentByName<UILabel>("panel/txtCurrentDesc");
            labelCurrentDesc.text = m_equipModel.getEquipGodProp(mGodProp.Type, mGodProp.Value);
            var godModel = mvcCharge.fetchModel<CGodPropertyDBModel>();
            int equipPos = equipinfo.Position;
            // Positions 7 and 9 read the rows of 6 and 8. The config id is 1000 + position × 100 +
            // next level: position 3 at level 4 gives 1305, and position 7 at level 0 gives 1601.
            if (equipPos == 7)
            {
                equipPos = 6;
            }
            else if (equipPos == 9)
            {
                equipPos = 8;
            }
            int nextLevel = equipinfo.Attribute.GodProperty.Level + 1;
            int id = 1000 + equipPos * 100 + nextLevel;
            var godVO = godModel.getCGodPropertyVO(id);

            var labelNextLevel = getChildComponentByName<UILabel>("panel/txtNextLevel");
            labelNextLevel.text = "下级：" + nextLevel + "级";
            var labelNextDesc = getChildComponentByName<UILabel>("panel/txtNextDesc");
            labelNextDesc.text = m_equipModel.getEquipGodProp(godVO.godType, godVO.godValue);
            var labelAdd = getChildComponentByName<UILabel>("panel/txtExpDesc");
            labelAdd.text = mGodProp.Exp + "/" + mGodProp.LevelUpExp;
            if (mGodProp.LevelUpExp == 0)
            {
                AddExpBar.percent = 0;
            }
            else
            {
                AddExpBar.percent = (int)((float)mGodProp.Exp / (float)(mGodProp.LevelUpExp) * 100);
            }
           
        }
    }
}
