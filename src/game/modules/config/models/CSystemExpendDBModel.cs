/*
 * Parses rows into CSystemExpendVO objects by overriding the generic converter, then serves them
 * by id, returning null when the id is missing.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CSystemExpendDBModel : DBModel
    {
        public CSystemExpendDBModel()
        {
        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CSystemExpendVO>(objData);
        }


        public CSystemExpendVO getCSystemExpendVO(int id)
        {
            return getById(id) as CSystemExpendVO;
        }
    }
}
