/*
 * Builds CSkillVO records from the parsed table by fixing the type in _objToVO, and returns one by
 * id, or null when absent.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CSkillDBModel : DBModel
    {
        public CSkillDBModel()
        {
        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CSkillVO>(objData);
        }


        public CSkillVO getCSkillVO(int id)
        {
            return getById(id) as CSkillVO;
        }
    }
}
