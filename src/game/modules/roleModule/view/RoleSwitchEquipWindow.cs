/*
 * Shows the bag equipment that fits the slot of the item passed in, and flags the first entry as
 * recommended when it is preferable to the worn item. show stores the passed item on
 * RoleModel.switchEquipOld. It then lists candidates for the current role's profession and that
 * body position, and shows the worn equipment in itemUsed.
 */
using game.modules.bag.model.vo;
using game.modules.bag.model;
using game.modules.roleModule.model;
using teltabex.mvc;
using teltabex.assistants.ui.comps;
using teltabex.assistants.ui.layers;
using game.modules.guide.view;

namespace game.modules.roleModule.view
{
    public class RoleSwitchEquipWindow:WWindow
    {
        public RoleEquipForSwitchItem itemUsed;
        private WDynamicList m_listEquips;
        public GuideTrigger useGuide;

        protected override void _addToDisplay() {
            // The window is placed on TopLayer instead of the default layer.
            TopLayer.Instance.add(this);
        }

        protected override void Awake() {
            base.Awake();
            m_listEquips = getChildComponentByName<WDynamicList>("listEquips");
            m_listEquips.setArrangeMethod(-315, true);
        }

        public override void show(object param = null) {
            base.show(param);
            BagItemVO info = param as BagItemVO;
            mvcCharge.fetchModel<RoleModel>().switchEquipOld = info;
            int bodyType = info.position;
            BagModel bagModel = mvcCharge.fetchModel<BagModel>();
            RoleModel roleModel = mvcCharge.fetchModel<RoleModel>();
            int profession = roleModel.currentSelectedRole.Profession;
            var list = bagModel.getEquipsByBodyType(profession, bodyType, true);
            m_listEquips.setDataSource(list.ToArray());
            itemUsed.data = roleModel.getEquipOnCurrentRole(bodyType);
            if (list.Count > 0)
            {
                // The first candidate is flagged when the slot is empty, isBetterThan favours it,
                // or the two items differ in profession requirement.
                if (info.info == null || bagModel.isBetterThan(list[0], info) || _isNotProfessionMatch(info, list[0]))
                {
                    ((RoleEquipForSwitchItem)m_listEquips.getItemAt(0)).showRecommendFlag();
                }
            }
            if(m_listEquips.numItems > 0)
            {
                useGuide.takeOverWho = m_listEquips.getItemAt(0).getChildObjectByName("bnUse");
            }
        }

        private bool _isNotProfessionMatch(BagItemVO mEquipInfo, BagItemVO bagItemVO)
        {
            // A requirement of 0 on both items means neither is tied to a profession, giving
            // false; otherwise the two must match exactly. Example: 0 and 2 give true, while 2 and
            // 2 give false.
            if (mEquipInfo.cdata.professionRequire != 0 || bagItemVO.cdata.professionRequire != 0)
            {
                return mEquipInfo.cdata.professionRequire != bagItemVO.cdata.professionRequire;
            }
            return false;
        }
    }
}
