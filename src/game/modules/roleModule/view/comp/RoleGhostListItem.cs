/*
 * A list cell for one ghost slot in the role list. When it is given a RoleListVO, it shows that
 * entry's quality, profession flag and icon. When it is given null, it shows an empty slot whose
 * add button is shown or locked by comparing the player's level from MainModel with an unlock
 * level picked by the slot's list index. Awake must have run before an empty slot updates, because
 * _checkOpen reads the cached m_mainModel. Clicking the add button asks RoleModel to set a ghost
 * at this slot index, and checkBetterEquips drives the newTip marker.
 */
using game.modules.mainModule.model;
using game.modules.roleModule.model;
using game.modules.roleModule.model.vo;
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.assistants.ui.layers;
using teltabex.components;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.roleModule.view.comp {
    public class RoleGhostListItem : WListItem {
        public DisplayObject selectedState;

        public UISprite quality;

        public WButton addFlag;

        public UILabel txtLock;

        public UISprite icon;

        public UISprite profFlag;
        public DisplayObject newTip;

        private MainModel m_mainModel;

        public RoleGhostListItem()
        {

        }


        /// <summary>
        /// Selection is stored by the base class and also shown by scale: a selected cell grows to
        /// 1.1 on both axes and an unselected one returns to 1.
        /// </summary>
        override public bool selected
        {
            set
            {
                base.selected = value;
                float s;
                if (value)
                {
                    s = 1.1f;
                    scaleY = s;
                    scaleX = s;
                }
                else
                {
                    s = 1f;
                    scaleY = s;
                    scaleX = s;
                }
            }
            get
            {
                return base.selected;
            }
        }

        override protected void Awake()
        {
            base.Awake();
            // Cached once here because _checkOpen reads the player's level from it on every
            // empty-slot update.
            m_mainModel = mvcCharge.fetchModel<MainModel>();
        }

        override protected void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            if (objParam == null)
            {
                newTip.visible = false;
                quality.gameObject.SetActive(false);
                icon.gameObject.SetActive(false);
                profFlag.gameObject.SetActive(false);
                addFlag.visible = true;
                txtLock.gameObject.SetActive(true);

                addFlag.visible = true;
                // An empty slot starts with mouse input disabled on the cell itself, and the add
                // button is its only way to react. _checkOpen sets mouseEnabled again only in the
                // locked case.
                mouseEnabled = false;

                // The list index picks the unlock level: index 1 opens at level 1, index 2 at 15
                // and index 3 at 35. Any other index skips the check, so the add button stays
                // visible and the lock label stays active as set above.
                switch (indexOfList)
                {
                    case 1:
                        {
                            _checkOpen(1);
                            break;

                        }
                    case 2:
                        {         
                            _checkOpen(15);
                            break;
                        }
                    case 3:
                        {
                            _checkOpen(35);
                            break;

                        }
                }
            }
            else
            {

                mouseEnabled = true;
                // objParam must be a RoleListVO here; any other type throws on the cast.
                RoleListVO role = (RoleListVO)objParam;
                quality.gameObject.SetActive(true);
                icon.gameObject.SetActive(true);
                addFlag.visible = false;
                txtLock.gameObject.SetActive(false);

                addFlag.visible = false;
                profFlag.gameObject.SetActive(true);
                // Sprite names are built by appending the value to a prefix. For example, quality
                // 3 gives "iconQuality3".
                profFlag.spriteName = "prof_flag_" + role.Profession;
                quality.spriteName = "iconQuality" + role.quality;
                // Entries of type 2 take their icon from the pet template, and every other type
                // uses the player's own role icon.
                if (role.type == 2)
                    icon.spriteName = role.cpet.icon;
                else
                    icon.spriteName = mvcCharge.fetchModel<MainModel>().getRoleIcon();
            }
            // Runs for both branches. For an empty slot, checkBetterEquips returns before touching
            // newTip, so the tip stays hidden from the line above.
            checkBetterEquips();
        }

        /// <summary>
        /// Example: at player level 20, slot 3 (unlock 35) hides the add button, shows the lock
        /// label with 35 and disables the mouse. Slot 2 (unlock 15) shows the add button and hides
        /// the label.
        /// </summary>
        private void _checkOpen(int nOpenLv)
        {
            int myLevel = m_mainModel.level;
            if (myLevel < nOpenLv)
            {
                addFlag.visible = false;
                txtLock.gameObject.SetActive(true);
                txtLock.text = nOpenLv + "级开启";
                mouseEnabled = false;
            }
            else
            {
                addFlag.visible = true;
                txtLock.gameObject.SetActive(false);
            }
        }

        override public void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                case "addFlag":
                    {
                        // The slot's list index is the position sent to the ghost request.
                        mvcCharge.fetchModel<RoleModel>().requestSetGhost(indexOfList);
                        break;
                    }
            }
        }

        public void checkBetterEquips()
        {
            if (null == data) return;
            RoleModel model = mvcCharge.fetchModel<RoleModel>();
            // data must be a RoleListVO, and the tip shows when RoleModel reports better equipment
            // for that entry.
            newTip.visible = model.hasBetterOnRole((RoleListVO)data);
        }


        override public void dispose()
        {
            // The cached model reference is cleared before base teardown.
            m_mainModel = null;
            base.dispose();
        }
    }
}
