/*
 * Config table for CGuildVO: _objToVO passes CGuildVO to the base whatever T is, and getCGuildVO
 * gives null on a type mismatch.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CGuildDBModel : DBModel
    {
        public CGuildDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CGuildVO>(objData);
        }

        public CGuildVO getCGuildVO(int id)
        {
            return getById(id) as CGuildVO;
        }
    }
}
