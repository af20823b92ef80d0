/*
 * Opens SoulView in its QIANG_HUN mode with the given RoleListVO, unless MainModel reports the
 * QIANG_HUN function as not yet open.
 */
using game.modules.mainModule.consts;
using game.modules.mainModule.model;
using game.modules.roleModule.model.vo;
using game.modules.roleModule.view;
using teltabex.assistants.ui;
using teltabex.mvc;

namespace game.modules.roleModule.commands
{
    public class ShowQiangHunCommand : WCommand
    {
        public ShowQiangHunCommand()
        {
        }

        public override void execute(object param)
        {
            var model = mvcCharge.fetchModel<MainModel>();
            int unlockLevel = model.checkFunctionIsOpen(FunctionType.QIANG_HUN);
            // A positive result is shown in a red popup as the required level, so 30 gives a
            // level-30 notice; zero or less opens the view and passes the data.
            if (unlockLevel > 0)
            {
                PopUpTextManager.getInstance().add("[FF2F2F]开放等级："+unlockLevel+"级[-]");
            }
            else
            {
                SoulView view = (SoulView) mvcCharge.fetchView("SoulView");
                view.show(SoulView.QIANG_HUN);
                view.setData(param as RoleListVO);
            }
            base.execute(param);
        }
    }
}
