/*
 * Config table for CMiningBombVO: _objToVO passes CMiningBombVO to the base whatever T is, and
 * getCMiningBombVO casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CMiningBombDBModel : DBModel
    {
        public CMiningBombDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CMiningBombVO>(objData);
        }

        public CMiningBombVO getCMiningBombVO(int id)
        {
            return getById(id) as CMiningBombVO;
        }
    }
}
