/*
 * Fills an arena role panel from a RoleListVO: setData writes the quality-coloured name, the
 * level, a star strip sized by quality and three two-line stat labels, then keeps the data in
 * m_lastInfo. Awake registers the view as a custom singleton, so other code can reach this one
 * instance. setData does nothing while the view is hidden.
 */
using UnityEngine;
using teltabex.mvc;
using game.modules.roleModule.model;
using game.service.data;
using game.service.socket;
using game.modules.roleModule.model.vo;
using game.modules.bag.model;
using teltabex.commands;
using teltabex.vo;
using game.common.commands;
using game.modules.map.commands;
using game.modules.battle.model.vo;
using game.common.utils;
using game.common.vo;
using game.modules.roleModule.commands;
namespace game.modules.palaistra.views.comp
{
    public class ArenaRoleInfoView : WIndependentContainer
    {
        public UILabel txtName;
        public UILabel txtLv;
        public UILabel txtInfo1;
        public UILabel txtInfo2;
        public UILabel txtInfo3;
        public UISprite stars;
        private RoleListVO m_lastInfo;
        private int refreshInfoCount = 0;
        private RoleModel _roleModel;
        private string m_strAttName;
        private string m_professionSpName;
        private string m_strProf;
        public ArenaRoleInfoView()
        {
        }
        protected override void Awake()
        {
            base.Awake();
            regesterAsCustomSingleton();
        }

        protected override void Start()
        {
            base.Start();
        }
        public void setData(RoleListVO info)
        {
            // A hidden view returns before touching any widget, so m_lastInfo keeps the data from
            // the last visible call.
            if (!visible)
            {
                return;
            }
            // The star strip grows 31 pixels per quality point, so quality 3 gives a width of 93.
            stars.width = info.quality * 31;
            txtName.text = Utils.getRichColorTextByQuality(info.RoleName, info.quality);
            txtLv.text = "LV." + info.Level;
            // NGUI colour tag: each stat name is wrapped in it and closed by [-], which leaves the
            // value in the label's default colour.
            string color = "[04cddf]";
            string str = "";
            str += color + "生命:[-]" + info.Hp + "\n";
            // Both the attack label name and its value follow the profession; _getAttckValue picks
            // which attack minimum is shown.
            str += color + Utils.getAttackName(info.Profession) + ":[-]" + _getAttckValue(info);
            txtInfo1.text = str;

            str = "";
            str += color + "物防:[-]" + info.AttackDefMin+ "\n";
            str += color + "魔防:[-]" + info.McAttackDefMin;
            txtInfo2.text = str;

            str = "";
            str += color + "暴击:[-]" + info.Cri + "\n";
            str += color + "闪避:[-]" + info.Dodge;
            txtInfo3.text = str;

            if (m_lastInfo == null)
            {
                m_lastInfo = info;
            }
            else
            {
                m_lastInfo = info;
            }
        }
        /// <summary>
        /// Profession 1 shows AttackMin and profession 2 shows ScAttackMin; any other value,
        /// including 0, falls through to McAttackMin.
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
