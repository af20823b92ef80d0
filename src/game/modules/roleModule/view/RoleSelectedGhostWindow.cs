/*
 * Lists every ghost from RoleModel for picking and hands the pick to the callback in the
 * RoleSelectedGhostDataVO passed to show, closing only if the callback accepts it.
 */
using System.Collections.Generic;
using teltabex.mvc;
using teltabex.assistants.ui.comps;
using game.modules.roleModule.model;
using game.modules.roleModule.model.vo;
using game.service.data;
using game.modules.guide.view;

namespace game.modules.roleModule.view
{
    public class RoleSelectedGhostWindow:WWindow
    {
        private RoleModel roleModel;
        public List<StructMatrix> exceptList;
        public WDynamicList ghostList;
        public UILabel txtPetCount;

        public GuideTrigger guideBox;

        public override void show(object param = null) {
            base.show(param);
            RoleSelectedGhostDataVO dataVO = param as RoleSelectedGhostDataVO;
            exceptList = dataVO.exceptList;
            roleModel = (game.modules.roleModule.model.RoleModel)mvcCharge.fetchModel<RoleModel>();
            txtPetCount.text = "元神数量：" + roleModel.allGhost.Count;
            ghostList.setArrangeMethod(185, true);
            ghostList.setDataSource(roleModel.allGhost.ToArray());

            // The guide trigger points at the first item's bnAttack, so it needs at least one
            // item.
            if(ghostList.numItems > 0)
            {
                guideBox.takeOverWho = ghostList.getItemAt(0).getChildObjectByName("bnAttack");
            }
        }

        public void onClickEnter(int petId)
        {
            RoleSelectedGhostDataVO dataVO = dataFromShow as RoleSelectedGhostDataVO;
            // The callback gets the fight index chosen by the caller; a false result keeps the
            // window open.
            if (!dataVO.callBack(petId, dataVO.index))
            {
                return;
            }
            hide();
        }
    }
}
