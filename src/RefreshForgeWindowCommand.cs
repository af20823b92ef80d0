/*
 * Relays its parameter to the forge window's Refresh, then runs the base command; the window must
 * already exist.
 */
using game.modules.equip.view;
using teltabex.mvc;

public class RefreshForgeWindowCommand : WCommand
{

    public RefreshForgeWindowCommand()
    {

    }

    public override void execute(object param)
    {
        ForgeWindow win = mvcCharge.fetchView("ForgeWindow") as ForgeWindow;
        // The cast yields null if the fetched view is not a ForgeWindow.
        win.Refresh(param);

        base.execute(param);
    }
}
