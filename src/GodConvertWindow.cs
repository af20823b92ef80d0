/*
 * Shows a draw panel driven by EquipModel and MainModel. Start fetches the models and writes
 * EquipModel.RongLianZhi into qihunzhi. It binds that value and the player level so the labels
 * follow later changes, fills the two cost labels for the current level and sets up the three
 * fixed preview cells. The two draw buttons send 0 or 1 to EquipModel.rquest_MsgEnergyLotteryData.
 * ShowAwardItems takes a loot list, rebuilds cloned award cells, plays effects and then raises one
 * pop-up per entry. Clicking a preview or award cell opens ItemTipWindow, and dispose removes the
 * two bindings that Start added.
 */
using game.common.components;
using game.common.utils;
using game.@enum;
using game.modules.config;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.equip.model;
using game.modules.mainModule.model;
using game.service.data;
using System;
using System.Collections.Generic;
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.commands;
using teltabex.display;
using teltabex.mvc;
using teltabex.vo;

public class GodConvertWindow : WWindow
{
    public UILabel qihunzhi;
    public UILabel danci_qihunzhi;
    public UILabel shilianchou_qihunzhi;
    private EquipModel mEquipModel;
    private CLootDBModel mCLootDBModel;
    private CEnergySystemDBModel mCEnergySystemDBModel;
    private MainModel mMainModel;

    //显示物品预览
    public ItemCell[] mItemCells = new ItemCell[3];

    //物品加载容器
    public ItemCell mAwardItem;
    /// <summary>
    /// Holds the clones made by CreateAwardItem; ClearCopyAwardItems destroys them before each new
    /// result is shown.
    /// </summary>
    private List<ItemCell> mlistAwardCells = new List<ItemCell>();
    /// <summary>
    /// Effect slots 0, 1 and 2 pair with items 500071, 500072 and 500073, the same order as the
    /// preview cells in mItemCells.
    /// </summary>
    public WMovieClip[] mShenYUEfect = new WMovieClip[3];
    public WMovieClip castingEff;

    //抽奖列表
    private List<StructLootInfo> mLootInfolist = new List<StructLootInfo>();

    protected override void Start()
    {
        base.Start();
        mMainModel = mvcCharge.fetchModel<MainModel>();
        mEquipModel = mvcCharge.fetchModel<EquipModel>();
        mCLootDBModel = mvcCharge.fetchModel<CLootDBModel>();
        mCEnergySystemDBModel = mvcCharge.fetchModel<CEnergySystemDBModel>();
        qihunzhi.text = "[00baff]器魂值：[-]" + mEquipModel.RongLianZhi.ToString();
        mEquipModel.addDataBinding(Updateronglianzhi, "RongLianZhi");
        mMainModel.addDataBinding(RefreshbyLevel, "level");
        // Called once with null so the cost labels are filled before any level change fires the
        // binding.
        RefreshbyLevel(null);
        InitCanAwardItem();
    }

    private void InitCanAwardItem()
    {
        // The three preview cells show fixed items 500071, 500072 and 500073 with their configured
        // base quality; onTargetClick maps ItemCell1 to ItemCell3 to the same ids.
        CEquipmentVO mWanNengSuiPian = (CEquipmentVO)mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(500071);
        mItemCells[0].setIcon(mWanNengSuiPian.icon);
        mItemCells[0].setQuality(mWanNengSuiPian.baseQuality);

        CEquipmentVO mZhuangBeiXiLianShi = mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(500072);
        mItemCells[1].setIcon(mZhuangBeiXiLianShi.icon);
        mItemCells[1].setQuality(mZhuangBeiXiLianShi.baseQuality);

        CEquipmentVO mJingHuaXiLianShi = mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(500073);
        mItemCells[2].setIcon(mJingHuaXiLianShi.icon);
        mItemCells[2].setQuality(mJingHuaXiLianShi.baseQuality);
    }

    private void RefreshbyLevel(object objData)
    {
        // The config row for the current level supplies oneTimeEnergy for danci_qihunzhi and
        // tenTimeEnergy for shilianchou_qihunzhi; the parameter is ignored, which is why Start can
        // pass null.
        danci_qihunzhi.text = "[00baff]器魂值：[-]" + mCEnergySystemDBModel.getCEnergySystemVO(mMainModel.level).oneTimeEnergy;
        shilianchou_qihunzhi.text = "[00baff]器魂值：[-]" + mCEnergySystemDBModel.getCEnergySystemVO(mMainModel.level).tenTimeEnergy;
    }


    private void Updateronglianzhi(object param)
    {
        // The binding value is cast straight to int, so RongLianZhi notifications must carry an
        // int.
        qihunzhi.text = "[00baff]器魂值：[-]" + ((int)param).ToString();
    }

    //清除之前获得的奖励物品
    private void ClearCopyAwardItems()
    {
        for (int i = 0; i < mlistAwardCells.Count; i++)
        {
            // DestroyImmediate removes each clone at once, so none is left under the parent when
            // new cells are created in the same call.
            UnityEngine.Object.DestroyImmediate(this.mlistAwardCells[i].gameObject);
        }
        mlistAwardCells.Clear();
    }

    //显示获得的物品
    public void ShowAwardItems(object param)
    {

        // Earlier clones are removed first, so each call shows only the latest result.
        ClearCopyAwardItems();

        // The list is kept in mLootInfolist because ShowAwardText reads it afterwards.
        mLootInfolist = param as List<StructLootInfo>;
        if (mLootInfolist.Count > 0)
        {
            // The casting effect plays once per non-empty result, before any cell is built.
            doCasting();

            CEquipmentDBModel mCEquipmentDBModel = mvcCharge.fetchModel<CEquipmentDBModel>();

            for (int i = 0; i < mLootInfolist.Count; i++)
            {
                CEquipmentVO mCEquipment = mCEquipmentDBModel.getCEquipmentVO(mLootInfolist[i].ItemId);
                //判断道具存不存在
                if (mCEquipment != null)
                {
                    // The list count is passed as the layout size so SetPosition can centre each
                    // row; the cell uses the quality from the loot entry rather than the
                    // configured base quality.
                    CreateAwardItem(mCEquipment, i, mLootInfolist.Count, mLootInfolist[i].ItemQuality);

                    // Only the three preview item ids light their matching mShenYUEfect slot;
                    // other items get no extra effect.
                    if (mCEquipment.id == 500071)
                    {
                        mShenYUEfect[0].visible = true;
                        mShenYUEfect[0].gotoAndPlay(0);
                    }
                    else if (mCEquipment.id == 500072)
                    {
                        mShenYUEfect[1].visible = true;
                        mShenYUEfect[1].gotoAndPlay(0);
                    }
                    else if (mCEquipment.id == 500073)
                    {
                        mShenYUEfect[2].visible = true;
                        mShenYUEfect[2].gotoAndPlay(0);
                    }
                    else { };

                }
                else
                {
                    // An id missing from the equipment config still gets a blank placeholder cell,
                    // so the layout keeps the full count.
                    CreateAwardItem(i, (mLootInfolist.Count));
                }
            }

        }

        // Runs even for an empty list, which then gives the no-item message.
        ShowAwardText();
    }



    public void ShowAwardText()
    {
        // Each entry adds one pop-up: the item name coloured by its loot quality, or an error line
        // when the id is not in the config.
        if (mLootInfolist.Count > 0)
        {
            CEquipmentDBModel mCEquipmentDBModel = mvcCharge.fetchModel<CEquipmentDBModel>();

            for (int i = 0; i < mLootInfolist.Count; i++)
            {
                CEquipmentVO mCEquipment = mCEquipmentDBModel.getCEquipmentVO(mLootInfolist[i].ItemId);
                //判断道具存不存在
                if (mCEquipment != null)
                {
                    PopUpTextManager.getInstance().add("获得" + Utils.getRichColorTextByQuality(mCEquipment.name, mLootInfolist[i].ItemQuality));
                }
                else
                {
                    PopUpTextManager.getInstance().add("[ff2f2f]获得物品有错[-]");
                }
            }
        }
        else
        {
            PopUpTextManager.getInstance().add("[ff2f2f]没有获得物品[-]");
        }
    }

    private void CreateAwardItem(CEquipmentVO mItemData, int i, int type, int quality)
    {
        var mItem = UnityEngine.Object.Instantiate(mAwardItem) as ItemCell;
        mItem.setIcon(mItemData.icon);
        mItem.setQuality(quality);
        // Clones share the preview cells' parent; scale is reset afterwards because reparenting in
        // Unity keeps world scale, which can change localScale.
        mItem.transform.parent = mItemCells[0].transform.parent;
        mItem.transform.localScale = new Vector3(1, 1, 1);

        SetPosition(mItem, type, i);

        // The id in the name is parsed back in onTargetClick to open the tip, e.g.
        // awarditem_500072 gives 500072.
        mItem.name = "awarditem_" + mItemData.id;
        mItem.gameObject.SetActive(true);
        mlistAwardCells.Add(mItem);
    }


    private void CreateAwardItem(int i, int type)
    {
        var mItem = Instantiate(mAwardItem) as ItemCell;
        mItem.setIcon(string.Empty);
        mItem.setQuality(0);
        mItem.transform.parent = mItemCells[0].transform.parent;
        mItem.transform.localScale = new Vector3(1, 1, 1);

        SetPosition(mItem, type, i);

        // No id follows the prefix, so a click parses an empty string, TryParse fails and id stays
        // 0.
        mItem.name = "awarditem_";
        mItem.gameObject.SetActive(true);
        mlistAwardCells.Add(mItem);
    }

    /// <summary>
    /// Places cell i of type cells in rows of five, 45 units apart in x and 50 in y around (0,160).
    /// Columns go 1, -1, 3, -3, 5 and rows 1, -1, 3, -3, alternating sides. Every row moves -45 in
    /// x unless it is the last row with an even count, and all rows move -50 in y when the row
    /// count is odd. One cell lands at x 45-45=0, y 160+50-50=160; ten cells sit at x 0, -90, 90,
    /// -180, 180 with row 0 at y 210 and row 1 at y 110.
    /// </summary>
    private void SetPosition(ItemCell mItem, int type, int i)
    {
        Vector3 basePos = new Vector3(0, 160, 0);
        int offsetY = ((i / 5 + 1) % 2 != 0 ? (i / 5 + 1) : -(i / 5));
        int offsetX = ((i - 5 * (i / 5)) % 2 == 0 ? ((i) % 5 + 1) : -1 * (((i - 1) % 5) + 1));
        bool flag = false;

        // flag is true only in the last row when that row holds an even number of cells: with 7
        // cells, row 1 holds 2, so they sit at x 45 and -45.
        if ((type - (i / 5 + 1) * 5) > 0)
        {
            flag = false;
        }
        else
        {
            int tmpi = (type - i / 5 * 5);
            if (tmpi % 2 == 0) flag = true; else flag = false;
        }

        int f = (type - 1) / 5 + 1;

        mItem.transform.localPosition = new Vector3(basePos.x + offsetX * 45 + ((flag == true ? 0 : -45)), basePos.y + offsetY * 50 + ((f % 2 == 0) ? 0 : -50), 0);
    }

    public override void onTargetClick(DisplayObject objTarget)
    {
        base.onTargetClick(objTarget);
        switch (objTarget.name)
        {
            case "Btn_danci":
                // Draw requests send 0 or 1 to EquipModel.
                mEquipModel.rquest_MsgEnergyLotteryData(0);
                break;
            case "Btn_slhilianchou":
                mEquipModel.rquest_MsgEnergyLotteryData(1);
                break;
            case "ItemCell1":
                {
                    // The three preview cells open the tip for their fixed item ids.
                    var mWanNengSuiPian = mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(500071);
                    sendCommand<OpenWindowCommand>(new WindowVO("ItemTipWindow", mWanNengSuiPian));
                    break;
                }
            case "ItemCell2":
                {
                    var mZhuangBeiXiLianShi = mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(500072);
                    sendCommand<OpenWindowCommand>(new WindowVO("ItemTipWindow", mZhuangBeiXiLianShi));
                    break;
                }
            case "ItemCell3":
                {
                    var mJingHuaXiLianShi = mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(500073);
                    sendCommand<OpenWindowCommand>(new WindowVO("ItemTipWindow", mJingHuaXiLianShi));
                    break;
                }
        }


        // Runs after the switch, since award clone names never match its cases.
        if (objTarget.name.StartsWith("awarditem_"))
        {
            int id = 0;
            int.TryParse(objTarget.name.Substring(objTarget.name.IndexOf('_') + 1), out id);
            CEquipmentVO mJingHuaXiLianShi = mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(id);
            sendCommand<OpenWindowCommand>(new WindowVO("ItemTipWindow", mJingHuaXiLianShi));
        }

    }

    public void doCasting()
    {
        // Shows castingEff and plays its clip named effect.
        this.castingEff.visible = true;
        this.castingEff.playClip("effect");
    }

    public override void dispose()
    {
        base.dispose();
        // Removes the bindings added in Start, using the same handlers and keys.
        mEquipModel.removeDataBinding(Updateronglianzhi, "RongLianZhi");
        mMainModel.removeDataBinding(RefreshbyLevel, "level");
    }
}
