/*
 * Shows an attribute row in a fixed colour with a bonus taken from EquipmentInfoWindow, replacing
 * the comparison text of EquipXiLianPropItem.
 */
using game.common.components;
using game.modules.equip.model;
using game.modules.equip.view;
using game.modules.roleModule.model;
using game.modules.roleModule.view;
using game.service.data;
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.equip.view.comp
{
    public class EquipInfoPropItem : EquipXiLianPropItem
    {
        public EquipmentInfoWindow equipInfoWindow;

        protected override void _updateUICustom()
        {
            EquipModel em = mvcCharge.fetchModel<EquipModel>();
            string s = "[00CCFD]";
            StructAttribute sai = data as StructAttribute;

            s += em.getEquipAddProp(sai);

            // The bonus is CurrentScoreTotal percent of MinValue using integer division: a total
            // of 30 and a value of 250 give 7500 / 100 = 75.
            int xilian = (equipInfoWindow.CurrentScoreTotal * sai.MinValue) / 100;
            s = s + "(+" + xilian + ")";

            getChildComponentByName<UILabel>("txtProp").text = s;
        }
    }
}
