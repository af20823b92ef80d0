/*
 * Casts the command parameter to a fight result and passes it to the shared battle controller
 * before finishing the command.
 */
using game.modules.battle.views.scripts;
using game.service.data;
using teltabex.mvc;

namespace game.modules.battle.commands
{
    public class PlayBattleCommand :WCommand
    {
        public PlayBattleCommand() { }

        public override void execute(object param)
        {
             BattleControl.Instance.updateBattleData((MsgFightResult)param);
            base.execute(param);
        }
    }
}
