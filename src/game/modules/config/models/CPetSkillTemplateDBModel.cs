/*
 * Config table for CPetSkillTemplateVO: _objToVO passes CPetSkillTemplateVO to the base whatever T
 * is, and the getter casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CPetSkillTemplateDBModel : DBModel
    {
        public CPetSkillTemplateDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CPetSkillTemplateVO>(objData);
        }

        public CPetSkillTemplateVO getCPetSkillTemplateVO(int id)
        {
            return getById(id) as CPetSkillTemplateVO;
        }
    }
}
