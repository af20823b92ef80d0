/*
 * Shows one candidate teammate and toggles that teammate into or out of the model's shared
 * fightMemberIds. The cell keeps its own selected flag and fighting marker, while the model list
 * holds the ids that startFight sends. At most two teammates can be picked.
 */
using game.common.utils;
using game.modules.bag.model.vo;
using game.modules.mainModule.model;
using System.Collections.Generic;
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.display;
using teltabex.mvc;
using game.service.data;
using game.service.protocols;
using game.modules.dragonCity.models;

namespace game.modules.dragonCity.views.comps
{
    public class DragonMemberItemCell : WListItem
    {
        public UISprite icon;
        public DisplayObject spFighting;
        public UISprite spType;
        public UILabel txtName;
        public UILabel txtFight;
        public UILabel roleExp;

        private StructRoleSimpleInfo info;
        /// <summary>
        /// Per-cell selection flag, changed only together with the model list and the spFighting
        /// marker.
        /// </summary>
        private bool selectedFight;

        private DragonCityModel dcModel;

        public DragonMemberItemCell()
        {

        }
        /// <summary>
        /// The model is fetched in Start, before the click listener is added, so _onClick always
        /// has it.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            dcModel = mvcCharge.fetchModel<DragonCityModel>();
            addClickListener(this.gameObject, _onClick);
        }

        private void _onClick(GameObject go) 
        {
            if (!selectedFight)
            {
                // The list can still be null if no member reply has arrived.
                if (dcModel.fightMemberIds == null) {
                    dcModel.fightMemberIds = new List<int>();
                }
                // A third pick is refused with a popup, and the cell stays unselected.
                if (dcModel.fightMemberIds.Count == 2) {
                    PopUpTextManager.getInstance().add("[FF0000]最多可以选择2个队友[-]");
                    return;
                }
                selectedFight = !selectedFight;
                spFighting.visible = selectedFight;
                dcModel.fightMemberIds.Add(info.Id);
            }
            else 
            {
                // Removes only the first matching id, then stops. If the id is not found, the cell
                // stays selected.
                for (int i = 0; i < dcModel.fightMemberIds.Count; i++)
                {
                    int id = dcModel.fightMemberIds[i];
                    if (id == info.Id)
                    {
                        selectedFight = !selectedFight;
                        spFighting.visible = selectedFight;
                        dcModel.fightMemberIds.RemoveAt(i);
                        break;
                    }
                }
            }
           
        }

        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            MainModel mainModel = mvcCharge.fetchModel<MainModel>();
            // A param of another type gives a null info.
            info = objParam as StructRoleSimpleInfo;
            txtName.text = string.Format("[00ccfc]Lv {0}[-] {1}", info.Level, info.RoleName);
            txtFight.text = string.Format("[ffcc00]总战力:[-]{0}", info.FightPower);
            // The icon comes from profession and sex; the flag sprite name ends with the
            // profession value.
            icon.spriteName = mainModel.getRoleIcon(info.Profession, info.Sex);
            spType.spriteName = "prof_flag_" + info.Profession;
        }

    }
}
