/*
 * Config table for CGodBeastItemExpVO: _objToVO passes CGodBeastItemExpVO to the base whatever T
 * is, and the getter casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CGodBeastItemExpDBModel : DBModel
    {
        public CGodBeastItemExpDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CGodBeastItemExpVO>(objData);
        }

        public CGodBeastItemExpVO getCGodBeastItemExpVO(int id)
        {
            return getById(id) as CGodBeastItemExpVO;
        }
    }
}
