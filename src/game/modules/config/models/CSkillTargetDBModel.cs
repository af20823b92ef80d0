/*
 * Parses its table into CSkillTargetVO records through the base _objToVO with a fixed type;
 * getCSkillTargetVO returns null for an unknown id or a record of another type.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CSkillTargetDBModel : DBModel
    {
        public CSkillTargetDBModel()
        {
        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CSkillTargetVO>(objData);
        }


        public CSkillTargetVO getCSkillTargetVO(int id)
        {
            return getById(id) as CSkillTargetVO;
        }
    }
}
