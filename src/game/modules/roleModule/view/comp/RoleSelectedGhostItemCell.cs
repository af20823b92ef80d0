/*
 * A row in a pet picker list owned by a RoleSelectedGhostWindow. For each StructPetFightFlg it
 * looks up the pet template and fills in the icon, profession, quality frame, star strip, name
 * with enhancement suffix, and fight power. The view button opens RoleInfoWindow with the row
 * data, and the attack button hands the pet id to window.onClickEnter. window must be set before
 * data is assigned, because _updateUI reads window.exceptList.
 */
using game.common.utils;
using game.modules.config.models;
using game.service.data;
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.commands;
using teltabex.vo;

namespace game.modules.roleModule.view.comp {
    public class RoleSelectedGhostItemCell : WListItem {
        public RoleSelectedGhostWindow window;

        public UISprite icon;

        public UISprite quality;

        public UISprite star;

        public UISprite spFighting;

        public UISprite spType;

        public UILabel txtName;

        public UILabel txtFight;

        private StructPetFightFlg info;

        public RoleSelectedGhostItemCell()
        {

        }

        override protected void _updateUI(object objParam)
        {
            base._updateUI(objParam);

            // With "as", any other type yields null, and the next lines then dereference info.
            info = objParam as StructPetFightFlg;
            addClickListener(getChildObjectByName("bnView"), _onClickView);
            CPetTemplateDBModel db = mvcCharge.fetchModel<CPetTemplateDBModel>();
            var petVo = db.getCPetTemplateVO(info.PetTemletId);
            icon.spriteName = petVo.icon;
            spType.spriteName = "prof_flag_" + petVo.profession;
            quality.spriteName = "iconQuality" + petVo.quality;
            // The star strip is 31 pixels wide per quality point. For example, quality 3 gives a
            // width of 93.
            star.width = 31 * petVo.quality;
            var petName = petVo.name;
            // A positive enhancement level is appended before colouring. For example, CyLevel 2
            // gives "Name(+2)", which is then coloured by quality.
            if (info.CyLevel > 0)
                petName += "(+" + info.CyLevel + ")";
            txtName.text = string.Format("Lv{0} {1}", info.Level,
                Utils.getRichColorTextByQuality(petName, petVo.quality));
            txtFight.text = "[1c8ee5]战力:[-]" + info.FightPower;
            // When an exclusion list exists, FightFlg is not consulted. A pet whose id matches a
            // RoleId in the list loses its attack button and the method returns, leaving
            // spFighting untouched. Otherwise attack is wired and the fighting marker is hidden.
            if (null != window.exceptList)
            {
                foreach (StructMatrix m in window.exceptList)
                    if (m.RoleId == info.PetId)
                    {
                        getChildByName("bnAttack").visible = false;
                        return;
                    }
                addClickListener(getChildObjectByName("bnAttack"), _onClickAttack);
                spFighting.gameObject.SetActive(false);
            }
            else if (info.FightFlg == 0) {
                addClickListener(getChildObjectByName("bnAttack"), _onClickAttack);
                spFighting.gameObject.SetActive(false);
            }
            else {
                getChildByName("bnAttack").visible = false;
            }
        }

        private void _onClickView(GameObject go) {
            sendCommand<OpenWindowCommand>(new WindowVO("RoleInfoWindow", info));
        }
        
        private void _onClickAttack(GameObject go) {
            window.onClickEnter(info.PetId);
        }
    }
}
