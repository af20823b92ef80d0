/*
 * Config table for CGuildSkillsVO: _objToVO passes CGuildSkillsVO to the base whatever T is, and
 * getCGuildSkillsVO casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CGuildSkillsDBModel : DBModel
    {
        public CGuildSkillsDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CGuildSkillsVO>(objData);
        }

        public CGuildSkillsVO getCGuildSkillsVO(int id)
        {
            return getById(id) as CGuildSkillsVO;
        }
    }
}
