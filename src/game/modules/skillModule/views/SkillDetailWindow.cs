/*
 * A popup on the top layer that shows one SkillForPaneVO: the skill name, a per-level effect list
 * coloured by whether each level is reached, and the current and next effect texts. show expects
 * param to be a SkillForPaneVO and reads cSkillVO without a null check.
 */
using game.modules.skillModule.model;
using UnityEngine;
using teltabex.assistants.ui.layers;
using teltabex.mvc;

namespace game.modules.skillModule.views{
    class SkillDetailWindow : WWindow{
        public SkillDetailWindow() {
        }

        override protected void Awake() {
            base.Awake();
        }

        override protected void _addToDisplay() {
            TopLayer.Instance.add(gameObject);
        }

        override public void show(object param = null) {            
            base.show(param);

            var vo = (SkillForPaneVO)param;

            getChildComponentByName<UILabel>("txtName").text = vo.cSkillVO.skillName;

            string desc = string.Empty;
            // description_def is split on '_' and '|' into alternating level and text tokens, and
            // each loop pass consumes two of them through the i++ inside the body. For example,
            // "1_a|5_b" becomes ["1","a","5","b"], which gives a line for level 1 and a line for
            // level 5. A level token that is not a number makes int.Parse throw.
            string[] strSkillDefEffect = vo.cSkillVO.description_def.Split('_', '|');
            for (int i = 0; i < strSkillDefEffect.Length; i++)
            {
                int lv = int.Parse(strSkillDefEffect[i++]);
                // Levels above the current skill level are greyed. When the skill is not learned,
                // every level is greyed.
                if (vo.cCurrentLevelVO == null || lv > vo.cCurrentLevelVO.skillLevel)
                {
                    desc += "[999999]" + lv + "级：";
                    desc += strSkillDefEffect[i] + "[-]";
                }
                else
                {
                    desc += "[1FC100]" + lv + "级：";
                    desc += strSkillDefEffect[i] + "[-]";
                }
                // Here i points at the text token, so every pair except the last is followed by a
                // newline.
                if (i < strSkillDefEffect.Length - 1)
                    desc += "\n";
            }
            getChildComponentByName<UILabel>("txtSkillDefEffect").text = desc;

            if (vo.cCurrentLevelVO == null)
                getChildComponentByName<UILabel>("txtSkillEffect").text = vo.cSkillVO.description;
            else
                getChildComponentByName<UILabel>("txtSkillEffect").text = vo.cCurrentLevelVO.skillEffectDesc;

            // With no next-level row, the text tells apart a skill that is not learned (no current
            // row either) from one already at maximum level.
            if (vo.cNextLevelVO == null)
            {
                if (vo.cCurrentLevelVO == null)
                    getChildComponentByName<UILabel>("txtSkillNextEffect").text = "本技能未开启！";
                else
                    getChildComponentByName<UILabel>("txtSkillNextEffect").text = "已经到达最高等级！";
            }
            else
                getChildComponentByName<UILabel>("txtSkillNextEffect").text = vo.cNextLevelVO.skillEffectDesc;
        }

        private void onClose(GameObject go)
        {
            hide();
        }
    }
}
