/*
 * Config table for CSkillBuffVO: _objToVO passes CSkillBuffVO to the base whatever T is, and
 * getCSkillBuffVO casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CSkillBuffDBModel : DBModel
    {
        public CSkillBuffDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CSkillBuffVO>(objData);
        }

        public CSkillBuffVO getCSkillBuffVO(int id)
        {
            return getById(id) as CSkillBuffVO;
        }
    }
}
