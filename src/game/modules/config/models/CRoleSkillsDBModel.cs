/*
 * Config table for CRoleSkillsVO: _objToVO passes CRoleSkillsVO to the base whatever T is, and
 * getCRoleSkillsVO casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CRoleSkillsDBModel : DBModel
    {
        public CRoleSkillsDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CRoleSkillsVO>(objData);
        }

        public CRoleSkillsVO getCRoleSkillsVO(int id)
        {
            return getById(id) as CRoleSkillsVO;
        }
    }
}
