/*
 * Table model that InitDBListCommand resolves for key CMineLevel; rows convert as CMineLevelVO,
 * and getCMineLevelVO returns null for other types.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CMineLevelDBModel : DBModel
    {
        public CMineLevelDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CMineLevelVO>(objData);
        }

        public CMineLevelVO getCMineLevelVO(int id)
        {
            return getById(id) as CMineLevelVO;
        }
    }
}
