/*
 * Passes the award parameter to the god-convert window when it is open, then always runs the base
 * command.
 */
using game.modules.equip.view;
using game.service.data;
using teltabex.mvc;

namespace game.modules.equip.commands
{
    public class ShowGodConvertAwardItemsCommand : WCommand
    {
        public ShowGodConvertAwardItemsCommand()
        {
        }

        public override void execute(object param)
        {
            // Without the window open, the awards are not shown anywhere by this command.
            if (mvcCharge.hasView("GodConvertWindow"))
            {
                GodConvertWindow win = mvcCharge.fetchView("GodConvertWindow") as GodConvertWindow;
                win.ShowAwardItems(param);
            }

            base.execute(param);
        }
    }
}
