/*
 * Turns a god-inherit server result into two bag items, source and target, and refreshes the
 * inherit window with them. Each bag item pairs the server item info with the equipment config
 * found by its template id. Any other parameter skips straight to the base command.
 */
using game.modules.bag.model.vo;
using game.modules.config.models;
using game.modules.equip.view;
using game.service.data;
using teltabex.mvc;

namespace game.modules.equip.commands
{
    public class RefreshEquipGodinheritWindowCommand : WCommand
    {
        public RefreshEquipGodinheritWindowCommand()
        {
        }

        public override void execute(object param)
        {
            // Parameters of other types leave the window untouched.
            if (param is MsgGodInheritResult)
            {
                MsgGodInheritResult result = param as MsgGodInheritResult;
                var win = mvcCharge.fetchView("EquipGodinheritWindow") as EquipGodinheritWindow;
                BagItemVO fromVO = new BagItemVO();
                fromVO.info = result.InheritFromItem;
                // The config lookup uses the item's own template id, so each side gets its
                // matching equipment data.
                fromVO.cdata = mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(result.InheritFromItem.ItemTempletId);
                BagItemVO toVO = new BagItemVO();
                toVO.info = result.InheritToItem;
                toVO.cdata = mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(result.InheritToItem.ItemTempletId);
                // The window must be open, since it is fetched without a check.
                win.RefreshEquipCell(fromVO, toVO);
            }
            base.execute(param);
        }
    }
}
