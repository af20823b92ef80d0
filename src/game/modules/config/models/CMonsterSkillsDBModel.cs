/*
 * Config table for CMonsterSkillsVO: _objToVO passes CMonsterSkillsVO to the base whatever T is,
 * and the getter casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CMonsterSkillsDBModel : DBModel
    {
        public CMonsterSkillsDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CMonsterSkillsVO>(objData);
        }

        public CMonsterSkillsVO getCMonsterSkillsVO(int id)
        {
            return getById(id) as CMonsterSkillsVO;
        }
    }
}
