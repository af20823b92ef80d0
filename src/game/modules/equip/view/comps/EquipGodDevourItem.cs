/*
 * Shows one slot that, like CastEquipCell, is either empty or holds a bag equipment item. It uses
 * the bnAdd child as the empty marker and fetches the ItemCell on each update instead of caching
 * it.
 */
using teltabex.mvc;
using teltabex.display;
using game.common.components;

using game.modules.bag.model.vo;
using game.modules.config.models;
using teltabex.assistants.ui.comps;
using game.modules.config.models.dbvo;

namespace game.modules.equip.view.comps
{
    //装备统一强化
    public class EquipGodDevourItem : WListItem
    {
        public EquipGodDevourItem()
        {

        }

        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);

            var mItem = transform.GetComponent<ItemCell>();
            DisplayObject mAddBtn = getChildByName("bnAdd");

            var mData = objParam as BagItemVO;

            // Null data hides the item and shows bnAdd, clearing every field so nothing from a
            // previous item remains.
            if (mData == null)
            {
                mAddBtn.visible = true;
                mItem.setStrongVisible(false);
                mItem.setIcon(null);
                mItem.setQuality(0);
                mItem.showGodEffect(false);
                mItem.setDescription(string.Empty);
                return;
            }

            mAddBtn.visible = false;

            var mDBModel = mvcCharge.fetchModel<CEquipmentDBModel>();
            // The config supplies icon and level requirement; strength, quality and the god flag
            // (shown only at 1) come from the item's info.
            CEquipmentVO mEquipItemData = mDBModel.getCEquipmentVO(mData.cdata.id);

            mItem.setIcon(mEquipItemData.icon);
            mItem.setStrong(string.Format("{0}", mData.info.ItemStreng));
            mItem.setDescription("Lv." + mEquipItemData.levelRequire);
            mItem.setQuality(mData.info.ItemQulity);

            if (mData.info.ItemGodFlg == 1)
            {
                mItem.showGodEffect(true);
            }
            else
            {
                mItem.showGodEffect(false);
            }

        }
    }
}
