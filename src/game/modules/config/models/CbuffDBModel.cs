/*
 * Stores its table as CbuffVO records by fixing the type in _objToVO, and returns one by id, or
 * null.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CbuffDBModel : DBModel
    {
        public CbuffDBModel()
        {
        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CbuffVO>(objData);
        }


        public CbuffVO getCbuffVO(int id)
        {
            return getById(id) as CbuffVO;
        }
    }
}
