/*
 * Config table for CBaptizeExpendVO: _objToVO passes CBaptizeExpendVO to the base whatever T is,
 * and getCBaptizeExpendVO casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CBaptizeExpendDBModel : DBModel
    {
        public CBaptizeExpendDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CBaptizeExpendVO>(objData);
        }

        public CBaptizeExpendVO getCBaptizeExpendVO(int id)
        {
            return getById(id) as CBaptizeExpendVO;
        }
    }
}
