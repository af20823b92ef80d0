/*
 * One equipment slot in the arena role view. At Start it clones its ItemCell template into itself.
 * It then shows the slot's item, or a default icon for an empty slot, and a click on a filled slot
 * opens the equipment info window.
 */
using teltabex.assistants.ui.comps;
using game.common.components;
using teltabex.mvc;
using game.modules.bag.model.vo;
using UnityEngine;
using game.modules.config.models.dbvo;
using teltabex;
using teltabex.vo;
using teltabex.commands;

namespace game.modules.palaistra.views.comp
{
    public class ArenaRoleEquipCell : WListItem
    {
        public ItemCell cell;

        public ArenaRoleEquipCell()
            :base()
        {
            standaloneDepth = 1;
        }

        protected override void Start()
        {
            base.Start();

            // Before Start the cell field points at the template; afterwards it points at the
            // clone added as this item's child, which _updateUI draws into.
            cell = (ItemCell)GameObject.Instantiate(cell);
            cell.setBaseStandaloneDepth(12);
			addChildGameObject(cell.gameObject);
			addClickListener(this.gameObject,_onClick);
        }
		
		void _onClick(GameObject go)
		{
			// Clicks on empty slots are ignored.
			if(data == null)
				return;

            BagItemVO equipData = (BagItemVO)data;

            sendCommand<OpenWindowCommand>(new WindowVO("EquipmentInfoWindow", equipData));
		}
		
		protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);

            // A null BagItemVO is an empty slot; it gets the slot's placeholder icon, and
            // strength, quality, description and god effect are cleared.
            BagItemVO bVo = (BagItemVO)data;

            if (bVo == null)
            {
                cell.setIcon(_getDefaultIcon());
                cell.setStrongVisible(false);
                cell.setQuality(0);
                cell.setDescription(string.Empty);
                cell.showGodEffect(false);
            }
            else
            { 
                CEquipmentVO vo = bVo.cdata;
                cell.setIcon(vo.icon);
                // Strength, quality and the god flag come from the item info; the god effect shows
                // only when ItemGodFlg is 1.
                cell.setStrong(string.Empty+bVo.info.ItemStreng);
                cell.setDescription("Lv." + vo.levelRequire);
                cell.setQuality(bVo.info.ItemQulity);
                cell.showGodEffect((bVo.info.ItemGodFlg == 1));
            }
        }

        private string _getDefaultIcon()
        {
            // The placeholder depends on the slot's index in the list: 6 and 7 give rings, 8 and 9
            // the hand icon, and index 0 or any unlisted index falls back to the weapon.
            switch (indexOfList)
            {
                case 5:
                    return "default_neck";

                case 6:
                case 7:
                    return "default_ring";

                case 8:
                case 9:
                    return "default_hand";

                case 2:
                    return "default_hat";

                case 1:
                    return "default_dress";

                case 3:
                    return "default_belt";

                case 4:
                    return "default_shoe";

                default:
                    return "default_weapon";
            }
        }
    }
}
