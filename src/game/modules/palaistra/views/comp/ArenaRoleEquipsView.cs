/*
 * Draws the selected role's equipment panel: the equipment list, fight power, the two stage labels
 * and an avatar made of weapon, dress and wing sprites. setData picks one of two layouts by the
 * role's type. Type 2 roles show a single body image from their cpet data. Other roles get wings,
 * avatar parts from the first two equipment slots and a stage from their four god beasts. The last
 * role passed to setData is kept for the two stage buttons, which send it with their commands.
 */
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.assistants;
using teltabex.mvc;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.bag.model.vo;
using teltabex.commands;
using teltabex.display;
using game.service.data;
using game.common.components;
using game.common.enums;
using game.modules.config.models.dbvo;
using game.modules.roleModule.commands;
using game.modules.roleModule.model;
using game.modules.roleModule.model.vo;
using game.modules.mainModule.model;

namespace game.modules.palaistra.views.comp
{
    public class ArenaRoleEquipsView : WIndependentContainer
    {
        public WList listEquips;
        public UISprite spriteWeapon;
        public UISprite spriteDress;

		CEquipmentDBModel m_equipDB;
		public UISprite leftWing;
		public UISprite rightWing;
		public UILabel txtPower;
		RoleListVO m_vo;
		
		public DisplayObject uiDress;
		
		public WMovieClip mcAdvGhostEffectFront;
		public WMovieClip mcAdvGhostEffectBack;
		
        public ArenaRoleEquipsView()
            : base()
        {
            
        }

        protected override void Awake()
        {
            base.Awake();
            regesterAsCustomSingleton();
            m_equipDB = mvcCharge.fetchModel<CEquipmentDBModel>();
            

        }
		
		void _showQH(RoleListVO vo)
		{
			BagItemVO[] equips = vo.roleEquips;
            // The role model turns the equipment into a level, and the table row for that level
            // gives a stage; only a positive stage is shown, as "+stage".
            int nQHLevel = mvcCharge.fetchModel<RoleModel>().getQiangHunLevel(equips);
            CQiangHunDBModel dbModel = mvcCharge.fetchModel<CQiangHunDBModel>();
            CQiangHunVO cqhVo = dbModel.getCQiangHunVO(nQHLevel);
            string strQHLevel = string.Empty;
            if (cqhVo.stage > 0)
            {
                strQHLevel = "+" + cqhVo.stage;
            }
            this.getChildComponentByName<UILabel>("bnQiangHun/Label").text = strQHLevel;
		}
		
		public void setData(RoleListVO vo)
		{
			m_vo = vo;
			
			// Both ghost effects are hidden on every call; nothing in this class shows them again.
			mcAdvGhostEffectBack.visible = false;
			mcAdvGhostEffectFront.visible = false;
			// Without a bound equipment list the call stops after storing the role, so the rest of
			// the panel keeps its old content.
			if(listEquips == null)
				return;
			
			txtPower.text = vo.FightPower+string.Empty;
			
            BagItemVO[] equips = vo.roleEquips;
            listEquips.setDataSource(equips);
			
			 _showQH(vo);
			
			if(vo.type == 2)
        	{
				_setGhostBody(vo);
				
				// The body image of a type 2 role is larger and placed higher than other roles'
				// dress: 768 by 902 at y 296, against 388 by 658 at y 224.
				spriteDress.width = 768;
            	spriteDress.height =902;
				uiDress.x = 0;
				uiDress.y = 296;
				
			}
			else
			{
				setWingSkin(vo.wing);
				
				// Slot 0 is drawn as the weapon and slot 1 as the dress, so roleEquips needs at
				// least two entries. An empty slot is passed as null to get the fallback sprite.
				if(equips[0] == null)
					_setAvatarPart(null, spriteWeapon);
			    else
	            	_setAvatarPart(equips[0].info, spriteWeapon);
				
				if(equips[1] == null)
					_setAvatarPart(null, spriteDress, true, vo.sex, vo.Profession);
			    else
	            	_setAvatarPart(equips[1].info, spriteDress, true, vo.sex, vo.Profession);
				
				uiDress.x = 0;
				uiDress.y = 224;
	            spriteDress.width = 388;
	            spriteDress.height = 658;
				
				StructRoleGodBeast beasts = vo.godBeast;
				// The stage lookup uses the sum of the four beast levels, so levels 3, 2, 4 and 1
				// look up row 10.
				int aimQiangHunLevel = beasts.AzureDragon.Level;
				aimQiangHunLevel += beasts.WhiteTiger.Level;
				aimQiangHunLevel += beasts.VermilionBird.Level;
				aimQiangHunLevel += beasts.BlackTortoise.Level;
	            CShenHunDBModel shDBModel = mvcCharge.fetchModel<CShenHunDBModel>();
                CShenHunVO shVo = shDBModel.getCShenHunVO(aimQiangHunLevel);
	            int stage1 = shVo.stage ;
	            string strQHLevel1 = string.Empty;
	            if (stage1 > 0)
	            {
	                strQHLevel1 = "+" + stage1;
	            }
				this.getChildComponentByName<UILabel>("bnShenHun/Label").text = strQHLevel1;
			}
			
			
        }

		void _setGhostBody(RoleListVO vo)
		{
			// Loads the atlas named by the cpet package and clears the weapon and wing sprites so
			// nothing from an earlier role stays over the body.
			UIAtlas atlas = Resources.Load<UIAtlas>("Atlas/avatar/" + vo.cpet.pkg);
			spriteDress.atlas = atlas;
			spriteDress.spriteName = vo.cpet.avatar;
			spriteWeapon.spriteName = null;
			rightWing.spriteName = null;
			leftWing.spriteName = null;
		}

        public void setWingSkin(int id)
        {
            CWingSkinDBModel cwsdm= mvcCharge.fetchModel<CWingSkinDBModel>();
            CWingSkinVO vo = cwsdm.getCWingSkinVO(id);
            // An unknown wing id clears both wings; otherwise both sides use the same resource
            // name.
            if (vo == null)
            {
                leftWing.spriteName = null;
                rightWing.spriteName = null;
            }
            else
            {
                leftWing.spriteName = vo.resourceName;
                rightWing.spriteName = vo.resourceName;
            }
        }


        void _setAvatarPart(SturctItemInfo info, UISprite sprite, bool isDress = false, int sex = 0, int prof = 0)
        {
            // With no item, a dress falls back to the shared atlas and a sprite named by
            // profession and sex, so profession 2 with sex 1 gives "2_1". Other parts are cleared.
            if (info == null)
            {
                if (isDress)
                {
                    UIAtlas atlas = Resources.Load<UIAtlas>("Atlas/avatar/shared");
                    sprite.atlas = atlas;
                    sprite.spriteName = prof + "_" + sex;
                }
                else
                {
                    sprite.atlas = null;
                    sprite.spriteName = null;
                    
                }
                return;
            }
            CEquipmentVO vo = m_equipDB.getCEquipmentVO(info.ItemTempletId);
            UIAtlas atlas1 = Resources.Load<UIAtlas>("Atlas/avatar/" + vo.avatarPkg);
            sprite.atlas = atlas1;
            // Dress sprites add the sex to the avatar name, so each dress item needs a sprite for
            // every sex; weapons use the avatar name alone.
            if (isDress)
            {
                sprite.spriteName = vo.avatar + "_" + sex;
            }
            else
            {
                sprite.spriteName = vo.avatar;
            }

        }
		
		public override void onTargetClick(DisplayObject objTarget) 
		{
			base.onTargetClick(objTarget);
			switch (objTarget.name)
			{
			    case "bnQiangHun":
			        sendCommand<ShowQiangHunCommand>(m_vo);
			        break;
					
				case "bnShenHun":
					sendCommand<ShowShenHunCommand>(m_vo);
					break;
			}
		}

        

        public override void dispose()
        {
            

            m_equipDB = null;

            base.dispose();
        }

    }
}
