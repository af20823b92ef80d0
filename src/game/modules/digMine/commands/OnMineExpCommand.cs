/*
 * Runs onExpMine on the registered DigMineWindow view, then refreshes the DigMineZhanDanCell
 * currently selected in its mbaopoList.
 */
using game.modules.digMine.views;
using teltabex.mvc;
using game.modules.digMine.views.coms;
namespace game.modules.digMine.commands
{
    public class OnMineExpCommand:WCommand
    {
        public OnMineExpCommand ()
        {
        }

        override public void execute (object param)
        {
            if (mvcCharge.hasView("DigMineWindow"))
            {
                DigMineWindow window = mvcCharge.fetchView("DigMineWindow") as DigMineWindow;
                window.onExpMine();
                DigMineZhanDanCell bzc = window.mbaopoList.selection as DigMineZhanDanCell;
                bzc.SetZhaDanCout();
            }
            // Reached whether or not the window exists.
            base.execute(param);
        }
    }
}
