/*
 * Passes the devour result to the god-devour window's updateItem, then runs the base command.
 */
using game.modules.equip.model;
using game.modules.equip.view;
using game.service.data;
using teltabex.mvc;

namespace game.modules.equip.commands
{
    public class GodDevourResultCommand : WCommand
    {
        public GodDevourResultCommand()
        {
        }
        public override void execute(object param)
        {
            // The view is fetched without an existence check, so the window must be open.
            EquipmentGodDevourWindow win = (EquipmentGodDevourWindow)(object)mvcCharge.fetchView("EquipmentGodDevourWindow");
            win.updateItem(param);

            base.execute(param);
        }
    }
}
