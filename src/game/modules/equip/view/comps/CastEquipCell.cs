/*
 * Shows a slot that is either empty, with the Shizi child visible, or filled with one bag
 * equipment item through the ItemCell on the same GameObject. Awake caches both and sets blank
 * defaults. Each _updateUI either restores the blank look for null data or fills icon, strength,
 * level requirement, quality and the god effect.
 */
using teltabex.assistants.ui.comps;
using game.modules.config.models;

using teltabex.mvc;
using game.modules.bag.model.vo;

using game.common.components;
using game.@enum;

using UnityEngine;
using teltabex.display;

using game.modules.config.models.dbvo;

namespace game.modules.equip.view.comps
{
    public class CastEquipCell : WListItem
    {
        ItemCell cell;
        GameObject Shizi;
        protected override void Awake()
        {
            base.Awake();

            cell = this.transform.GetComponent<ItemCell>();

            Shizi = this.getChildObjectByName("Shizi");
            cell.setStrongVisible(false);
            cell.setQuality((int)ColorTypeEquip.白色);
            cell.setDescription(string.Empty);
        }

        /// <summary>
        /// Turns txtDesc back on at every update before the null check, so it shows for empty and
        /// filled slots alike.
        /// </summary>
        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);

            (cell.transform.FindChild("txtDesc")).gameObject.SetActive(true);

            BagItemVO target = objParam as BagItemVO;

            if (target == null)
            {
                Shizi.SetActive(true);
                cell.setStrongVisible(false);
                cell.setIcon(null);
                cell.setQuality(0);
                cell.showGodEffect(false);
                cell.setDescription(string.Empty);

                return;
            }

            Shizi.SetActive(false);
            //装备统一
            var mDBModel = mvcCharge.fetchModel<CEquipmentDBModel>();

            // Icon and level requirement come from the equipment config for cdata.id, while
            // strength and quality come from the item's own info.
            var v0 = mDBModel.getCEquipmentVO(target.cdata.id);

            cell.setIcon(v0.icon);

            cell.setStrong(string.Format("{0}", target.info.ItemStreng));
            cell.setDescription("Lv." + v0.levelRequire);
            cell.setQuality(target.info.ItemQulity);

            // Only a flag of exactly 1 shows the god effect.
            if (target.info.ItemGodFlg == 1)
            {
                cell.showGodEffect(true);
            }
            else
            {
                cell.showGodEffect(false);
            }
        }
    }
}
