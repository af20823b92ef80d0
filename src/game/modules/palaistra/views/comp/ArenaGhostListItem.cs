/*
 * List cell for one role in the arena role list. With no data it shows a locked placeholder and
 * disables the mouse; with a RoleListVO it shows the profession flag, a quality frame and an icon.
 * Selecting a cell scales it to 1.1, and deselecting returns it to 1.0.
 */
using teltabex.display;
using teltabex.assistants.ui.comps;
using teltabex.mvc;
using game.service.data;
using game.common.utils;
using game.modules.roleModule.model.vo;
using UnityEngine;
using game.modules.roleModule.model;
using game.common.vo;
using game.modules.mainModule.model;

namespace game.modules.palaistra.views.comp
{
    public class ArenaGhostListItem : WListItem
    {
        public DisplayObject selectedState;
        public UISprite quality;
        public UILabel txtLock;
        public UISprite icon;

        MainModel m_mainModel;
		public UISprite profFlag;

        public ArenaGhostListItem()
        {
        }


         public override bool selected
        {
            get
            {
                return base.selected;
            }

            set
            {
                // The base setter runs first so the selection state is stored before the scale
                // changes.
                base.selected = value;

                if (value)
                {
                    float scale = 1.1f;
                    scaleY = scale;
                    scaleX = scale;
                }
                else
                {
                    float scale = 1.0f;
                    scaleY = scale;
                    scaleX = scale;
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            m_mainModel = mvcCharge.fetchModel<MainModel>();
        }

        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);

            // A null entry marks an empty slot: only the lock text stays visible, and mouseEnabled
            // is turned off.
            if (objParam == null)
            {
                quality.gameObject.SetActive(false);
                icon.gameObject.SetActive(false);
                txtLock.gameObject.SetActive(true);
                mouseEnabled = false;
                txtLock.text = "尚无元神";

				profFlag.gameObject.SetActive(false);
            }
            else
            {
                mouseEnabled = true;
                RoleListVO vo = (RoleListVO)objParam;

                quality.gameObject.SetActive(true);
                icon.gameObject.SetActive(true);
                txtLock.gameObject.SetActive(false);

				profFlag.gameObject.SetActive(true);
				// Sprite names are built from the values, so profession 2 gives "prof_flag_2" and
				// quality 3 gives "iconQuality3". The atlas needs a sprite for every value that
				// occurs.
				profFlag.spriteName = "prof_flag_" + vo.Profession;
				
                quality.spriteName = "iconQuality" + vo.quality;

                // Type 2 roles take their icon from their cpet data; all other roles get a
                // profession and sex icon from the main model.
                if (vo.type == 2)
                {
                    icon.spriteName = vo.cpet.icon;
                }
                else
                {
                    icon.spriteName = mvcCharge.fetchModel<MainModel>().getRoleIcon(vo.Profession,vo.sex);
                }
            }
            
        }


        public override void dispose()
        {
            m_mainModel = null;

            base.dispose();
        }

    }
}
