/*
 * Config table for CGuildSkillShowVO: _objToVO passes CGuildSkillShowVO to the base whatever T is,
 * and the getter casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CGuildSkillShowDBModel : DBModel
    {
        public CGuildSkillShowDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CGuildSkillShowVO>(objData);
        }

        public CGuildSkillShowVO getCGuildSkillShowVO(int id)
        {
            return getById(id) as CGuildSkillShowVO;
        }
    }
}
