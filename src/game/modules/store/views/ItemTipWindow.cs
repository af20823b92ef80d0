/*
 * Shows a popup describing an item and fills its labels and icon according to the type of object
 * passed to show. A CEquipmentVO or Day7RewardVO gets a plain description view with no price. An
 * ItemVO from the store gets either the equipment attribute panel or the consumable panel, plus a
 * price area and a Buy button. An ItemVO from the bag gets a stack count for one item kind only.
 * Clicking Buy checks bag space and opens a confirm dialog; on confirm, the purchase request goes
 * through the StoreWindow view and this popup hides.
 */
using game.common.components;
using game.modules.bag.model;
using game.modules.bag.model.vo;
using game.modules.config;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.store.model;
using game.modules.store.model.vo;
using game.service.data;
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.display;
using teltabex.mvc;
using game.common.utils;

namespace game.modules.store.views
{
    public class ItemTipWindow : WWindow
    {
        /// <summary>
        /// Cached child widgets found by hierarchy path in Init; show writes to them, so Init must
        /// run first.
        /// </summary>
        private ItemCell mItemCell;
        private UISprite MoneyIcon;
        private UILabel MoneyValue;
        private GameObject mEquip_obj;
        private GameObject mDaoju_obj;
        private GameObject xiaohaoObj;
        public UILabel mEquipPosition;
        public UILabel msb;
        public UILabel mZhuShuxing;
        public UILabel mFujiaShuxing;
        public UILabel mShenShuxing;
        public UILabel mName;
        public UILabel mLevel;
        public UILabel mDes;
        /// <summary>
        /// Adds the window to the top UI layer instead of the base class's default placement.
        /// </summary>
        override protected void _addToDisplay()
        {
            teltabex.assistants.ui.layers.TopLayer.Instance.add(this);
        }

        /// <summary>
        /// show calls this on every showing, before any branch writes to the cached fields. The two
        /// panel initialisers fill disjoint sets of labels.
        /// </summary>
        private void Init()
        {
            mItemCell = getChildComponentByName<ItemCell>("ItemCell");
            mEquip_obj = getChildObjectByName("Equip");
            mDaoju_obj = getChildObjectByName("Daoju");
            xiaohaoObj = getChildObjectByName("xiaohao");
            MoneyIcon = getChildComponentByName<UISprite>("xiaohao/MoneyIcon");
            MoneyValue = getChildComponentByName<UILabel>("xiaohao/MoneyIcon/MoneyValue");

            Init_Daoju();
            Init_Equip();
        }

        private void Init_Equip()
        {
            // The name label sits at the window root rather than under Equip or Daoju, so every
            // show branch can write it whichever panel is active.
            mName = getChildComponentByName<UILabel>("txtName");
            mEquipPosition = getChildComponentByName<UILabel>("Equip/Label_1");
            mZhuShuxing = getChildComponentByName<UILabel>("Equip/Label_2");
            mFujiaShuxing = getChildComponentByName<UILabel>("Equip/Label_3");
            mShenShuxing = getChildComponentByName<UILabel>("Equip/Label_4");
        }

        private void Init_Daoju()
        {
            mLevel = getChildComponentByName<UILabel>("Daoju/Label_1");
            mDes = getChildComponentByName<UILabel>("Daoju/Label_2");
        }
        /// <summary>
        /// Chooses a branch by the runtime type of param. Anything that is neither CEquipmentVO nor
        /// Day7RewardVO is read as an ItemVO.
        /// </summary>
        override public void show(object param = null)
        {
            base.show(param);
            Init();
            if (param is CEquipmentVO)
            {
                // A bare equipment template has no shop context, so it uses the Daoju panel with
                // an empty level, and hides the price area and Buy button.
                mEquip_obj.SetActive(false);
                mDaoju_obj.SetActive(true);
                CEquipmentVO cEquipVo = param as CEquipmentVO;
                mName.text = Utils.getRichColorTextByQuality(cEquipVo.name, cEquipVo.baseQuality);
                mLevel.text = string.Empty;
                mDes.text = cEquipVo.description;
                mItemCell.setIcon(cEquipVo.icon);
                mItemCell.setQuality(cEquipVo.baseQuality);
                xiaohaoObj.SetActive(false);
                getChildComponentByName<UISprite>("Buy").gameObject.SetActive(false);
            }
            else if (param is game.modules.task.models.vo.Day7RewardVO)
            {
                // Same layout as the template case, but the name colour and cell frame use the
                // reward's own qulity instead of the template's baseQuality.
                mEquip_obj.SetActive(false);
                mDaoju_obj.SetActive(true);
                game.modules.task.models.vo.Day7RewardVO vo = (game.modules.task.models.vo.Day7RewardVO)param;
                CEquipmentVO cEquipVo = vo.cvo;
                mName.text = Utils.getRichColorTextByQuality(cEquipVo.name, vo.qulity);
                mLevel.text = string.Empty;
                mDes.text = cEquipVo.description;
                mItemCell.setIcon(cEquipVo.icon);
                mItemCell.setQuality(vo.qulity);
                xiaohaoObj.SetActive(false);
                getChildComponentByName<UISprite>("Buy").gameObject.SetActive(false);
            }
            else
            {
                // Only the STORE and BAG data types fill the window. Any other dataType leaves the
                // labels as they were.
                ItemVO itemvo = param as ItemVO;

                if (itemvo.dataType == ItemVO.ItemDataType.STORE)
                {
                    // For a shop entry, ItemTempletId selects the CEquipmentVO that supplies the
                    // name, icon, description and body type.
                    StructShopItemInfo mStructShopItemInfo = itemvo.data as StructShopItemInfo;

                    CEquipmentDBModel cEquipModel = mvcCharge.fetchModel<CEquipmentDBModel>();
                    CEquipmentVO cEquipVo = cEquipModel.getCEquipmentVO(mStructShopItemInfo.ItemTempletId);

                    CSellItemDBModel _CSellItemDBModel = mvcCharge.fetchModel<CSellItemDBModel>();
                    CSellItemVO _CSellItemVO = _CSellItemDBModel.getCSellItemVO(mStructShopItemInfo.Id);

                    game.modules.equip.model.EquipModel equipModel = mvcCharge.fetchModel<game.modules.equip.model.EquipModel>();

                    // ItemType 1 shows the equipment attribute panel and ItemType 2 shows the
                    // consumable panel.
                    if (mStructShopItemInfo.ItemType == 1)
                    {
                        mEquip_obj.SetActive(true);
                        mDaoju_obj.SetActive(false);

                        // The shop's level is shown before the quality-coloured name, e.g. Level
                        // 30 gives "LV.30  " followed by the coloured name.
                        mName.text = "LV." + mStructShopItemInfo.Level + "  " + Utils.getRichColorTextByQuality(cEquipVo.name, cEquipVo.baseQuality);

                        // The profession requirement text is followed directly by the equipment
                        // slot text.
                        mEquipPosition.text = equipModel.JudgeProfession(cEquipVo.professionRequire) + equipModel.GetEquipPositionStr(cEquipVo.bodyType);

                        // [ff0000]...[-] is an NGUI colour tag, so the main attribute is drawn in
                        // red.
                        mZhuShuxing.text = "[ff0000]" + equipModel.GetEquipMainAttByTabel(mStructShopItemInfo.ItemTempletId) + "[-]";

                        // The extra-attribute count is quality minus one, e.g. ItemQuailty 5 shows
                        // 4.
                        mFujiaShuxing.text = "随机生成" + (mStructShopItemInfo.ItemQuailty - 1) + "条附加属性";

                        // Quality 6 or higher adds a god-attribute line looked up by body type;
                        // lower qualities clear the label.
                        if (mStructShopItemInfo.ItemQuailty >= 6)
                        {
                            mShenShuxing.text = "神属性：" + equipModel.GetGodAttByTabel(cEquipVo.bodyType, 1);
                        }
                        else
                        {
                            mShenShuxing.text = null;
                        }
                    }
                    else if (mStructShopItemInfo.ItemType == 2)
                    {
                        mEquip_obj.SetActive(false);
                        mDaoju_obj.SetActive(true);
                        mName.text = Utils.getRichColorTextByQuality(cEquipVo.name, cEquipVo.baseQuality);
                        // For consumables the level label shows the remaining stock, e.g.
                        // RemainCounts 3 gives "x3".
                        mLevel.text = "x" + mStructShopItemInfo.RemainCounts;
                        mDes.text = cEquipVo.description;
                    }

                    mItemCell.setIcon(cEquipVo.icon);
                    // The cell frame uses the shop entry's ItemQuailty rather than the template's
                    // baseQuality, for both item types.
                    mItemCell.setQuality(mStructShopItemInfo.ItemQuailty);

                    // Same threshold of 6 as the god-attribute line, so the god effect and that
                    // line appear together for equipment.
                    if (mStructShopItemInfo.ItemQuailty >= 6)
                    {
                        mItemCell.showGodEffect(true);
                    }
                    else
                    {
                        mItemCell.showGodEffect(false);
                    }

                    // A RemainCounts of 0 hides both the price area and the Buy button, so
                    // sold-out entries cannot be clicked to buy.
                    if (mStructShopItemInfo.RemainCounts != 0)
                    {
                        xiaohaoObj.SetActive(true);
                        getChildComponentByName<UISprite>("Buy").gameObject.SetActive(true);
                        // MoneyType picks the icon sprite. Types 0 and 1 show the bare price with
                        // the icon at x -60. Types 2 to 4 prefix the price with a text label and
                        // move the icon to x -120 to leave room for it. Any other value keeps the
                        // previous sprite and text.
                        if (mStructShopItemInfo.MoneyType == 0)
                        {
                            MoneyIcon.spriteName = "com_YuanBao";
                            MoneyValue.text = mStructShopItemInfo.Price.ToString();
                            Vector3 pos = new Vector3(-60, 0, 0);
                            MoneyIcon.transform.localPosition = pos;
                        }
                        else if (mStructShopItemInfo.MoneyType == 1)
                        {
                            MoneyIcon.spriteName = "com_JinBi";
                            MoneyValue.text = mStructShopItemInfo.Price.ToString();
                            Vector3 pos = new Vector3(-60, 0, 0);
                            MoneyIcon.transform.localPosition = pos;
                        }
                        else if (mStructShopItemInfo.MoneyType == 2)
                        {
                            MoneyIcon.spriteName = "jingjidian";
                            MoneyValue.text = "竞技点：" + mStructShopItemInfo.Price.ToString();
                            Vector3 pos = new Vector3(-120, 0, 0);
                            MoneyIcon.transform.localPosition = pos;
                        }
                        else if (mStructShopItemInfo.MoneyType == 3)
                        {
                            MoneyIcon.spriteName = "rongzhuzhi";
                            MoneyValue.text = "熔铸值：" + mStructShopItemInfo.Price.ToString();
                            Vector3 pos = new Vector3(-120, 0, 0);
                            MoneyIcon.transform.localPosition = pos;
                        }
                        else if (mStructShopItemInfo.MoneyType == 4)
                        {
                            MoneyIcon.spriteName = "gonghuigongxianzhi";
                            MoneyValue.text = "贡献值：" + mStructShopItemInfo.Price.ToString();
                            Vector3 pos = new Vector3(-120, 0, 0);
                            MoneyIcon.transform.localPosition = pos;
                        }
                    }
                    else
                    {
                        xiaohaoObj.SetActive(false);
                        getChildComponentByName<UISprite>("Buy").gameObject.SetActive(false);
                    }
                    visible = true;
                }
                else if (itemvo.dataType == ItemVO.ItemDataType.BAG)
                {
                    // Only bag items whose config type is 2 are filled. The count comes from
                    // ItemStack, e.g. 12 gives "x12", and the frame uses the bag entry's
                    // ItemQulity.
                    BagItemVO bagItemvo = itemvo.data as BagItemVO;
                    if (bagItemvo.cdata.type == 2)
                    {
                        CEquipmentDBModel cEquipModel = mvcCharge.fetchModel<CEquipmentDBModel>();
                        CEquipmentVO cEquipVo = cEquipModel.getCEquipmentVO(bagItemvo.info.ItemTempletId);
                        mEquip_obj.SetActive(false);
                        mDaoju_obj.SetActive(true);
                        mName.text = Utils.getRichColorTextByQuality(cEquipVo.name, cEquipVo.baseQuality);
                        mLevel.text = "x" + bagItemvo.info.ItemStack;
                        mDes.text = cEquipVo.description;
                        mItemCell.setIcon(cEquipVo.icon);
                        mItemCell.setQuality(bagItemvo.info.ItemQulity);
                        xiaohaoObj.SetActive(false);
                        getChildComponentByName<UISprite>("Buy").gameObject.SetActive(false);
                        visible = true;
                    }
                }
            }

        }

        override public void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                case "Buy":
                    ItemVO storeVo = dataFromShow as ItemVO;
                    BagModel _BagModel = mvcCharge.fetchModel<BagModel>();
                    StructShopItemInfo mStructShopItemInfo = storeVo.data as StructShopItemInfo;
                    // Bag space is checked only for ItemType 1 entries, using RemainCounts minus
                    // one. A full bag shows a notice and stops before the confirm dialog.
                    if (_BagModel.checkBagFull(mStructShopItemInfo.RemainCounts - 1) && mStructShopItemInfo.ItemType == 1)
                    {
                        string tip = "你的背包空间不足！";
                        MsgBox.ask(tip, "温馨提示", null, string.Empty, null);
                        return;
                    }
                    // The confirm dialog's text is built from the same shop entry; SureDelegate
                    // handles the answer.
                    MsgBox.ask(GetbuyShopTipInfo(), "购买商品", SureDelegate, string.Empty, null);
                    break;
            }
        }

        void SureDelegate(int button, object objParams)
        {
            // Only button value 2 sends the purchase. Any other value leaves the popup open.
            if (button == 2)
            {
                StoreModel _StoreModel = mvcCharge.fetchModel<StoreModel>();
                ItemVO storeVo = dataFromShow as ItemVO;

                if (storeVo.dataType == ItemVO.ItemDataType.STORE)
                {
                    StructShopItemInfo mStructShopItemInfo = storeVo.data as StructShopItemInfo;
                    // The request is routed through the StoreWindow view, which adds its own shop
                    // type to the item id.
                    StoreWindow mStoreWindow = mvcCharge.fetchView("StoreWindow") as StoreWindow;
                    mStoreWindow.requestBuyInfo(mStructShopItemInfo.Id);
                }

                hide();
            }
        }

        /// <summary>
        /// Builds the confirm text from price, currency description and coloured name. For example,
        /// Price 100 gives "你确定要消耗100" + currency description + "，购买" + name + "?".
        /// </summary>
        private string GetbuyShopTipInfo()
        {
            string moneyTypeDes = string.Empty;
            string itemQtyDes = string.Empty;
            ItemVO storeVo = dataFromShow as ItemVO;
            StructShopItemInfo mStructShopItemInfo = (StructShopItemInfo)storeVo.data;
            CEquipmentDBModel cEquipModel = mvcCharge.fetchModel<CEquipmentDBModel>();
            CEquipmentVO cEquipVo = cEquipModel.getCEquipmentVO(mStructShopItemInfo.ItemTempletId);
            StoreModel _StoreModel = mvcCharge.fetchModel<StoreModel>();

            moneyTypeDes = _StoreModel.GetMoneyTypeDes(mStructShopItemInfo.MoneyType);

            itemQtyDes = Utils.getRichColorTextByQuality(cEquipVo.name, mStructShopItemInfo.ItemQuailty);
            return "你确定要消耗" + mStructShopItemInfo.Price + moneyTypeDes + "，购买" + itemQtyDes + "?";
        }
    }
}
