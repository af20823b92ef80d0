/*
 * Shows rewards from either a bomb or a harvest, choosing the layout from the runtime type of the
 * show parameter. A List<StructGetMine> from a bomb reply clones the hidden template item once per
 * mine. A MsgHarvestMineResult clones it once per loot entry and then reuses the template itself
 * for the main mined item. Items are placed on the slots in mPL and filled by the SetAwardItem
 * overload for their type from equipment config. The "sure" button closes the window.
 */
using System;
using System.Collections.Generic;
using teltabex.mvc;
using game.service.data;
using teltabex.display;
using game.modules.config.models;
using game.modules.config.models.dbvo;

namespace game.modules.digMine.views
{
    public class ExplodeMineAwardWindow : WWindow
    {
        public UnityEngine.GameObject mAwardItem;
        public UILabel MTitle;
        /// <summary>
        /// Three slot positions (left, centre and right) at the same height; both layouts index
        /// into them.
        /// </summary>
        private UnityEngine.Vector3[] mPL = new UnityEngine.Vector3[] { new UnityEngine.Vector3(-130, 35, 0), new UnityEngine.Vector3(0, 35, 0), new UnityEngine.Vector3(130, 35, 0) };
        public override void show(object param = null)
        {
            base.show(param);
            if (param is List<StructGetMine>)
            {
                MTitle.text = "爆矿收货";
                // The template stays hidden in the bomb layout, and only its clones are shown.
                mAwardItem.SetActive(false);
                List<StructGetMine> mItem = param as List<StructGetMine>;
                for (int i = 0; i < mItem.Count; i++)
                {
                    UnityEngine.GameObject tempGo = UnityEngine.Object.Instantiate(mAwardItem) as UnityEngine.GameObject;
                    tempGo.transform.parent = this.transform;
                    tempGo.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
                    SetAwardItem(tempGo, mItem[i]);
                    // Placement depends on the total count. One mine goes to the centre slot. Two
                    // use the left and centre slots shifted right by 60, that is x = -70 and x =
                    // 60. Three take the slots unchanged. With more than three, no case matches
                    // and no position is set.
                    switch (mItem.Count)
                    {
                        case 1:
                            tempGo.transform.localPosition = mPL[1];
                            break;
                        case 2:
                            tempGo.transform.localPosition = new UnityEngine.Vector3(mPL[i].x + 60, mPL[i].y, 0);
                            break;
                        case 3:
                            tempGo.transform.localPosition = mPL[i];
                            break;
                    }
                    tempGo.SetActive(true);
                }
            }
            else if (param is MsgHarvestMineResult)
            {
                MsgHarvestMineResult mItem = param as MsgHarvestMineResult;
                MTitle.text = "采矿收获";
                int itemIndex = 0;
                if (mItem.LootInfo.Count > 0)
                {
                    foreach (StructLootInfo slf in mItem.LootInfo)
                    {
                        // Entries with ItemId 0 get no cell and do not use up a slot.
                        if (slf.ItemId == 0) continue;
                        UnityEngine.GameObject tempGo = UnityEngine.Object.Instantiate(mAwardItem) as UnityEngine.GameObject;
                        tempGo.transform.parent = this.transform;
                        tempGo.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
                        tempGo.transform.localPosition = mPL[itemIndex];
                        SetAwardItem(tempGo, slf);
                        itemIndex++;
                    }
                }
                // The template itself becomes the main mined item's cell at the next free slot.
                // For example, two valid loot entries fill x = -130 and x = 0, which puts it at x
                // = 130.
                SetAwardItem(mAwardItem, mItem);
                mAwardItem.transform.parent = this.transform;
                mAwardItem.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
                mAwardItem.transform.localPosition = mPL[itemIndex];
            }

        }
        /// <summary>
        /// Each overload needs a UISprite on the item root and a child named "name" with a UILabel;
        /// the label reads the item name, two spaces, then "x" and the count.
        /// </summary>
        private void SetAwardItem(UnityEngine.GameObject obj, StructLootInfo sif)
        {
            UISprite tempsp = obj.GetComponent<UISprite>();
            UILabel templ = obj.transform.FindChild("name").GetComponent<UILabel>();
            CEquipmentDBModel cEquipment = mvcCharge.fetchModel<CEquipmentDBModel>();
            CEquipmentVO vo = cEquipment.getCEquipmentVO(sif.ItemId);
            tempsp.spriteName = vo.icon;
            templ.text = vo.name + "  x" + sif.ItemCount;
        }
        private void SetAwardItem(UnityEngine.GameObject obj, StructGetMine mItem)
        {
            UISprite tempsp = obj.GetComponent<UISprite>();
            UILabel templ = obj.transform.FindChild("name").GetComponent<UILabel>();
            CEquipmentDBModel cEquipment = mvcCharge.fetchModel<CEquipmentDBModel>();
            CEquipmentVO vo = cEquipment.getCEquipmentVO(mItem.MineItemTempleteId);
            tempsp.spriteName = vo.icon;
            templ.text = vo.name + "  x" + mItem.MineItemNums;
        }
        private void SetAwardItem(UnityEngine.GameObject obj, MsgHarvestMineResult mItem)
        {
            UISprite tempsp = obj.GetComponent<UISprite>();
            UILabel templ = obj.transform.FindChild("name").GetComponent<UILabel>();
            CEquipmentDBModel cEquipment = mvcCharge.fetchModel<CEquipmentDBModel>();
            CEquipmentVO vo = cEquipment.getCEquipmentVO(mItem.MineItemTempleteId);
            tempsp.spriteName = vo.icon;
            templ.text = vo.name + "  x" + mItem.MineItemNums;
        }


        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            if (objTarget.name == "sure")
            {
                hide();
            }
        }

    }
}
