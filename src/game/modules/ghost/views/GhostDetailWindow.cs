/*
 * Fills the detail view from the GhostExchangeItemVO passed to show: icon, star width, profession
 * flag and quality-coloured name, then the skills from the pet's cy row and the number of
 * fragments needed.
 */
using teltabex.mvc;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.ghost.model.vo;

namespace game.modules.ghost.views
{
	//------------------------------------------------------------
	//<T>元神详情：兑换列表中元神的职业、品质与技能。</T>
	//------------------------------------------------------------
	public class GhostDetailWindow : WWindow
	{
		public UILabel txtName;
		public UILabel txtDesc;
		public UISprite icon;
		public UISprite stars;
		public UISprite profFlag;

		public override void show(object param = null)
		{
			base.show(param);
			CPetTemplateVO cpet = ((GhostExchangeItemVO)param).cpet;
			icon.spriteName = cpet.icon;
			// Star strip width grows by 31 per quality level; quality 4 gives 124.
			stars.width = cpet.quality * 31;
			profFlag.spriteName = "prof_flag_" + cpet.profession;
			txtName.text = cpet.name.getRichColorTextByQuality(cpet.quality);
			// The cy row id is the template id times 100; template 12 reads row 1200.
			CPetCyVO cy = mvcCharge.fetchModel<CPetCyDBModel>().getCPetCyVO(cpet.id * 100);
			CSkillDBModel skillDB = mvcCharge.fetchModel<CSkillDBModel>();
			string txt = string.Empty;
			foreach (int skillId in new int[] { cy.normalSkill, cy.spSkill })
			{
				CSkillVO skill = skillDB.getCSkillVO(skillId);
				// Skills missing from the skill table are skipped, so the text may list zero, one
				// or two skills.
				if (skill != null)
					txt += "[00ccfc]" + skill.skillName + "：[-]" + skill.description + "\n";
			}
			txtDesc.text = txt + "合成需要碎片：" + cpet.compoundNeedCounts;
		}
	}
}
