/*
 * Runs a strengthen-inheritance window: the player picks an unstrengthened item for the same body
 * slot as the source. It previews the strengthen level the target would reach and the coin cost,
 * and sends the request to EquipModel once the coins suffice. show fetches EquipModel, binds
 * _onCCBack to its strengInherit data and draws both items. hide removes that binding, drops the
 * model reference and asks for bag and role data to reload. Clicking ItemCell_1 opens
 * ItemSelectWindow, and onCallback stores the pick in mToData. _setTargetUI fills the target and
 * result cells, computes ExpendCoins and targetItemStrengthenLevel, and decides whether the
 * inherit button or the txtabc element is shown.
 */
namespace game.modules.equip.view
{
    using game.common.components;
    using game.modules.bag.model;
    using game.modules.bag.model.vo;
    using game.modules.config.models;
    using game.modules.config.models.dbvo;
    using game.modules.equip.model;
    using game.modules.mainModule.model;
    using game.modules.roleModule.model;
    using game.modules.roleModule.model.vo;
    using game.service.data;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using teltabex.assistants.ui;
    using teltabex.display;
    using teltabex.mvc;

    public class EquipQhccWindow : WWindow
    {
        private UILabel mAtt;
        private BagItemVO mFormData;
        private EquipModel mEquipModel;
        /// <summary>
        /// Cost last computed by _setTargetUI. onTargetClick compares it with MainModel.coin, so it
        /// only holds a real value once a target has been shown.
        /// </summary>
        private int ExpendCoins;
        private ItemCell mItemCell_0;
        private ItemCell mItemCell_1;
        /// <summary>
        /// Preview cell showing the target item with the strengthen level it is predicted to have
        /// after inheriting.
        /// </summary>
        private ItemCell itemCellResult;
        private UILabel mJinbiValue;
        private UISprite mJinbiIcon;
        private BagItemVO mToData;
        private bool orInit;
        private RoleModel m_RoleModel;
        private TiledProgressbar mXingxing;

        /// <summary>
        /// Effect clip played by ShowVictoryEffect after a successful inheritance.
        /// </summary>
        private WMovieClip mWMovieClip;

        /// <summary>
        /// Predicted strengthen level for the target. A value of 0 hides the inherit button in
        /// _setTargetUI.
        /// </summary>
        private int targetItemStrengthenLevel = 0;

        public EquipQhccWindow()
        {
        }

        /// <summary>
        /// Runs through the strengInherit data binding. It builds a BagItemVO from the model's
        /// InheritToItem and redraws the target with start false, which blanks the coin label and
        /// skips the prediction. The button and coin icon are hidden after that call, because
        /// _setTargetUI may have made the button visible again from the last predicted level.
        /// </summary>
        private void _onCCBack(object objData)
        {
            BagItemVO _item = mEquipModel._createBagItem(mEquipModel.strengInherit.InheritToItem);
            _setTargetUI(_item, false);
            this.mItemCell_0.setStrongVisible(false);
            PopUpTextManager.getInstance().add("传承成功！");
            ShowVictoryEffect();
            this.getChildByName("Button_inherit").visible = false;
            this.getChildByName("jinbiIcon").visible = false;
        }

        /// <summary>
        /// Groups ROLE items first, then PET, then all the rest, and leaves ties inside a group to
        /// _Sort0.
        /// </summary>
        private int _Sort(BagItemVO v1, BagItemVO v2)
        {
            if ((v1.dataType == BagItemVO.EquipDataType.ROLE) && (v2.dataType != BagItemVO.EquipDataType.ROLE))
            {
                return -1;
            }
            if ((v1.dataType != BagItemVO.EquipDataType.ROLE) && (v2.dataType == BagItemVO.EquipDataType.ROLE))
            {
                return 1;
            }
            if ((v1.dataType == BagItemVO.EquipDataType.PET) && (v2.dataType != BagItemVO.EquipDataType.PET))
            {
                return -1;
            }
            if ((v1.dataType != BagItemVO.EquipDataType.PET) && (v2.dataType == BagItemVO.EquipDataType.PET))
            {
                return 1;
            }
            return this._Sort0(v1, v2);
        }

        /// <summary>
        /// Descending by quality, then levelRequire, then fight power, and 0 only when all three
        /// are equal.
        /// </summary>
        private int _Sort0(BagItemVO v1, BagItemVO v2)
        {
            if (v1.info.ItemQulity > v2.info.ItemQulity)
            {
                return -1;
            }
            if (v1.info.ItemQulity == v2.info.ItemQulity)
            {
                if (v1.cdata.levelRequire > v2.cdata.levelRequire)
                {
                    return -1;
                }
                if (v1.cdata.levelRequire == v2.cdata.levelRequire)
                {
                    if (v1.info.ItemFightPower > v2.info.ItemFightPower)
                    {
                        return -1;
                    }
                    if (v1.info.ItemFightPower == v2.info.ItemFightPower)
                    {
                        return 0;
                    }
                    return 1;
                }
                return 1;
            }
            return 1;
        }

        /// <summary>
        /// Opens the selection window with the current target as already selected and onCallback as
        /// the receiver.
        /// </summary>
        private void Click_ToObj(GameObject obj)
        {
            List<BagItemVO> alreadySelectList = new List<BagItemVO>();
            if (this.mToData is BagItemVO)
            {
                alreadySelectList.Add(this.mToData);
            }
            ItemSelectWindow mWindow = (ItemSelectWindow) base.mvcCharge.fetchView("ItemSelectWindow");
            mWindow.setData(1, alreadySelectList, this.GetNeedAllEquip(), (ItemSelectWindow.SelecteItemsCallback) new ItemSelectWindow.SelecteItemsCallback(this.onCallback));
        }

        /// <summary>
        /// Pools the bag equips with every non-null item worn by each non-null role.
        /// </summary>
        private List<BagItemVO> GetNeedAllEquip()
        {
            List<BagItemVO> equipList = new List<BagItemVO>();
            BagModel mBagModel = base.mvcCharge.fetchModel<BagModel>();
            equipList.AddRange(mBagModel.allEquips);
            foreach (RoleListVO vo in this.m_RoleModel.allRolesInfo)
            {
                if (vo != null)
                {
                    foreach (BagItemVO bagItem in vo.roleEquips)
                    {
                        if (bagItem != null)
                        {
                            equipList.Add(bagItem);
                        }
                    }
                }
            }
            // Candidates must share the source's bodyType, must not be the source itself, and must
            // have ItemStreng 0, so only unstrengthened items can receive.
            int bodyType = this.mFormData.cdata.bodyType;
            int id = this.mFormData.info.ItemId;
            List<BagItemVO> mTempBagItemVO = new List<BagItemVO>();
            foreach (BagItemVO vo3 in equipList)
            {
                if (((vo3 != null) && (vo3.info.ItemStreng == 0)) &&
 ((vo3.cdata.bodyType == bodyType) && (id != vo3.info.ItemId)))
                {
                    mTempBagItemVO.Add(vo3);
                }
            }
            mTempBagItemVO.Sort(new Comparison<BagItemVO>(this._Sort));
            return mTempBagItemVO;
        }

        /// <summary>
        /// Resolves the widgets, the effect clip and the models once. The ItemCell_1 listener is
        /// what opens the selection window.
        /// </summary>
        private void IntiUI()
        {
            this.mItemCell_0 = this.getChildComponentByName<ItemCell>("ItemCell_0");
            this.mItemCell_1 = this.getChildComponentByName<ItemCell>("ItemCell_1");
            this.itemCellResult = this.getChildComponentByName<ItemCell>("ItemCellResult");
            addClickListener(this.mItemCell_1.gameObject, new UIEventListener.VoidDelegate(this.Click_ToObj));
            this.mAtt = this.getChildComponentByName<UILabel>("Att");
            this.mJinbiIcon = this.getChildComponentByName<UISprite>("jinbiIcon");
            this.mJinbiValue = this.getChildComponentByName<UILabel>("jinbiValue");
            this.mXingxing = this.getChildComponentByName<TiledProgressbar>("Empty_Qianghuaxing/Sprite_1");
            this.mEquipModel = base.mvcCharge.fetchModel<EquipModel>();
            this.mWMovieClip = this.getChildComponentByName<WMovieClip>("texiao");
            this.m_RoleModel = base.mvcCharge.fetchModel<RoleModel>();
            this.orInit = true;
        }

        /// <summary>
        /// Uses only the first selected item. An empty result clears the target and resets both
        /// target cells.
        /// </summary>
        private void onCallback(List<BagItemVO> CastEquiplist)
        {
            if (CastEquiplist.Count > 0)
            {
                this.mToData = CastEquiplist[0];
                this._setTargetUI(this.mToData, true);
            }
            else
            {
                this.mToData = null;
                this._setTargetUI(null, true);
            }
        }

        /// <summary>
        /// Before sending, it checks the coins against ExpendCoins from the last preview. Too few
        /// coins, or no target, only shows a popup.
        /// </summary>
        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            if (objTarget.name == "Button_inherit")
            {
                if (this.mToData != null)
                {
                    MainModel _MainModel = base.mvcCharge.fetchModel<MainModel>();
                    if (_MainModel.coin < ExpendCoins)
                    {
                        PopUpTextManager.getInstance().add("[ff0000]银币不足！[-]");
                    }
                    else
                    {
                        this.mEquipModel.request_MsgQhccData(this.mFormData.info.ItemId, this.mToData.info.ItemId);
                    }
                }
                else
                {
                    PopUpTextManager.getInstance().add("请选择要传承的装备!");
                }
            }
        }

        /// <summary>
        /// Fills the target cell and the result preview. A null target resets both cells and
        /// returns early, so the button and txtabc visibility are left untouched.
        /// </summary>
        private void _setTargetUI(BagItemVO mTo, bool start = true)
        {
            if (mTo != null)
            {
                SturctItemInfo info = mTo.info;
                CEquipmentVO cEquipmentVO = base.mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(info.ItemTempletId);
                if (cEquipmentVO != null)
                {
                    this.mItemCell_1.setIcon(cEquipmentVO.icon);
                    this.itemCellResult.setIcon(cEquipmentVO.icon);
                    this.mItemCell_1.setDescription("LV." + cEquipmentVO.levelRequire);
                    this.itemCellResult.setDescription("LV." + cEquipmentVO.levelRequire);
                }
                this.mItemCell_1.setQuality(info.ItemQulity);
                this.itemCellResult.setQuality(info.ItemQulity);
                if (info.ItemGodFlg == 1)
                {
                    this.mItemCell_1.showGodEffect(true);
                    this.itemCellResult.showGodEffect(true);
                }
                else
                {
                    this.mItemCell_1.showGodEffect(false);
                    this.itemCellResult.showGodEffect(false);
                }
                this.mItemCell_1.setStrong(info.ItemStreng.ToString());
                ((Component) this.mItemCell_1.transform.FindChild("jia")).gameObject.SetActive(false);

                ///传承公式：
                ///花费的银币 = 10000 + 10000 * 强化等级 *（装备等级/10）
                this.ExpendCoins = 10000 + 10000 * this.mFormData.info.ItemStreng * ((int)(mTo.cdata.levelRequire / 10));
                // The ExpendCoins formula uses the source's strengthen level and the target's
                // levelRequire counted in whole tens. Strengthen 5 on a level 45 target gives
                // 10000 + 10000*5*4 = 210000. The label turns red when MainModel.coin is below the
                // cost.
                MainModel _MainModel = base.mvcCharge.fetchModel<MainModel>();
                if (_MainModel.coin < ExpendCoins)
                {
                    this.mJinbiValue.text = "[ff0000]银币：" + this.ExpendCoins + "[-]";
                }
                else
                {
                    this.mJinbiValue.text = "银币：" + this.ExpendCoins;
                }

                // With start false, the prediction is skipped and the coin label is blanked, while
                // targetItemStrengthenLevel keeps its previous value.
                if (start)
                {
                    ///被传承的装备等级
                    int eqipLevel = mTo.cdata.levelRequire;

                    /// 转化装备的等级.
                    int mFromEquipLv = this.mFormData.cdata.levelRequire;

                    /// 转化装备的强化等级.
                    int strongLevel = this.mFormData.info.ItemStreng;
                    float rand = 0;
                    this.targetItemStrengthenLevel = 0;
                    /// 如果被传承装备等级 > 转化装备等级，则执行以下逻辑.
                    if (eqipLevel > mFromEquipLv)
                    {
                        // Each level the target is above the source removes another 1% on top of a
                        // flat 10%. A 10-level gap gives 1 - (0.1 + 0.1) = 0.8, so strengthen 10
                        // becomes 8. Mathf.Round sends halves to the even number, so 2.5 becomes
                        // 2.
                        rand = (1 - (0.1f + (eqipLevel - mFromEquipLv) * 0.01f));
                        this.targetItemStrengthenLevel = (int)Mathf.Round(strongLevel * rand);
                    }
                        ///被传承装备等级 == 转化装备等级，则执行以下逻辑
                    else if (eqipLevel == mFromEquipLv)
                    {
                        // Equal levels lose one strengthen level, so a source at strengthen 3
                        // predicts 2.
                        this.targetItemStrengthenLevel = strongLevel - 1;
                    }
                        ///被传承装备等级 < 转化装备等级, 则执行以下逻辑
                    else
                    {
                        ///计算最多能拉到的强化等级
                        this.targetItemStrengthenLevel = Mathf.Min(strongLevel, cEquipmentVO.strengthenlevelmax);
                    }
                    // The clamp catches equal levels with a source at strengthen 0, and gaps of 90
                    // or more levels, where rand drops to zero or below.
                    if (this.targetItemStrengthenLevel < 0)
                    {
                        this.targetItemStrengthenLevel = 0;
                    }

                    this.itemCellResult.setStrong(this.targetItemStrengthenLevel.ToString());
                    this.itemCellResult.setStrongVisible(true);
                }
                else
                {
                    this.mJinbiValue.text = string.Empty;
                }
            }
            else
            {
                ((Component) this.mItemCell_1.transform.FindChild("jia")).gameObject.SetActive(true);
                this.mItemCell_1.setStrongVisible(false);
                this.mItemCell_1.setIcon(null);
                this.mItemCell_1.setQuality(0);
                this.mItemCell_1.showGodEffect(false);
                this.mItemCell_1.setDescription(string.Empty);
                this.mJinbiValue.text = " 0";

                this.itemCellResult.setStrongVisible(false);
                this.itemCellResult.setIcon(null);
                this.itemCellResult.setQuality(0);
                this.itemCellResult.showGodEffect(false);
                this.itemCellResult.setDescription(string.Empty);
                return;
            }

            // A predicted level of 0 replaces the inherit button with the txtabc element, so no
            // request can be started for nothing.
            if (this.targetItemStrengthenLevel == 0)
            {
                this.getChildByName("Button_inherit").visible = false;
                this.getChildByName("txtabc").visible = true;
            }
            else
            {
                this.getChildByName("Button_inherit").visible = true;
                this.getChildByName("txtabc").visible = false;
            }
        }

        /// <summary>
        /// Removes the binding that show adds, so _onCCBack does not fire while the window is
        /// closed. mEquipModel is then nulled, which is why show fetches it again.
        /// </summary>
        public override void hide()
        {
            mEquipModel.removeDataBinding(_onCCBack, "strengInherit");
            //退出装备传承界面时刷新背包和装备数据
            BagModel model = base.mvcCharge.fetchModel<BagModel>();
            model.requestBagInfo();
            this.m_RoleModel.requestAllRolesInfo();
            this.mEquipModel = null;
            base.hide();
        }

        /// <summary>
        /// param is expected to be a BagItemVO, since RefreshEquipCell reads mFrom.cdata and
        /// mFrom.info without a null check. mToData is not cleared here, so a target picked while
        /// the window was open before is drawn again.
        /// </summary>
        public override void show(object param = null)
        {
            base.show(param);
            if (!this.orInit)
            {
                this.IntiUI();
            }
            this.mEquipModel = base.mvcCharge.fetchModel<EquipModel>();
            mEquipModel.addDataBinding(_onCCBack, "strengInherit");
            BagItemVO formData = param as BagItemVO;
            this.mFormData = formData;
            this.RefreshEquipCell(this.mFormData, this.mToData);
        }

        /// <summary>
        /// Draws the source cell, including its god effect and strengthen level, then hands the
        /// target to _setTargetUI with start true so that the cost and prediction are computed.
        /// </summary>
        public void RefreshEquipCell(BagItemVO mFrom, BagItemVO mTo)
        {
            CEquipmentVO cEquipmentVO;

            ///形象展示
            cEquipmentVO = mFrom.cdata;
            if (cEquipmentVO != null)
            {
                this.mItemCell_0.setIcon(cEquipmentVO.icon);
                this.mItemCell_0.setDescription("LV." + cEquipmentVO.levelRequire);
            }

            this.mItemCell_0.setQuality(mFrom.info.ItemQulity);
            if (mFrom.info.ItemGodFlg == 1)
            {
                this.mItemCell_0.showGodEffect(true);
            }
            else
            {
                this.mItemCell_0.showGodEffect(false);
            }
            this.mItemCell_0.setStrong(mFrom.info.ItemStreng.ToString());

            this._setTargetUI(mTo, true);
        }

        /// <summary>
        /// 播放胜利动画
        /// </summary>
        private void ShowVictoryEffect()
        {
            this.mWMovieClip.visible = true;
            this.mWMovieClip.playClip("myTexiao");
        }
    }
}
