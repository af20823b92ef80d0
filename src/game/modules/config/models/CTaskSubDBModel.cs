/*
 * Stores table rows as CTaskSubVO records through the base converter with a fixed type, and
 * returns one by id, or null.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CTaskSubDBModel : DBModel
    {
        public CTaskSubDBModel()
        {
        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CTaskSubVO>(objData);
        }


        public CTaskSubVO getCTaskSubVO(int id)
        {
            return getById(id) as CTaskSubVO;
        }
    }
}
