/*
 * Maps each table row to a CUserCyVO through _objToVO and returns it by id, or null for an unknown
 * id.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CUserCyDBModel : DBModel
    {
        public CUserCyDBModel()
        {
        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CUserCyVO>(objData);
        }


        public CUserCyVO getCUserCyVO(int id)
        {
            return getById(id) as CUserCyVO;
        }
    }
}
