/*
 * Grid cell for one bag entry, drawn through an ItemCell component on the same object. _updateUI
 * looks up the equipment config by the entry's config id to get its icon, then branches on the
 * entry type. Type 1 gets strengthening, a level requirement and the god effect. Type 2 gets its
 * name and a stack count. A click opens a window that also depends on the type: item tips for type
 * 2 and equipment details for type 1.
 */
using game.common.components;
using game.modules.bag.model.vo;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.store.model.vo;
using UnityEngine;
using teltabex.assistants.ui.comps;

namespace game.modules.bag.views.comps
{
    public class BagItem : WListItem
    {
        public BagItem() { }

        protected override void Start()
        {
            base.Start();
		    addClickListener(gameObject, _onClick);
        }

        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            BagItemVO objData = (BagItemVO)objParam;
            CEquipmentDBModel model = mvcCharge.fetchModel<CEquipmentDBModel>();
            // The icon always comes from the equipment config table, whatever the entry type,
            // keyed by the entry's config id.
            CEquipmentVO vo = model.getCEquipmentVO(objData.cdata.id);
            ItemCell cell= GetComponent<ItemCell>();
            cell.setIcon(vo.icon);
            cell.setQuality(objData.info.ItemQulity);

            if (objData.cdata.type == 1)
            {
                if (objData.info.ItemGodFlg == 1)
                {
                    cell.showGodEffect(true);
                }
                else
                {
                    cell.showGodEffect(false);
                }

                // Turns the god-gear effect on only when ItemGodFlg equals 1.
                cell.showGodEffect(objData.info.ItemGodFlg == 1);

                // Strengthening shows as a plus prefix, so level 3 displays "+3".
                cell.setStrong("+" + objData.info.ItemStreng);
                cell.setDescription("LV " + vo.levelRequire);
                getChildComponentByName<UILabel>("txtNum").text = string.Empty;
            }
            else if (objData.cdata.type == 2)
            {
                cell.setStrongVisible(false);
                cell.setDescription(string.Empty + objData.cdata.name);
                // Stack count shows with an x prefix, so a stack of 12 displays "x12".
                getChildComponentByName<UILabel>("txtNum").text = "x" + objData.info.ItemStack;
            }
        }

        private void _onClick(GameObject obj)
        {
            // A click does nothing when the entry has no config data, or when its type is neither
            // 1 nor 2.
            BagItemVO info = data as BagItemVO;
            if (info.cdata != null)
            {
                if (info.cdata.type == 2)
                {
                    // Items are wrapped in an ItemVO marked as coming from the bag, so the tip
                    // window knows where the data came from.
                    ItemVO itemVO = new ItemVO();
                    itemVO.dataType = ItemVO.ItemDataType.BAG;
                    itemVO.data = this.data;
                    sendCommand<teltabex.commands.OpenWindowCommand>(new teltabex.vo.WindowVO("ItemTipWindow", itemVO));
                }
                else if (info.cdata.type == 1)
                {
                    // The position is written on the entry object itself before that object goes
                    // to the equipment window.
                    info.position = 0;
                    sendCommand<teltabex.commands.OpenWindowCommand>(new teltabex.vo.WindowVO("EquipmentInfoWindow", info));
                }
            }
        }
    }
}
