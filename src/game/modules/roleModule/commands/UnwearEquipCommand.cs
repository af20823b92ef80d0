/*
 * Asks RoleModel to take off the equipment at the item's position. Role gear uses type 1 with role
 * id -1, and pet gear uses type 2 with the currently selected role's id.
 */
using game.modules.bag.model;
using game.modules.bag.model.vo;
using game.modules.roleModule.model;
using game.service.data;
using teltabex.mvc;

namespace game.modules.roleModule.commands
{
    public class UnwearEquipCommand : WCommand
    {
        public UnwearEquipCommand()
        {
        }

        public override void execute(object param)
        {
            var vo = param as BagItemVO;
            SturctItemInfo info = vo.info;
            RoleModel model = mvcCharge.fetchModel<RoleModel>();
            // Items of any other data type send no request.
            if (vo.dataType == BagItemVO.EquipDataType.ROLE)
            {
            model.requestUnwearEquip(vo.position, 1, -1);
            }
            else if (vo.dataType == BagItemVO.EquipDataType.PET)
            {
                int roleId = model.currentSelectedRole.RoleId;
                model.requestUnwearEquip(vo.position, 2, roleId);
            }

            base.execute(param);
        }
    }
}
