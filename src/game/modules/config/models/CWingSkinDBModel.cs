/*
 * Converts its table into CWingSkinVO records by overriding _objToVO to pass that type, and
 * retrieves one by id, or null if missing.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CWingSkinDBModel : DBModel
    {
        public CWingSkinDBModel()
        {
        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CWingSkinVO>(objData);
        }


        public CWingSkinVO getCWingSkinVO(int id)
        {
            return getById(id) as CWingSkinVO;
        }
    }
}
