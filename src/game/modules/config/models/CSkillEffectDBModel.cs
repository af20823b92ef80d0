/*
 * Stores each row of its table as a CSkillEffectVO, because _objToVO ignores T and passes that
 * type, and fetches rows by id, or null if missing.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CSkillEffectDBModel : DBModel
    {
        public CSkillEffectDBModel()
        {
        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CSkillEffectVO>(objData);
        }


        public CSkillEffectVO getCSkillEffectVO(int id)
        {
            return getById(id) as CSkillEffectVO;
        }
    }
}
