/*
 * Config table for CLootVO: _objToVO passes CLootVO to the base whatever T is, and getCLootVO
 * gives null on a type mismatch.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CLootDBModel : DBModel
    {
        public CLootDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CLootVO>(objData);
        }

        public CLootVO getCLootVO(int id)
        {
            return getById(id) as CLootVO;
        }
    }
}
