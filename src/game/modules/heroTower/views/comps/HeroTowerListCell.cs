/*
 * Row of the tower ranking list. It is filled with a StrucRoleFighTowerInfo by _updateUI, and
 * clicking the icon opens the arena role window for that row's role id. MainModel, fetched in
 * Awake, supplies the icon name from profession and sex.
 */
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.mvc;
using teltabex.commands;
using teltabex.vo;
using game.common;
using game.common.model;
using game.modules.heroTower.model;
using game.service.data;
using game.modules.mainModule.model;

namespace game.modules.heroTower.views.comps
{
    public class HeroTowerListCell : WListItem
    {
        //{SLOT_BEGIN_DEFINITIONS
        public UISprite    icon;
        public UILabel     txtRank;
        public UILabel     txtFloor;
        public UILabel     txtPower;
        public UILabel     txtName;
        //SLOT_END}

        private MainModel mMainModel;
        /// <summary>
        /// Set on every _updateUI, so a click always opens the role last shown in this row.
        /// </summary>
        private int m_roleID;

        protected override void Awake() 
        {
            base.Awake();
//{SLOT_BEGIN_ADD_EVENTS
            mMainModel = mvcCharge.fetchModel<MainModel>();
            addClickListener(getChildObjectByName("icon"), _onClickIcon);
//SLOT_END}
        }

        private void _onClickIcon(GameObject go)
        {
            sendCommand<OpenWindowCommand>(new WindowVO("ArenaRoleWindow",m_roleID));
        }
        

        protected override void _updateUI(object objParam)
        {
//{SLOT_BEGIN_UI
            base._updateUI(objParam);
            // A direct cast is used, so the list source must contain only StrucRoleFighTowerInfo
            // entries.
            StrucRoleFighTowerInfo data = (StrucRoleFighTowerInfo)objParam;
            m_roleID = data.Enemy.Id;
            txtFloor.text = data.FightTowerMax + "";
            txtRank.text = data.FightTowerRanking + "";
            txtName.text = "[00ddfc]Lv." + data.Enemy.Level + "[-]  " + data.Enemy.RoleName;
            txtPower.text = "战力:" + data.Enemy.FightPower + "";
            icon.spriteName = mMainModel.getRoleIcon(data.Enemy.Profession, data.Enemy.Sex);
//SLOT_END}
        }

    }
}
