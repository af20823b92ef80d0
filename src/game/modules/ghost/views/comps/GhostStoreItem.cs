/*
 * Shows one entry of a currency shop in a list. `_updateUI` fills the row from a
 * `StructShopItemInfo` and an equipment config lookup. `onTargetClick` checks the player's
 * `PetSoul` balance against the price and either shows a red popup or opens a confirmation window.
 * Once the player confirms, `_requestBuy` sends the purchase through `StoreModel`. The list owner
 * sets `data`, and both click paths read it back.
 */
namespace game.modules.ghost.views.comps
{
    using game.common;
    using game.common.components;
    using game.common.utils;
    using game.modules.config.models;
    using game.modules.config.models.dbvo;
    using game.modules.mainModule.model;
    using game.modules.store.model;
    using game.modules.store.views;
    using game.service.data;
    using System;
    using teltabex.assistants.ui;
    using teltabex.assistants.ui.comps;
    using teltabex.commands;
    using teltabex.display;
    using teltabex.vo;

    public class GhostStoreItem : WListItem
    {
        public UILabel txtName;
        public UILabel txtCosts;
        public ItemCell itemCell;
        public DisplayObject txtOut;
        public teltabex.components.WButton bnBuy;

        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            // A direct cast, so a parameter of any other non-null type throws here rather than
            // reaching the null branch.
            StructShopItemInfo data = (StructShopItemInfo) objParam;
            // A null entry hides the row, so a list can keep its slots when it has fewer items
            // than cells.
            if (data == null)
            {
                this.visible = false;
            }
            else
            {
                this.visible = true;
                CEquipmentDBModel model = mvcCharge.fetchModel<CEquipmentDBModel>();
                // The icon, quality and name all come from this config entry, keyed by the shop
                // entry's `ItemTempletId`.
                CEquipmentVO cEquipmentVO = model.getCEquipmentVO(data.ItemTempletId);
                // The cell is configured with depth, icon, quality and description, and its
                // strengthen marker is hidden, because `ItemCell` is shared with other screens
                // that show more.
                this.itemCell.setBaseStandaloneDepth(3);
                this.itemCell.setIcon(cEquipmentVO.icon);
                this.itemCell.setQuality(cEquipmentVO.baseQuality);
                this.itemCell.setStrongVisible(false);
                this.itemCell.setDescription("数量" + data.Counts);
                this.txtName.text = Utils.getRichColorTextByQuality(cEquipmentVO.name, cEquipmentVO.baseQuality);
                this.txtCosts.text = "魂玉:" + data.Price;
                // With stock left (for example RemainCounts 2), the buy button shows. At 0 or
                // below it is swapped for the `txtOut` marker, so each row shows one of the two.
                if (data.RemainCounts > 0)
                {
                    this.bnBuy.visible = true;
                    this.txtOut.visible = false;
                }
                else
                {
                    this.bnBuy.visible = false;
                    this.txtOut.visible = true;
                }
            }
        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            // Clicks are routed by the child object's name, so renaming `bnBuy` in the prefab
            // silently disables buying.
            string str = ((UnityEngine.Object) objTarget).name;
            if (str != null)
            {
                int cost;
                ExpendGoldTipWindow.Data data;
                MainModel model;
                if (!(str == "bnBuy"))
                {
                    return;
                }
                // `cost` is captured by the message lambda below, so the confirmation text uses
                // the price read at click time.
                cost = ((StructShopItemInfo) this.data).Price;
                data = new ExpendGoldTipWindow.Data();
                model = mvcCharge.fetchModel<MainModel>();
                // The balance is checked on the client before any window opens. For example, a
                // price of 50 with 30 `PetSoul` only shows the red popup and sends nothing.
                if (model.roleInfo.PetSoul < cost)
                {
                    PopUpTextManager.getInstance().add("[ff0000]魂玉不足[-]");
                }
                else
                {
                    data.mContentFun = () => "你确定要花费" + cost + "个魂玉兑换吗？";
                    // The purchase runs only from the confirmation window's confirm callback,
                    // never directly from the click.
                    data.mSureFunl = () => this._requestBuy();
                    // This key is handed to the confirmation window as the `Ghost_Hunyu` type.
                    data.rememberkey = ExpendGoldTipWindow.DataType.Ghost_Hunyu;
                    base.sendCommand<OpenWindowCommand>(new WindowVO("ExpendGoldTipWindow", data));
                }
            }
        }

        private void _requestBuy()
        {
            // The entry is re-read from `data` when the confirmation fires, not captured at click
            // time.
            StructShopItemInfo data = (StructShopItemInfo) this.data;
            StoreModel model = mvcCharge.fetchModel<StoreModel>();
            // Sends the buy request with the fixed first argument 6 and this entry's `Id`. Any
            // refresh of the row depends on a later reply, not on this call.
            model.requset_MsgShopBuyData(6, data.Id);
        }
    }
}
