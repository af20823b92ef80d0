/*
 * Turns each table entry into a CSkillUpgradeVO, whatever type parse asks for, and looks entries
 * up by id, yielding null when none matches.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CSkillUpgradeDBModel : DBModel
    {
        public CSkillUpgradeDBModel()
        {
        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CSkillUpgradeVO>(objData);
        }


        public CSkillUpgradeVO getCSkillUpgradeVO(int id)
        {
            return getById(id) as CSkillUpgradeVO;
        }
    }
}
