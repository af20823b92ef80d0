/*
 * A list cell for one wing skin. It shows the wing name, a battle bonus line, matching left and
 * right wing sprites, and equipped and locked markers. Clicking an unlocked wing toggles it: an
 * equipped wing sends skin id 0, and any other wing sends its own config id.
 */
using game.modules.roleModule.model;
using game.modules.roleModule.model.vo;
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.assistants.ui.layers;

namespace game.modules.skillModule.views.comp {
    public class WingListItemUI : WListItem{
        public UILabel txtName;
        public UILabel txtDesc;
        public UILabel txtLockDesc;

        public WingListItemUI() {

        }

        override protected void Start() {
            base.Start();
            // The click listener covers the whole cell.
            addClickListener(this.gameObject, onClick);
        }

        private void onClick(GameObject go) {
            WingVO vo = (WingVO)data;
            // Locked wings ignore clicks.
            if (vo.locked) return;

            if (vo.hasEquip)
                mvcCharge.fetchModel<RoleModel>().requestWingSetSkin(0);
            else
                mvcCharge.fetchModel<RoleModel>().requestWingSetSkin(vo.CVo.id);
        }

        override protected void _updateUI(object objParam) {
            base._updateUI(objParam);
            WingVO vo = (WingVO)objParam;
            txtName.text = vo.CVo.name;
            txtDesc.text = "战斗中" + getProperty(vo.CVo.specialAttributeType, vo.CVo.specialAttributeValue);
            string icon = vo.CVo.resourceName;
            getChildComponentByName<UISprite>("wingLeft").spriteName = icon;
            getChildComponentByName<UISprite>("wingRight").spriteName = icon;
            getChildByName("spEquip").visible = vo.hasEquip;
            getChildByName("spLock").visible = vo.locked;
            // The lock description is written only for locked wings.
            if (vo.locked) {
                txtLockDesc.text = vo.CVo.unlockDesc;               
            }
        }

        /// <summary>
        /// Maps attribute types 1 to 8 to a bonus label with a percent value. For example, type 1
        /// with value 10 gives a damage bonus of 10%. Any other type gives the fallback text.
        /// </summary>
        private string getProperty(int type, int value) {
            switch (type) {
                case 1:
                    return "伤害+" + value + "%";
                case 2:
                    return "魔防+" + value + "%";
                case 3:
                    return "暴击伤害+" + value + "%";
                case 4:
                    return "物防+" + value + "%";
                case 5:
                    return "生命吸取+" + value + "%";
                case 6:
                    return "闪避+" + value + "%";
                case 7:
                    return "每回合回血+" + value + "%";
                case 8:
                    return "经验+" + value + "%";
                default:
                    return "无";
            }
        }
    }
}
