/*
 * Draws the role's equipment panel from a RoleListVO passed to setData: the slot list, fight
 * power, weapon, dress and wing avatar sprites, and two stage labels. Role data builds the avatar
 * from slot 0 for the weapon and slot 1 for the dress, and binds setWingSkin to MainModel's
 * wingSkinId. Ghost data shows the pet's avatar instead, clears weapon and wings, and drops that
 * binding. The QiangHun label comes from a level RoleModel derives from the equipment, and the
 * ShenHun label from the summed levels of four god beasts, each looked up in its config table.
 * Awake caches the models.
 */
using game.common.utils;
using game.modules.bag.model.vo;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.mainModule.model;
using game.modules.roleModule.commands;
using game.modules.roleModule.model;
using game.modules.roleModule.model.vo;
using game.service.data;
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.roleModule.view
{
    /*
		* 角色装备列表
		*/
	public class RoleEquipsView : WIndependentContainer
	{
        /// <summary>
        /// 装备显示列表
        /// </summary>
        public WList listEquips;
        /// <summary>
        /// 武器
        /// </summary>
        public UISprite spriteWeapon;
        /// <summary>
        /// 衣服
        /// </summary>
        public UISprite spriteDress;
        public DisplayObject uiDress;
        private CEquipmentDBModel m_equipDB;
        private MainModel m_mainModel;
        private RoleModel roleModel;
        /// <summary>
        /// 翅膀
        /// </summary>
        public UISprite leftWing;
        public UISprite rightWing;
        /// <summary>
        /// 战力
        /// </summary>
        public UILabel txtPower;
        private RoleListVO m_vo;

        public WMovieClip mcAdvGhostEffectFront;
        public WMovieClip mcAdvGhostEffectBack;

        public RoleEquipsView() : base()
        { }

        protected override void Awake()
        {
            base.Awake();
            regesterAsCustomSingleton();
            m_equipDB = this.mvcCharge.fetchModel<CEquipmentDBModel>();
            m_mainModel = mvcCharge.fetchModel<MainModel>();
            roleModel = mvcCharge.fetchModel<RoleModel>();
        }

        /// <summary>
        /// Re-runs each slot's better-equipment tip and does nothing before listEquips is assigned.
        /// Every list item must be a RoleEquipmentCell, since foreach casts each one.
        /// </summary>
        public void checkBetterEquips()
        {
            if (listEquips == null)
            {
                return;
            }
            foreach (RoleEquipmentCell c in this.listEquips.items)
            {
                c.checkBetter();
            }
        }

        /// <summary>
        /// Looks up the stage for RoleModel's QiangHun level. Stage 0 leaves the label blank, and
        /// stage 3 shows "+3".
        /// </summary>
        private void _showQH(RoleListVO vo)
        {
            BagItemVO[] roleInfos = vo.roleEquips;
            int qhLevel = roleModel.getQiangHunLevel(roleInfos);
            CQiangHunDBModel qhDB = this.mvcCharge.fetchModel<CQiangHunDBModel>();
            CQiangHunVO qhVO = qhDB.getCQiangHunVO(qhLevel);
            string str = string.Empty;
            if (qhVO.stage > 0)
            {
                str = "+" + qhVO.stage;
            }
            getChildComponentByName<UILabel>("bnQiangHun/Label").text = str;
        }
        /// <summary>
        /// Both effect clips are hidden at the start of every call.
        /// </summary>
        public void setData(RoleListVO vo)
        {
            this.mcAdvGhostEffectBack.visible = false;
            this.mcAdvGhostEffectFront.visible = false;

            // m_vo is stored before the listEquips check, so the QiangHun and ShenHun buttons
            // still send this data even when nothing is drawn.
            this.m_vo = vo;
            if (listEquips == null)
            {
                return;
            }

            // setWingSkin ignores its argument and reads MainModel's current skin, which lets it
            // be called with null here and also serve as a binding callback.
            setWingSkin(null);

            this.txtPower.text = vo.FightPower.ToString() + "";
            BagItemVO[] data = vo.roleEquips;
            listEquips.setDataSource(data);

            this._showQH(vo);

            // Ghost data returns early, before the ShenHun label is updated. The dress sprite
            // becomes 768x902 at y 296, against 388x658 at y 224 for a role.
            if (vo.type == RoleListVO.GHOST)
            {
                _setGhostBody(vo);
                spriteDress.width = 768;
                spriteDress.height = 902;
                this.uiDress.x = 0;
                this.uiDress.y = 296;
                // Removing the binding stops later wing-skin changes from putting the role's wings
                // onto the ghost body.
                m_mainModel.removeDataBinding(setWingSkin, "wingSkinId");
                return;
            }
            else
            {
                m_mainModel.addDataBinding(setWingSkin, "wingSkinId");
                // roleEquips needs at least two entries here; a null slot falls back inside
                // _setAvatarPart.
                if (data[0] == null)
                {
                    _setAvatarPart(null, this.spriteWeapon);
                }
                else
                {
                    _setAvatarPart(data[0].info, this.spriteWeapon);
                }



                if (data[1] == null)
                {
                    _setAvatarPart(null, this.spriteDress, true);
                }
                else
                {
                    _setAvatarPart(data[1].info, this.spriteDress, true);
                }
                this.uiDress.x = 0;
                this.uiDress.y = 224;
                spriteDress.width = 388;
                spriteDress.height = 658;
            }

            StructRoleGodBeast godBeast = vo.godBeast;
            // The sum of the four beast levels is the lookup key, so levels 3, 2, 4 and 1 look up
            // entry 10.
            int num2 = godBeast.AzureDragon.Level;
            num2 += godBeast.WhiteTiger.Level;
            num2 += godBeast.VermilionBird.Level;
            num2 += godBeast.BlackTortoise.Level;
            CShenHunDBModel csdd = this.mvcCharge.fetchModel<CShenHunDBModel>();
            CShenHunVO csd = csdd.getCShenHunVO(num2);
            int star = csd.stage;

            string str = string.Empty;
            if (star > 0)
            {
                str = "+" + star;
            }
            getChildComponentByName<UILabel>("bnShenHun/Label").text = str;
        }

        private void _setGhostBody(RoleListVO vo)
        {
            // The atlas path is built from the pet template's pkg and the sprite name from its
            // avatar.
            UIAtlas atlas = Resources.Load<UIAtlas>("Atlas/avatar/" + vo.cpet.pkg);
            this.spriteDress.atlas = atlas;
            this.spriteDress.spriteName = vo.cpet.avatar;

            this.spriteWeapon.spriteName = null;
            this.rightWing.spriteName = null;
            this.leftWing.spriteName = null;
        }

        /// <summary>
        /// When the config lookup returns null, both wings are cleared; otherwise both wings use
        /// the same resource name.
        /// </summary>
        public void setWingSkin(object objData)
        {
            CWingSkinVO dbVO = this.mvcCharge.fetchModel<CWingSkinDBModel>().getCWingSkinVO(m_mainModel.roleInfo.WingSkin);

            if (dbVO == null)
            {
                leftWing.spriteName = null;
                rightWing.spriteName = null;
            }
            else
            {
                leftWing.spriteName = dbVO.resourceName;
                rightWing.spriteName = dbVO.resourceName;
            }
        }

        /// <summary>
        /// 设置装备事件
        /// </summary>
        /// <param name="info"></param>
        /// <param name="sprite"></param>
        private void _setAvatarPart(SturctItemInfo info, UISprite sprite, bool isDress = false)
        {
            // Without an item, the dress falls back to a shared-atlas sprite named profession_sex,
            // such as 2_1, and other parts are cleared. An equipped dress appends "_" plus sex to
            // the item's avatar name. Profession and sex come from MainModel.roleInfo, not from
            // the RoleListVO.
            if (info == null)
            {
                if (isDress)
                {
                    UIAtlas atlas = Resources.Load<UIAtlas>("Atlas/avatar/shared");
                    sprite.atlas = atlas;
                    sprite.spriteName = m_mainModel.roleInfo.Profession + "_" + m_mainModel.roleInfo.Sex;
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
            if (isDress)
            {
                sprite.spriteName = vo.avatar + "_" + m_mainModel.roleInfo.Sex;
            }
            else
            {
                sprite.spriteName = vo.avatar;
            }
        }

        /// <summary>
        /// Both buttons send the RoleListVO last passed to setData.
        /// </summary>
        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                case "bnQiangHun":
                    this.sendCommand<ShowQiangHunCommand>(m_vo);
                    break;
                case "bnShenHun":
                    this.sendCommand<ShowShenHunCommand>(m_vo);
                    break;
            }
        }

        private void _refreshPower(object objData)
        {
            this.txtPower.text = m_mainModel.power + "";
        }

        /// <summary>
        /// Drops both MainModel bindings so the model keeps no callback into the disposed view.
        /// </summary>
        public override void dispose()
        {
            m_mainModel.removeDataBinding(setWingSkin, "wingSkinId");
            m_mainModel.removeDataBinding(_refreshPower, "power");
            m_equipDB = null;
            base.dispose();
        }
    }
}
