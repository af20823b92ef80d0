/*
 * Holds one character's display data, which is either a role or a ghost, as type shows when
 * compared with ROLE and GHOST. It carries level, paired min/max combat stats, skills, worn
 * equipment, pet template and god-beast levels. RoleEquipsView.setData reads type, FightPower,
 * roleEquips, cpet and godBeast from it to draw the equipment panel. isOtherUser defaults to false
 * and RoleId to 0.
 */
using game.modules.bag.model.vo;
using game.modules.config.models.dbvo;
using game.service.data;
using System.Collections.Generic;

namespace game.modules.roleModule.model.vo
{
    //数据VO
    public class RoleListVO
    {
        public const int ROLE  =1;
        public const int GHOST =2; 
        /// <summary>
        /// Checked against GHOST in RoleEquipsView, where any value other than GHOST is drawn as a
        /// role.
        /// </summary>
        public int type;
        public int Level;
        public int Exp;
        public int VipLevel;
        public int FightPower;
        public int AttackMin;
        public int AttackMax;
        public int AttackDefMin;
        public int AttackDefMax;
        public int McAttackMin;
        public int McAttackMax;
        public int McAttackDefMin;
        public int McAttackDefMax;
        public int ScAttackMin;
        public int ScAttackMax;
        public int Hit;
        public int Dodge;
        public int Cri;
        public int Toughness;
        public int Hp;
        public int Mp;

        public string RoleName;
        public int FightSpeed;
        public int CyLevel;
        public int SkillPoints;
        public List<int> Passivityskills;
        public int Initiativeskills;
        public int roleSkillId;
        public int RoleId = 0;
        public int AtkLuck;
        public int FightIndex;
        public int Profession;
        public BagItemVO[] roleEquips;
        public int petTemplateId;
        public CPetTemplateVO cpet;
        public int quality;
        public int sex;
        public int wing;
        public bool isOtherUser = false;//是否是其他玩家
        public StructRoleGodBeast godBeast;
    }
}
