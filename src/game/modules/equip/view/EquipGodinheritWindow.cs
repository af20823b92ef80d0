/*
 * Shows a window where the player picks a second equipment item for the same body slot to receive
 * the god property of a source item. It shows both items and a coin figure, and sends the inherit
 * request to EquipModel. show takes the source BagItemVO, builds the widget references on first
 * use, clears any target and redraws both cells through RefreshEquipCell. Clicking the right-hand
 * cell opens ItemSelectWindow with candidates from GetNeedAllEquip, and the pick comes back
 * through onCallback into mToData. hide asks the bag and role models to reload their data before
 * the window closes.
 */
namespace game.modules.equip.view
{
    using game.common.components;
    using game.modules.bag.model;
    using game.modules.bag.model.vo;
    using game.modules.config.models;
    using game.modules.config.models.dbvo;
    using game.modules.equip.model;
    using game.modules.roleModule.model;
    using game.modules.roleModule.model.vo;
    using game.service.data;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using teltabex.assistants.ui;
    using teltabex.display;
    using teltabex.mvc;

    public class EquipGodinheritWindow : WWindow
    {
        private UILabel mAtt;
        /// <summary>
        /// Source item passed to show. GetNeedAllEquip and the inherit request both read it, so it
        /// must be set before either runs.
        /// </summary>
        private BagItemVO mFormData;
        private EquipModel mEquipModel;
        private ItemCell mItemCell_0;
        private ItemCell mItemCell_1;
        private UILabel mJinbiValue;
        private UISprite mJinbiIcon;
        /// <summary>
        /// Target picked in ItemSelectWindow, or null when none is chosen. onTargetClick will not
        /// send a request while it is null.
        /// </summary>
        private BagItemVO mToData;
        /// <summary>
        /// Set by IntiUI so that widget lookups and model fetches happen only on the first show.
        /// </summary>
        private bool orInit;
        private RoleModel m_RoleModel;
        /// <summary>
        /// Star bar whose Count is set to the god property level of the source, or to 0 when the
        /// source has none.
        /// </summary>
        private TiledProgressbar mXingxing;

        /// <summary>
        /// Comparison for List.Sort that puts items whose dataType is ROLE first, then PET, then
        /// all the rest. Items in the same group fall through to _Sort0. A pair that is both ROLE
        /// passes the PET checks unchanged, because neither side is PET.
        /// </summary>
        private int _Sort(BagItemVO v1, BagItemVO v2)
        {
            if ((v1.dataType == BagItemVO.EquipDataType.ROLE) &&
 (v2.dataType != BagItemVO.EquipDataType.ROLE))
            {
                return -1;
            }
            if ((v1.dataType != BagItemVO.EquipDataType.ROLE) &&
 (v2.dataType == BagItemVO.EquipDataType.ROLE))
            {
                return 1;
            }
            if ((v1.dataType == BagItemVO.EquipDataType.PET) &&
 (v2.dataType != BagItemVO.EquipDataType.PET))
            {
                return -1;
            }
            if ((v1.dataType != BagItemVO.EquipDataType.PET) &&
 (v2.dataType == BagItemVO.EquipDataType.PET))
            {
                return 1;
            }
            return this._Sort0(v1, v2);
        }

        /// <summary>
        /// Orders by quality, then levelRequire, then fight power, each descending, and returns 0
        /// only when all three match. Example: with equal quality and levels 40 and 30, it returns
        /// -1, so the level 40 item sorts first.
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
        /// Opens the shared selection window, passing the current target as already selected, the
        /// filtered candidate list, and onCallback to receive the result.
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
        /// Builds the candidate pool from the bag's equips plus every item worn by each role in
        /// allRolesInfo. Null roles and null slots are skipped.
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
            // Needs mFormData from show. A candidate must share its bodyType, must not be the
            // source itself (matched by ItemId) and must have ItemGodFlg 0.
            int bodyType = this.mFormData.cdata.bodyType;
            int id = this.mFormData.info.ItemId;
            List<BagItemVO> mTempBagItemVO = new List<BagItemVO>();
            foreach (BagItemVO vo3 in equipList)
            {
                if (((vo3 != null) && (vo3.info.ItemGodFlg == 0)) &&
 ((vo3.cdata.bodyType == bodyType) && (id != vo3.info.ItemId)))
                {
                    mTempBagItemVO.Add(vo3);
                }
            }
            // Sorting here fixes the order in which the selection window lists the candidates.
            mTempBagItemVO.Sort(new Comparison<BagItemVO>(this._Sort));
            return mTempBagItemVO;
        }

        /// <summary>
        /// Looks up the child widgets by name or path and fetches EquipModel and RoleModel. The
        /// click listener on ItemCell_1 is the only route into the selection window.
        /// </summary>
        private void IntiUI()
        {
            this.mItemCell_0 = this.getChildComponentByName<ItemCell>("ItemCell_0");
            this.mItemCell_1 = this.getChildComponentByName<ItemCell>("ItemCell_1");
            addClickListener(this.mItemCell_1.gameObject, new UIEventListener.VoidDelegate(this.Click_ToObj));
            this.mAtt = this.getChildComponentByName<UILabel>("Att");
            this.mJinbiIcon = this.getChildComponentByName<UISprite>("jinbiIcon");
            this.mJinbiValue = this.getChildComponentByName<UILabel>("jinbiValue");
            this.mXingxing = this.getChildComponentByName<TiledProgressbar>("Empty_Qianghuaxing/Sprite_1");
            this.mEquipModel = base.mvcCharge.fetchModel<EquipModel>();
            this.m_RoleModel = base.mvcCharge.fetchModel<RoleModel>();
            this.orInit = true;
        }

        /// <summary>
        /// Only the first returned item is used. An empty list clears the target, and both branches
        /// redraw the cells.
        /// </summary>
        private void onCallback(List<BagItemVO> CastEquiplist)
        {
            if (CastEquiplist.Count > 0)
            {
                this.mToData = CastEquiplist[0];
                this.RefreshEquipCell(this.mFormData, this.mToData);
            }
            else
            {
                this.mToData = null;
                this.RefreshEquipCell(this.mFormData, this.mToData);
            }
        }

        /// <summary>
        /// The request carries the source and target ItemIds. With no target chosen, it shows a
        /// popup prompt instead.
        /// </summary>
        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            if (objTarget.name == "Button_inherit")
            {
                if (this.mToData != null)
                {
                    this.mEquipModel.request_MsgGodInheritData(this.mFormData.info.ItemId, this.mToData.info.ItemId);
                }
                else
                {
                    PopUpTextManager.getInstance().add("请选择要继承的装备!");
                }
            }
        }

        /// <summary>
        /// Redraws the source cell on the left and the target cell on the right. Either argument
        /// may be null, which resets that cell to an empty look.
        /// </summary>
        public void RefreshEquipCell(BagItemVO mFrom, BagItemVO mTo)
        {
            CEquipmentVO cEquipmentVO;
            if (mFrom is BagItemVO)
            {
                cEquipmentVO = mFrom.cdata;
                if (cEquipmentVO != null)
                {
                    this.mItemCell_0.setIcon(cEquipmentVO.icon);
                    this.mItemCell_0.setDescription("LV." + cEquipmentVO.levelRequire);
                }
                
                this.mItemCell_0.setQuality(mFrom.info.ItemQulity);
                // A god flag of 1 fills the attribute label with the text from getEquipGodProp and
                // sets the star count to the property level. Otherwise both are cleared.
                if (mFrom.info.ItemGodFlg == 1)
                {
                    this.mItemCell_0.showGodEffect(true);
                    StructEquipAttribute Attribute = mFrom.info.Attribute;
                    StructGodProperty mTreasureData = Attribute.GodProperty;
                    string font = "神.属性：\n[ffd200]" + this.mEquipModel.getEquipGodProp(mTreasureData.Type, mTreasureData.Value) + "[-]";
                    this.mAtt.text = font;
                    this.mXingxing.Count = mTreasureData.Level;
                }
                else
                {
                    this.mItemCell_0.showGodEffect(false);
                    this.mAtt.text = string.Empty;
                    this.mXingxing.Count = 0;
                }
                this.mItemCell_0.setStrong(mFrom.info.ItemStreng.ToString());
            }
            else
            {
                this.mItemCell_0.setStrongVisible(false);
                this.mItemCell_0.setIcon(null);
                this.mItemCell_0.setQuality(0);
                this.mItemCell_0.showGodEffect(false);
                this.mItemCell_0.setDescription(string.Empty);
            }

            if (mTo is BagItemVO)
            {
                SturctItemInfo info = mTo.info;
                // The target's config is looked up by template id; when none is found, the icon
                // and level text are left as they were.
                cEquipmentVO = base.mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(info.ItemTempletId);
                if (cEquipmentVO != null)
                {
                    this.mItemCell_1.setIcon(cEquipmentVO.icon);
                    this.mItemCell_1.setDescription("LV." + cEquipmentVO.levelRequire);
                }
                this.mItemCell_1.setQuality(info.ItemQulity);
                // A target whose ItemGodFlg is already 1 hides the inherit button, disables the
                // cell's collider so clicks on it stop, and shows a popup.
                if (info.ItemGodFlg == 1)
                {
                    this.mItemCell_1.showGodEffect(true);
                    this.getChildComponentByName<UISprite>("Button_inherit").gameObject.SetActive(false);
                    ((Component) this.mItemCell_1).GetComponent<BoxCollider>().enabled = false;
                    PopUpTextManager.getInstance().add("神器属性，传承成功！");
                }
                else
                {
                    this.mItemCell_1.showGodEffect(false);
                }
                this.mItemCell_1.setStrong(info.ItemStreng.ToString());
                ((Component)this.mItemCell_1.transform.FindChild("jia")).gameObject.SetActive(false);
                // Coin figure is the target's levelRequire times 0x2710 (10000). A level 30 target
                // shows 300000.
                this.mJinbiValue.text = (mTo.cdata.levelRequire * 0x2710) + string.Empty;
            }
            else
            {
                ((Component) this.mItemCell_1.transform.FindChild("jia")).gameObject.SetActive(true);
                this.mItemCell_1.setStrongVisible(false);
                this.mItemCell_1.setIcon(null);
                this.mItemCell_1.setQuality(0);
                this.mItemCell_1.showGodEffect(false);
                this.mItemCell_1.setDescription(string.Empty);
                // With no target, the plus marker is shown again and the coin figure resets to 0.
                this.mJinbiValue.text = " 0";
            }
        }

        /// <summary>
        /// Asks the bag and role models to reload before closing, so lists shown later reflect any
        /// inheritance done here.
        /// </summary>
        public override void hide()
        {
            BagModel model = base.mvcCharge.fetchModel<BagModel>();
            model.requestBagInfo();
            this.m_RoleModel.requestAllRolesInfo();
            base.hide();
        }

        /// <summary>
        /// Only a BagItemVO param resets the state. It clears the target and re-enables the inherit
        /// button and the ItemCell_1 collider, which RefreshEquipCell may have turned off, then
        /// redraws both cells. Any other param leaves the window as it was.
        /// </summary>
        public override void show(object param = null)
        {
            base.show(param);
            if (!this.orInit)
            {
                this.IntiUI();
            }
            if (param is BagItemVO)
            {
                BagItemVO formData = param as BagItemVO;
                this.mFormData = formData;
                this.mToData = null;
                this.getChildComponentByName<UISprite>("Button_inherit").gameObject.SetActive(true);
                ((Component) this.mItemCell_1).GetComponent<BoxCollider>().enabled = true;
                this.RefreshEquipCell(this.mFormData, this.mToData);
            }
        }
    }
}
