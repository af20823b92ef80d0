/*
 * The base list cell that renders a SkillForPaneVO: its sort number, icon, level and name, MP
 * cost, description and upgrade area. Learned skills (skill not null) look up their upgrade row by
 * SkillpropertyId. Unlearned ones look up the level-1 row and show the level they open at. The
 * upgrade button binds SkillUpLevelResult, sends the request, and on reply unbinds and rebuilds
 * this cell's VO. getData is the typed accessor that the skill windows use on these items.
 */
using game.modules.config.models.dbvo;
using game.modules.config.models;
using game.modules.skillModule.model;
using game.service.data;
using UnityEngine;
using teltabex.assistants.ui.comps;
using game.modules.roleModule.model;
using teltabex.components;
namespace game.modules.skillModule.views.comp {
    public class SkillItemBaseView : WListItem {

        public SkillItemBaseView() {
        }
		/// <summary>
		/// Upgrade cost from the last render of a learned skill below maximum level. It keeps its
		/// previous value in other cases and is read by refreshBnUpgrade.
		/// </summary>
		private int skillLevelExp;

        override protected void Awake() {
            base.Awake();
            addClickListener(getChildObjectByName("iconBG/bnDetail"), _showDetail);
            addClickListener(getChildObjectByName("iconBG/expBar/bnUpgrade"), _upgradeSkill);
        }

        override protected void _updateUI(object objParam) {
            base._updateUI(objParam);
			// Renders from data rather than objParam, so data must already hold a SkillForPaneVO.
			_setView ((SkillForPaneVO)data);

        }

        protected virtual void _setView(SkillForPaneVO skillVO) {

            UILabel txtSort = getChildComponentByName<UILabel>("txtSort");
            txtSort.text = skillVO.sort + string.Empty;
            // The detail button appears only for entries with a current level row.
            getChildByName("iconBG/bnDetail").visible = (skillVO.cCurrentLevelVO != null);

            // Empty slot entries without a config skill show only their sort number.
            if (skillVO.cSkillVO == null)
                return;
        
            UISprite icon = getChildComponentByName<UISprite> ("iconBG/icon");
            UILabel txtSkillName = getChildComponentByName<UILabel> ("iconBG/txtSkillName");
            UILabel txtMp = getChildComponentByName<UILabel>("iconBG/txtMp");
            WButton upgrade = getChildComponentByName<WButton>("iconBG/expBar/bnUpgrade");
            UILabel expBarText = getChildComponentByName<UILabel>("iconBG/expBar/txtExp");
          
			expBarText.text = string.Empty;
            UILabel txtDesc = getChildComponentByName<UILabel>("iconBG/txtDesc");
            getChildByName("iconBG/txtDesc").visible = true;

            icon.spriteName = skillVO.cSkillVO.skillIconName;
            if (skillVO.cCurrentLevelVO == null)
            {
                txtDesc.text = skillVO.cSkillVO.description;
            }
            else
            {
                txtDesc.text = skillVO.cCurrentLevelVO.skillEffectDesc;
               
            }
            if (skillVO.skill != null)
            {
                CSkillUpgradeDBModel cSkillUpgradeDBModel = mvcCharge.fetchModel<CSkillUpgradeDBModel>();
                // The row fetched by the skill's property id supplies the level and MP cost shown.
                CSkillUpgradeVO cNextLevelVO = cSkillUpgradeDBModel.getCSkillUpgradeVO(skillVO.skill.SkillpropertyId);
                txtSkillName.text = string.Format("Lv{0} {1}", cNextLevelVO.skillLevel, skillVO.cSkillVO.skillName);

                txtMp.text = string.Format("消耗魔法:" + cNextLevelVO.skillExpendMp);
                // The skill is at maximum level when this row is the config's maximum-level row,
                // so the upgrade button is hidden.
                if (cNextLevelVO.id == skillVO.cSkillVO.skillMaxLevelId)
                {
                    expBarText.text = "已满级";
                    upgrade.visible = false;                 
                }
                else 
                {
                    skillLevelExp = cNextLevelVO.skillLevelExp;
                    expBarText.text = string.Format("升级消耗:{0}经验", cNextLevelVO.skillLevelExp);
                    //根据经验值判断是否可以升级，替换可升级按钮图标
                    if(cNextLevelVO.skillLevelExp > mvcCharge.fetchModel<RoleModel>().SkillPoint)
                    {
                       upgrade.GetComponent<UISprite>().spriteName = "com_ShengJiAnNiu2_hui";
                    }
                    upgrade.visible = true;
                   
                }
            }
            else
            {  
                CSkillUpgradeDBModel cSkillUpgradeDBModel = mvcCharge.fetchModel<CSkillUpgradeDBModel>();
                // The level-1 row id is the skill id times 1000 plus 1. For example, skill 12
                // gives 12001.
                CSkillUpgradeVO cNextLevelVO = cSkillUpgradeDBModel.getCSkillUpgradeVO(skillVO.cSkillVO.id * 1000 + 1);
                if (cNextLevelVO == null)
                {
                    txtSkillName.text = "技能升级表没有查到！";
                    return;
                }
                txtSkillName.text = string.Format("Lv{0} {1}", cNextLevelVO.skillLevel, skillVO.cSkillVO.skillName);
                txtMp.text = string.Format("消耗魔法:" + cNextLevelVO.skillExpendMp);
                expBarText.text = string.Format("[ff0000]角色达到{0}级开启[-]", skillVO.cSkillVO.skillActiveLevel);
                upgrade.visible = false;
            }
        }

        private void _showDetail(GameObject go) {
            SkillForPaneVO data = this.data as SkillForPaneVO;
            this.sendCommand<teltabex.commands.OpenWindowCommand>(new teltabex.vo.WindowVO("SkillDetailWindow", data));
        }

        private void _upgradeSkill(GameObject go) {
            SkillForPaneVO data = this.data as SkillForPaneVO;
            RoleModel roleModel = mvcCharge.fetchModel<RoleModel>();
            roleModel.addDataBinding(onUpLevelBack, "SkillUpLevelResult");
            // Upgrading needs server skill info, and the button is made visible only for learned
            // skills below maximum level.
            roleModel.requeastUpgradeSkill(data.skill.SkillId);
        }

        private void onUpLevelBack(object objData) {
            RoleModel roleModel = mvcCharge.fetchModel<RoleModel>();
            // One-shot binding: it is removed on the first reply, so each click waits for exactly
            // one result.
            roleModel.removeDataBinding(onUpLevelBack, "SkillUpLevelResult");

            if (roleModel.SkillUpLevelResult.UpSkillInfo == null) return;

            SkillForPaneVO beforeVo = (SkillForPaneVO)data;
            // Keeps the old type and sort, so the cell stays in the same slot with upgraded data.
            this.data = roleModel.createSkillVO(roleModel.SkillUpLevelResult.UpSkillInfo, beforeVo.type, beforeVo.sort);

            _setView((SkillForPaneVO)data);
        }
		/// <summary>
		/// Re-checks the cached cost against the current skill points, for use after points change.
		/// </summary>
		public void refreshBnUpgrade(){
			//根据经验值判断是否可以升级，替换可升级按钮图标
			if(skillLevelExp > mvcCharge.fetchModel<RoleModel>().SkillPoint)
			{
				UISprite sp = this.getChildComponentByName<UISprite>("iconBG/expBar/bnUpgrade");
				sp.spriteName = "com_ShengJiAnNiu2_hui";
			}
		}
        
        override public void dispose() {
            RoleModel model = mvcCharge.fetchModel<RoleModel>();
            base.dispose();
        }

        public SkillForPaneVO getData() {
            return (SkillForPaneVO)data;
        }
    }
}
