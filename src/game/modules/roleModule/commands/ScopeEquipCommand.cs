/*
 * Decides what happens to a selected BagItemVO: role and pet equipment open RoleSwitchEquipWindow
 * with the item, and every other data type goes to BagModel.requestSaleItem.
 */
using game.modules.bag.model;
using game.modules.bag.model.vo;
using teltabex.commands;
using teltabex.mvc;
using teltabex.vo;

namespace game.modules.roleModule.commands
{
    public class ScopeEquipCommand : WCommand
    {
        public ScopeEquipCommand()
        {
        }

        public override void execute(object param)
        {
            // A null parameter, or one that is not a BagItemVO, becomes null here and fails at the
            // switch.
            var vo = param as BagItemVO;
            switch (vo.dataType)
            {
                case BagItemVO.EquipDataType.ROLE:
                case BagItemVO.EquipDataType.PET:
                    sendCommand<OpenWindowCommand>(new WindowVO("RoleSwitchEquipWindow", vo));
                    break;
                default:
                    mvcCharge.fetchModel<BagModel>().requestSaleItem(vo);
                    break;
            }
            base.execute(param);
        }
    }
}
