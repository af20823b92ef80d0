/*
 * Shows a role's name, level, star bar and six stats, and pops up how much each stat changed when
 * the same role is shown again. Awake fetches MainModel and RoleModel, Start binds MainModel's exp
 * changes to the experience bar, and dispose removes that binding. setData keeps the last info it
 * drew as the baseline for the next comparison.
 */
using game.common.components;
using game.common.utils;
using game.modules.mainModule.model;
using game.modules.roleModule.model;
using game.modules.roleModule.model.vo;
using UnityEngine;
using teltabex.mvc;

namespace game.modules.roleModule.view
{
    /// <summary>
    /// 只显示角色信息的容器，不包含技能，升级，技能升级等按钮。
    /// </summary>
    public class RoleInfoView:WIndependentContainer
    {
        public UILabel txtName;
        public UILabel txtLv;
        public FilledProgressBar prgExp;

        public UILabel txtInfo1;
        public UILabel txtInfo2;
        public UILabel txtInfo3;

        public UISprite stars;

        /// <summary>
        /// Baseline for the change popups; null until the first visible setData.
        /// </summary>
        private RoleListVO m_lastInfo = null;
        private int refreshInfoCount = 0;

        private MainModel _mainModel;
        private RoleModel _roleModel;

        private string m_strAttName;
        private string m_professionSpName;
        private string m_strProf;

        protected override void Awake()
        {
 	         base.Awake();
             regesterAsCustomSingleton();
             _mainModel = mvcCharge.fetchModel<MainModel>();
             _roleModel = mvcCharge.fetchModel<RoleModel>();
        }

        public override void dispose()
        {
            _mainModel.removeDataBinding(_expChange, "exp");
            _mainModel = null;
            _roleModel = null;
            base.dispose();
        }

        protected override void Start()
        {
            base.Start();
            _mainModel.addDataBinding(_expChange, "exp");
        }

        private void _expChange(object objData)
        {
            // Only type-1 roles show MainModel's experience. Example: Exp 250 and maxExp 1000 give
            // 100f * 250 / 1000 = 25, and the int cast drops any fraction.
            if (_roleModel.currentSelectedRole.type == 1)
            {
                prgExp.percent = (int)(100f * _mainModel.roleInfo.Exp / _mainModel.maxExp);
            }
        }

        public void setData(RoleListVO info)
        {
            // A hidden view neither redraws nor updates the baseline.
            if (!visible)
                return;
            // Each star is 31 pixels wide, so quality 3 gives 93.
            stars.width = info.quality * 31;
            txtName.text = Utils.getRichColorTextByQuality(info.RoleName, info.quality);
            txtLv.text = "LV." + info.Level + "";

            string colorName = "[04cddf]";
            string txt = string.Empty;

            txt += colorName + "生命:[-]" + info.Hp + "\n";
            txt += colorName + Utils.getAttackName(info.Profession) +":[-]" + _getAttckValue(info);
            txtInfo1.text = txt;

            txt = string.Empty;
            txt += colorName + "物防:[-]" + info.AttackDefMin + "\n";
            txt += colorName + "魔防:[-]" + info.McAttackDefMin;
            txtInfo2.text = txt;

            txt = string.Empty;
            txt += colorName + "暴击:[-]" + info.Cri + "\n";
            txt += colorName + "闪避:[-]" + info.Dodge;
            txtInfo3.text = txt;

            // The first call only records a baseline, so nothing pops up.
            if(m_lastInfo == null)
            {
                m_lastInfo = info;
                return;
            }
            // Popups appear only when the same role is redrawn; switching roles just replaces the
            // baseline. Every difference is passed on, including zero.
            if (m_lastInfo.RoleId == info.RoleId)
            {
                int fightPowerChange = info.FightPower - m_lastInfo.FightPower;
                _roleModel.popupPropChange(fightPowerChange, "战斗力 ");
                int hpChange = info.Hp - m_lastInfo.Hp;
                _roleModel.popupPropChange(hpChange, "生命 ");
                int mpChange = info.Mp - m_lastInfo.Mp;
                _roleModel.popupPropChange(mpChange, "怒气 ");
                int criChange = info.Cri - m_lastInfo.Cri;
                _roleModel.popupPropChange(criChange, "暴击 ");
                int attackSpeedChange = info.FightSpeed - m_lastInfo.FightSpeed;
                _roleModel.popupPropChange(attackSpeedChange, "攻速 ");
                int dodgeChange = info.Dodge - m_lastInfo.Dodge;
                _roleModel.popupPropChange(dodgeChange, "闪避 ");

                // _getAttckValue returns the attack as a string, so both values are parsed back to
                // take the difference.
                int attackChange = int.Parse(_getAttckValue(info)) - int.Parse(_getAttckValue(m_lastInfo));
                _roleModel.popupPropChange(attackChange, Utils.getAttackName(info.Profession) + " ");
                int pDefChange = info.AttackDefMin - m_lastInfo.AttackDefMin;
                _roleModel.popupPropChange(pDefChange, "物防 ");
                int mDefChange = info.McAttackDefMin - m_lastInfo.McAttackDefMin;
                _roleModel.popupPropChange(mDefChange, "魔防 ");
            }
            m_lastInfo = info;
        }

        /// <summary>
        /// Profession 1 uses AttackMin, 2 uses ScAttackMin, and every other value uses McAttackMin.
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
