/*
 * Config table for CMiningTempleteVO: _objToVO passes CMiningTempleteVO to the base whatever T is,
 * and the getter casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CMiningTempleteDBModel : DBModel
    {
        public CMiningTempleteDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CMiningTempleteVO>(objData);
        }

        public CMiningTempleteVO getCMiningTempleteVO(int id)
        {
            return getById(id) as CMiningTempleteVO;
        }
    }
}
