/*
 * Config table for CGodBeastVO: _objToVO passes CGodBeastVO to the base whatever T is, and
 * getCGodBeastVO casts with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CGodBeastDBModel : DBModel
    {
        public CGodBeastDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CGodBeastVO>(objData);
        }

        public CGodBeastVO getCGodBeastVO(int id)
        {
            return getById(id) as CGodBeastVO;
        }
    }
}
