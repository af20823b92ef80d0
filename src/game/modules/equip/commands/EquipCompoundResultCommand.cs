/*
 * When the equipment cast window is open, it passes the compound result to that window as a bag
 * item, then runs the base command.
 */
using game.modules.bag.model.vo;
using game.modules.equip.model;
using game.modules.equip.view;
using teltabex.mvc;

namespace game.modules.equip.commands
{
    public class EquipCompoundResultCommand : WCommand
    {
        public EquipCompoundResultCommand()
        {
        }

        public override void execute(object param)
        {
            // Without the window the command does nothing but the base call. With it, param must
            // be a BagItemVO.
            if (mvcCharge.hasView("EquipCastWindow"))
            {
                ((EquipCastWindow)(object)mvcCharge.fetchView("EquipCastWindow")).refreshResult((BagItemVO)param);
            }
            base.execute(param);
        }
    }
}
