/*
 * Shows the three guild skills for the guild's current level. Start reads the level from the
 * model's societyInfo once and calls Refresh. Refresh looks up the skill config row for that level
 * and turns its three numbered skill fields into three SociatySkillData rows for the list. The
 * window does not bind to model changes, so it shows the level held when it opened.
 */
using System.Collections.Generic;
using UnityEngine;
using teltabex;
using teltabex.display;
using teltabex.mvc;
using teltabex.assistants.ui;
using UnityEngine;
using teltabex.mvc;
using teltabex.assistants.ui.comps;

using game.service.data;
using game.modules.sociaty.views.comps;
using game.service;
using game.modules.mainModule.model;
using game.modules.config.models.dbvo;
using game.modules.config.models;
using game.modules.sociaty.model;

namespace game.modules.sociaty.views
{
    /// <summary>
    /// 血盟技能窗口
    /// </summary>
    public class SociatySkillWindow : WWindow
    {
        /// <summary>
        /// One list row: icon, name, level, description and a colour-tagged status line.
        /// </summary>
        public struct SociatySkillData
        {
            public string Skill_Icon;
            public string Skill_Name;
            public int Skill_Level;
            public string Skill_Des;
            public string Skill_StateDes;
        }


        //技能信息模型
        CGuildSkillShowDBModel mSkillModel;

        SociatyModel mSociatyModel;

        MsgGetGuildInfoResult mSociatyInfo;

        WDynamicList mWDynamicList;

        protected override void Start()
        {
            base.Start();

            mSkillModel = mvcCharge.fetchModel<CGuildSkillShowDBModel>();
            mSociatyModel = mvcCharge.fetchModel<SociatyModel>();

            mSociatyInfo = mSociatyModel.societyInfo;

            mWDynamicList= getChildComponentByName<WDynamicList>("List");
            mWDynamicList.setArrangeMethod(-200,true);

            // The guild level selects the skill config row.
            Refresh(mSociatyInfo.GuildLevel);
        }

        private void Refresh(int SociatyLevel)
        {
            CGuildSkillShowVO guildSkillData = mSkillModel.getCGuildSkillShowVO(SociatyLevel);

            // Slots 0, 1 and 2 take the config fields suffixed 1, 2 and 3, and the same status
            // rules apply to each.
            SociatySkillData[] arrData=new SociatySkillData[3];
                

            arrData[0].Skill_Name = guildSkillData.skillName1;
            arrData[0].Skill_Level = guildSkillData.skillLevel1;
            arrData[0].Skill_Icon = guildSkillData.icon1;
            arrData[0].Skill_Des = guildSkillData.desc1;
            // Status rules: skill level 0 means not yet unlocked, shown in red with the guild
            // level it opens at. upgradeLevel -1 means maxed, shown in green. Otherwise the status
            // is green with the guild level of the next upgrade. For example, skillLevel1 0 and
            // upgradeLevel1 5 give "[ff0000]血盟5开启[-]".
            if (guildSkillData.skillLevel1 == 0)
            {
                arrData[0].Skill_StateDes = "[ff0000]血盟" + guildSkillData.upgradeLevel1 + "开启[-]";
            }
            else if (guildSkillData.upgradeLevel1 == -1)
            {
				arrData[0].Skill_StateDes = "[3cc800]已达最高等级[-]";
            }
            else
            {
				arrData[0].Skill_StateDes = "[3cc800]血盟" + guildSkillData.upgradeLevel1 + "级\n技能升级[-]";
            }

            arrData[1].Skill_Name = guildSkillData.skillName2;
            arrData[1].Skill_Level = guildSkillData.skillLevel2;
            arrData[1].Skill_Icon = guildSkillData.icon2;
            arrData[1].Skill_Des = guildSkillData.desc2;

            if (guildSkillData.skillLevel2 == 0)
            {
                arrData[1].Skill_StateDes = "[ff0000]血盟" + guildSkillData.upgradeLevel2 + "开启[-]";
            }
            else if (guildSkillData.upgradeLevel2 == -1)
            {
				arrData[1].Skill_StateDes = "[3cc800]已达最等级[-]";
            }
            else
            {
				arrData[1].Skill_StateDes = "[3cc800]血盟" + guildSkillData.upgradeLevel2 + "级\n技能升级[-]";
            }

            arrData[2].Skill_Name = guildSkillData.skillName3;
            arrData[2].Skill_Level = guildSkillData.skillLevel3;
            arrData[2].Skill_Icon = guildSkillData.icon3;
            arrData[2].Skill_Des = guildSkillData.desc3;

            if (guildSkillData.skillLevel3 == 0)
            {
                arrData[2].Skill_StateDes = "[ff0000]血盟" + guildSkillData.upgradeLevel3 + "开启[-]";
            }
            else if (guildSkillData.upgradeLevel3 == -1)
            {
				arrData[2].Skill_StateDes = "[3cc800]已达最高等级[-]";
            }
            else
            {
				arrData[2].Skill_StateDes = "[3cc800]血盟" + guildSkillData.upgradeLevel3 + "级\n技能升级[-]";
            }

			// An array of structs is not covariant to object[], so each row is boxed into its own
			// object slot before being given to the list.
			object[] obj=new object[3];
			for(int i=0;i<arrData.Length;i++){
				obj[i]=arrData[i];
			}

            mWDynamicList.setDataSource(obj);


        }
    }
}
