/*
 * Detail window for one role or ghost, showing stats, level, star bar, skills and the Cy level
 * descriptions. Its buttons upgrade, open RoleFightMatrixWindow or switch the active special
 * skill. show draws at once for a RoleListVO, or for a StructPetFightFlg asks RoleModel for the
 * ghost's info. refreshPetInfo stores the info and then calls _updateSkill and _updateLevelDesc,
 * which read it and, for type-1 roles, the _userCyVo row it loads. Using a skill binds a one-shot
 * handler to the model's skillChange so the skill rows redraw after the reply.
 */
using teltabex.commands;
using teltabex.components;
using teltabex.mvc;
using game.common.components;
using game.common.utils;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.mainModule.model;
using game.modules.roleModule.command;
using game.modules.roleModule.model;
using game.modules.roleModule.model.vo;
using game.service.data;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.vo;
using System.Collections.Generic;

namespace game.modules.roleModule.view
{
    public class RoleInfoWindow : WWindow
    {
        public UILabel txtFightPower;
        public UILabel txtName;
        public UILabel txtLevel;
        public UILabel txtInfo1;
        public UILabel txtInfo2;
        public UILabel txtInfo3;
        public UILabel txtDesc;

        public UISprite spIcon;
        public UISprite spQuality;
        public UISprite spType;
        public UISprite spStar;

        public FilledProgressBar progress;

        public WButton bnUpgrade;
        public WButton bnBuzhen;

        /// <summary>
        /// Role being shown; once set, data for any other RoleId is ignored.
        /// </summary>
        private RoleListVO info;

        private MainModel _mainModel;
        private RoleModel _roleModel;

        /// <summary>
        /// Ghost entry passed to show; only its PetId is used here.
        /// </summary>
        private StructPetFightFlg spf;

        /// <summary>
        /// Cy table row for a type-1 role at its current Cy level. It supplies the skill ids and
        /// stays unset for other types.
        /// </summary>
        private CUserCyVO _userCyVo;

        public override void show(object param = null)
        {
            base.show(param);
            _mainModel = mvcCharge.fetchModel<MainModel>();
            _roleModel = mvcCharge.fetchModel<RoleModel>();
            // A ghost entry starts a request and draws nothing yet.
            if (param is StructPetFightFlg)
            {
                spf = param as StructPetFightFlg;
                _roleModel.requestGhostInfo(spf.PetId);
            }
            else
            {
                refreshPetInfo(param);
            }
        }

        public void refreshPetInfo(object resData)
        {
            RoleListVO temp = resData as RoleListVO;
            // Keeps the window on its first role by dropping refreshes for a different RoleId.
            if(info != null && temp.RoleId != info.RoleId)
            {
                return;
            }
            info = temp;
            spQuality.spriteName = "iconQuality" + info.quality;
            int star = 0;
            // Another player's role hides bnUpgrade and bnBuzhen.
            if (info.isOtherUser)
            {
                bnUpgrade.visible = false;
                bnBuzhen.visible = false;
            }
            // Type 1 reads its Cy row by Profession * 10000 + CyLevel and always shows 5 stars;
            // for example, profession 2 at Cy level 3 gives 20003. Other types take their icon and
            // star count from cpet.
            if (info.type == 1)
            {
                CUserCyDBModel pDBModel = mvcCharge.fetchModel<CUserCyDBModel>();
                _userCyVo = pDBModel.getCUserCyVO(info.Profession * 10000 + info.CyLevel);
                spIcon.spriteName = _mainModel.getRoleIcon(info.Profession, info.sex);
                star = 5;
            }
            else 
            {
                spIcon.spriteName = info.cpet.icon;
                star = info.cpet.quality;
            }

            txtLevel.text = "[00ccfc]等级：[-]" + string.Format("Lv.{0}", info.Level);
            // 31 pixels per star.
            spStar.width = 31 * star;
            txtFightPower.text = "" + info.FightPower;
            txtName.text = "[00ccfc]名字：[-]" + Utils.getRichColorTextByQuality(info.RoleName, star);
            spType.spriteName = "prof_flag_" + info.Profession;
            string colorName = "[00ccfc]";
            string txt = string.Empty;

            txtInfo1.text = "攻击：" + info.McAttackMin;

            txt += colorName + "生命:[-]" + info.Hp + "\n";
            txt += colorName + Utils.getAttackName(info.Profession) + ":[-]" + _getAttckValue(info);
            txtInfo1.text = txt;

            txt = string.Empty;
            txt += colorName + "物防:[-]" + info.AttackDefMin + "\n";
            txt += colorName + "魔防:[-]" + info.McAttackDefMin;
            txtInfo2.text = txt;

            txt = string.Empty;
            txt += colorName + "暴击:[-]" + info.Cri + "\n";
            txt += colorName + "闪避:[-]" + info.Dodge;
            txtInfo3.text = txt;

            // Skills and level text run last because both read info, and the type-1 path needs the
            // _userCyVo set above.
            _updateSkill(null);

            _updateLevelDesc();
        }

        public override void onTargetClick(teltabex.display.DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                case "bnUpgrade":
                    // A positive result is the level at which function 19 opens, so it is shown
                    // and nothing opens. A result of 0 or less opens GhostUpgradeWindow with the
                    // current info.
                    int level = mvcCharge.fetchModel<MainModel>().checkFunctionIsOpen(19);
                    if (level > 0)
                    {
                        PopUpTextManager.getInstance().add("[FF2F2F]开放等级：" + level + "级[-]");
                        return;
                    }
                    sendCommand<OpenWindowCommand>(new WindowVO("GhostUpgradeWindow", info));
                    hide();
                    break;
                case "Btn_buzhen":
                    sendCommand<OpenWindowCommand>(new WindowVO("RoleFightMatrixWindow"));
                    hide();
                    break;
                // Buttons 2, 3 and 4 map to spSkill1, spSkill2 and spSkill3.
                case "bnUse2":
                    _useSkill(2);
                    break;
                case "bnUse3":
                    _useSkill(3);
                    break;
                case "bnUse4":
                    _useSkill(4);
                    break;
            }
        }

        private void _useSkill(int p)
        {
            List<int> skillList = new List<int>();
            // The binding is made before the request so the reply reaches _onSkillUsed, which
            // removes it again.
            _roleModel.addDataBinding(_onSkillUsed, "skillChange");
            int needLevel = 0;
            switch (p)
            {
                case 2:
                    needLevel = (int)(_userCyVo.spSkill1 / 100);
                    skillList.Add(_userCyVo.spSkill1);
                    // Sends a one-element list holding the chosen special skill id; this path
                    // reads _userCyVo, so it needs a type-1 role.
                    _roleModel.requestSetSkillList(skillList);
                    break;
                case 3:
                    needLevel = (int)(_userCyVo.spSkill2 / 100);
                    skillList.Add(_userCyVo.spSkill2);
                    _roleModel.requestSetSkillList(skillList);
                    break;
                case 4:
                    needLevel = (int)(_userCyVo.spSkill3 / 100);
                    skillList.Add(_userCyVo.spSkill3);
                    _roleModel.requestSetSkillList(skillList);
                    break;
            }
        }

        private void _onSkillUsed(object objData)
        {
            // One-shot handler: it unbinds first, then redraws the skill rows on a later call
            // rather than inside the notification.
            _roleModel.removeDataBinding(_onSkillUsed, "skillChange");
            _callLater(_updateSkill);
        }

        private void _updateLevelDesc()
        {
            string txt = string.Empty;
            // Type 1 lists Cy levels 1 to 11 from rows Profession * 10000 + i. Levels up to
            // CyLevel are green and higher ones grey, so CyLevel 3 gives three green lines and
            // eight grey.
            if (info.type == 1)
            {
                CUserCyDBModel pDBModel = mvcCharge.fetchModel<CUserCyDBModel>();
                CUserCyVO jueseVo;
                for (int i = 1; i < 12; i++)
                {
                    jueseVo = pDBModel.getCUserCyVO(info.Profession * 10000 + i);
                    if (info.CyLevel < i)
                    {
                        txt += string.Format("[aaaaaa]{0}品：{1}[-]\n", i, jueseVo.upgradeDescription);
                    }
                    else
                    {
                        txt += string.Format("[47e51c]{0}品：{1}[-]\n", i, jueseVo.upgradeDescription);
                    }
                }
                getChildComponentByName<UILabel>("ScrollView/pinjieDes").text = txt;
            }
            else
            {
                CPetCyDBModel petCyModel = mvcCharge.fetchModel<CPetCyDBModel>();
                // The current row, petTemplateId * 100 + CyLevel, only supplies maxLevel; template
                // 105 at level 2 gives 10502. Rows 1 to maxLevel are then listed with the same
                // colouring.
                CPetCyVO petCyVo = petCyModel.getCPetCyVO(info.petTemplateId * 100 + info.CyLevel);
                int maxLevel = petCyVo.maxLevel;
                for (int i = 1; i < maxLevel + 1; i++)
                    {
                    petCyVo = petCyModel.getCPetCyVO(info.petTemplateId * 100 + i);
                
                    if (info.CyLevel < i)
                    {
                        txt += string.Format("[aaaaaa]{0}品：{1}[-]\n", i, petCyVo.upgradeDescription);
                    }
                    else
                    {
                        txt += string.Format("[47e51c]{0}品：{1}[-]\n", i, petCyVo.upgradeDescription);
                    }
                }
                getChildComponentByName<UILabel>("ScrollView/pinjieDes").text = txt; 
            }
        }

        private void _updateSkill(object objParam)
        {
            var skillModel = mvcCharge.fetchModel<CSkillDBModel>();
            CSkillVO skillVo;
            // Type 1 fills four rows: the normal skill, then spSkill1 to spSkill3 in rows 2 to 4.
            if (info.type == 1)
            {
                int curSkill = info.roleSkillId;
                skillVo = skillModel.getCSkillVO(_userCyVo.normalSkill);
                string txt = string.Empty;
                if (skillVo != null)
                {
                    txt = "[00ccfc]" + skillVo.skillName + "(普)：[-]";
                    txt += skillVo.description;
                    getChildComponentByName<UILabel>("list/skill1/Des").text = txt;
                }
                skillVo = skillModel.getCSkillVO(_userCyVo.spSkill1);
                if (skillVo != null)
                {
                    // The skill equal to roleSkillId is the active one, so its use button is
                    // hidden and the qita marker is shown instead. Other skills get a use button
                    // unless the role belongs to another player.
                    if (skillVo.id == curSkill)
                    {
                        getChildByName("list/skill2/bnUse2").visible = false;
                        getChildByName("list/skill2/qita").visible = true;
                    }
                    else
                    {
                        getChildByName("list/skill2/bnUse2").visible = !info.isOtherUser;
                        getChildByName("list/skill2/qita").visible = false;
                    }
                    txt = "[00ccfc]" + skillVo.skillName + "(怒)：[-]";
                    txt += skillVo.description;
                    getChildComponentByName<UILabel>("list/skill2/Des").text = txt;
                }
                else
                {
                    // Without a row-2 skill both controls are hidden, while rows 3 and 4 instead
                    // show a red notice in their qita label.
                    getChildByName("list/skill2/qita").visible = false;
                    getChildByName("list/skill2/bnUse2").visible = false;
                }
                skillVo = skillModel.getCSkillVO(_userCyVo.spSkill2);
                if (skillVo != null)
                {
                    if (skillVo.id == curSkill)
                    {
                        getChildByName("list/skill3/qita").visible = true;
                        getChildByName("list/skill3/bnUse3").visible = false;
                    }
                    else
                    {
                        getChildByName("list/skill3/bnUse3").visible = !info.isOtherUser;
                        getChildByName("list/skill3/qita").visible = false;
                    }
                    txt = "[00ccfc]" + skillVo.skillName + "(怒)：[-]";
                    txt += skillVo.description;
                    getChildComponentByName<UILabel>("list/skill3/Des").text = txt;
                }
                else
                {
                    getChildComponentByName<UILabel>("list/skill3/qita").text = "[FF0000]1阶开启[-]";
                    getChildByName("list/skill3/qita").visible = true;
                    getChildByName("list/skill3/bnUse3").visible = false;
                }
                skillVo = skillModel.getCSkillVO(_userCyVo.spSkill3);
                if (skillVo != null)
                {
                    if (skillVo.id == curSkill)
                    {
                        getChildByName("list/skill4/qita").visible = true;
                        getChildByName("list/skill4/bnUse4").visible = false;
                    }
                    else
                    {
                        getChildByName("list/skill4/bnUse4").visible = !info.isOtherUser;
                        getChildByName("list/skill4/qita").visible = false;
                    }
                    txt = "[00ccfc]" + skillVo.skillName + "(怒)：[-]";
                    txt += skillVo.description;
                    getChildComponentByName<UILabel>("list/skill4/Des").text = txt;
                }
                else
                {
                    getChildComponentByName<UILabel>("list/skill4/qita").text = "[FF0000]3阶开启[-]";
                    getChildByName("list/skill4/qita").visible = true;
                    getChildByName("list/skill4/bnUse4").visible = false;
                }
            }
            else
            {
                // Ghosts show a normal skill and one special skill from their current Cy row. Row
                // 2 shows qita with no use button, and rows 3 and 4 are hidden.
                CPetCyDBModel petCyModel = mvcCharge.fetchModel<CPetCyDBModel>();
                CPetCyVO petCyVo = petCyModel.getCPetCyVO(info.petTemplateId * 100 + info.CyLevel);
                skillVo = skillModel.getCSkillVO(petCyVo.normalSkill);
                string txt = string.Empty;
                if (skillVo != null)
                {
                    txt = "[00ccfc]" + skillVo.skillName + "(普)：[-]";
                    txt += skillVo.description;
                    getChildComponentByName<UILabel>("list/skill1/Des").text = txt;
                }
                skillVo = skillModel.getCSkillVO(petCyVo.spSkill);
                if (skillVo != null)
                {
                    txt = "[00ccfc]" + skillVo.skillName + "(怒)：[-]";
                    txt += skillVo.description;
                    getChildComponentByName<UILabel>("list/skill2/Des").text = txt;
                    getChildByName("list/skill2/qita").visible = true;
                    getChildByName("list/skill2/bnUse2").visible = false;
                }
                getChildByName("list/skill3").visible = false;
                getChildByName("list/skill4").visible = false;
            }
        }

        /// <summary>
        /// Same profession mapping as RoleInfoView: 1 gives AttackMin, 2 gives ScAttackMin, and any
        /// other value McAttackMin.
        /// </summary>
        private string _getAttckValue(RoleListVO info)
        {
            switch (info.Profession)
            {
                case 1:
                    return info.AttackMin + "";
                case 2:
                    return info.ScAttackMin + "";
                default:
                    return info.McAttackMin + "";
            }
        }
    }
 }
