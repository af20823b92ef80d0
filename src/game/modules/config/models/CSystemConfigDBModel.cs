/*
 * Keeps its table as CSystemConfigVO records by forcing that type in _objToVO, and returns a
 * record by integer id, or null if absent.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CSystemConfigDBModel : DBModel
    {
        public CSystemConfigDBModel()
        {
        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CSystemConfigVO>(objData);
        }


        public CSystemConfigVO getCSystemConfigVO(int id)
        {
            return getById(id) as CSystemConfigVO;
        }
    }
}
