/*
 * Holds one skill entry for the skill panels: server skill info, config row, current and next
 * upgrade rows, a type code and a display position.
 */
using game.modules.config.models.dbvo;
using game.service.data;

namespace game.modules.skillModule.model {
    public class SkillForPaneVO {
        public int type;

        public StructSkillInfo skill;

        public int sort;

        public CSkillVO cSkillVO;

        public CSkillUpgradeVO cCurrentLevelVO;

        public CSkillUpgradeVO cNextLevelVO;

        public SkillForPaneVO() {
        }
    }
}
