/*
 * Renders one equipment slot of the role's equipment list and opens the matching window when
 * tapped. _updateUI fills the ItemCell from the slot's BagItemVO, or shows a placeholder icon
 * chosen by slot index when the slot is empty. It then calls checkBetter, which asks RoleModel
 * whether a better item exists for this slot index. A click stores the slot index in
 * BagModel.postionForEquip and opens the switch window for an empty slot or the info window for a
 * filled one. Both paths rely on the RoleModel cached in Awake.
 */
using game.common.components;
using game.modules.bag.model;
using game.modules.bag.model.vo;
using game.modules.config.models.dbvo;
using game.modules.roleModule.model;
using game.modules.roleModule.model.vo;
using game.service.data;
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.display;

namespace game.modules.roleModule.view
{
    /// <summary>
    /// 装备Cell
    /// </summary>
    public class RoleEquipmentCell : WListItem
    {
        public ItemCell cell;
        /// <summary>
        /// Optional marker, checked for null before use; it is shown when the item's profession
        /// requirement does not match the current role.
        /// </summary>
        public DisplayObject missProfFlag;

        RoleModel m_roleModel;
        SturctItemInfo m_itemInfo;

        public RoleEquipmentCell() : base()
        {
            standaloneDepth = 1;
        }

        protected override void Awake()
        {
            base.Awake();
            // 获取数据模型
            m_roleModel = mvcCharge.fetchModel<RoleModel>();
        }

        protected override void Start()
        {
            base.Start();

            // The prefab reference is replaced by a fresh copy that is added as a child, so each
            // slot owns its own ItemCell.
            this.cell = (ItemCell)Object.Instantiate(this.cell);
            this.addClickListener(this.gameObject, this._onClick);
            this.cell.setBaseStandaloneDepth(12);
            this.addChildGameObject(this.cell.gameObject);
        }

        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            BagItemVO itemVO = (BagItemVO)data;

            // An empty slot resets every cell visual and clears m_itemInfo.
            if (itemVO == null)
            {
                this.cell.setIcon(this._getDefaultIcon());
                this.cell.setStrongVisible(false);
                this.cell.setQuality(0);
                this.cell.setDescription(string.Empty);
                this.cell.showGodEffect(false);

                if (this.missProfFlag != null)
                {
                    this.missProfFlag.visible = false;
                }

                m_itemInfo = null;
            }
            else
            {
                m_itemInfo = itemVO.info;
                CEquipmentVO cequip = itemVO.cdata;
                
                this.cell.setIcon(cequip.icon);
                // Strength is shown here as a bare number, without the plus that
                // EquipmentInfoWindow adds.
                this.cell.setStrong(string.Empty + m_itemInfo.ItemStreng);
                this.cell.setDescription("Lv." + cequip.levelRequire);
                this.cell.setQuality(m_itemInfo.ItemQulity);
                this.cell.showGodEffect(m_itemInfo.ItemGodFlg == 1);

                if (this.missProfFlag != null)
                {
                    this.missProfFlag.visible = !m_roleModel.isProfMatchCurrentRole(cequip.professionRequire);
                }
            }
            checkBetter();
        }

        /// <summary>
        /// Slot indices 1 to 5 each have their own placeholder, 6–7 and 8–9 share one per pair, and
        /// 0 or any other index falls to the weapon icon.
        /// </summary>
        private string _getDefaultIcon()
        {
            switch (this.indexOfList)
            {
                case 1:
                    return "default_dress";
                case 2:
                    return "default_hat";
                case 3:
                    return "default_belt";
                case 4:
                    return "default_shoe";
                case 5:
                    return "default_neck";
                case 6:
                case 7:
                    return "default_ring";
                case 8:
                case 9:
                    return "default_hand";
                default:
                    return "default_weapon";
            }
        }

        private void _onClick(GameObject go)
        {
            BagItemVO item = (BagItemVO)data;
            if (item == null)
            {
                // 包装新数据
                item = new BagItemVO();
                // An empty slot has no item, so a blank BagItemVO carrying only the slot position
                // is passed to RoleSwitchEquipWindow.
                item.position = indexOfList;

                BagModel bagM = mvcCharge.fetchModel<BagModel>();
                bagM.postionForEquip = indexOfList;

                //服务器没有数据
                this.sendCommand<teltabex.commands.OpenWindowCommand>(new teltabex.vo.WindowVO("RoleSwitchEquipWindow", item));
            }
            else
            {
                // The bound item's position is overwritten with this slot index before it goes to
                // EquipmentInfoWindow.
                item.position = this.indexOfList;

                BagModel bagM = mvcCharge.fetchModel<BagModel>();
                bagM.postionForEquip = indexOfList;

                this.sendCommand<teltabex.commands.OpenWindowCommand>
                    (new teltabex.vo.WindowVO("EquipmentInfoWindow", item));
            }
        }

        public void checkBetter()
        {
            // Public so that RoleEquipsView.checkBetterEquips can refresh every slot's tip without
            // rebinding data.
            bool canBetter = this.m_roleModel.hasBetterOnCurrentRole(this.indexOfList);

            this.cell.showTip(canBetter);
        }

        public override void dispose()
        {
            m_roleModel = null;
            base.dispose();
        }
    }
}
