/*
 * Refreshes the strengthen window after a strengthen attempt. A bool parameter means failure and
 * shows the failed view, whatever its value. Otherwise the parameter is read as the server result,
 * and its equipment becomes a bag item for the window.
 */
using game.modules.bag.model.vo;
using game.modules.equip.model;
using game.modules.equip.view;
using game.service.data;
using teltabex.mvc;

namespace game.modules.equip.commands
{
    public class RefreshStrengthenWindowCommand : WCommand
    {
        public RefreshStrengthenWindowCommand()
        {
        }

        public override void execute(object param)
        {
            EquipStrengthenWindow win = (EquipStrengthenWindow)(object)mvcCharge.fetchView("EquipStrengthenWindow");

            // Any bool takes this path, including true.
            if (param is bool)
            {
                win.showFailed();
            }
            else
            {
                MsgStrengthenItemResult data = param as MsgStrengthenItemResult;
                // EquipModel builds the bag item from the returned equipment info.
                BagItemVO bagVO = mvcCharge.fetchModel<EquipModel>()._createBagItem(data.EquipmentInfo);
                win.refreshItems();//刷新面板
                // The items list is refreshed first, and then the strengthened item is handled.
                win.HandleData(bagVO, true);
            }
            base.execute(param);
        }
    }
}
