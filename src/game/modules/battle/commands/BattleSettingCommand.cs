/*
 * Gets the battle settings view, passes the command parameter to its refresh method, then finishes
 * through the base command.
 */
using game.modules.battle.views;
using teltabex.mvc;

namespace game.modules.battle.commands
{
    public class BattleSettingCommand : WCommand
    {
        public BattleSettingCommand() { }

        public override void execute(object param)
        {
            BattleSettingWindow _battleSettingWindow = (BattleSettingWindow)mvcCharge.fetchView("BattleSettingWindow");
            _battleSettingWindow.refresh(param);
            base.execute(param);
        }
    }
}
