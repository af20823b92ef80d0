/*
 * Table model that InitDBListCommand resolves for key CGodProperty; rows convert as
 * CGodPropertyVO, and getCGodPropertyVO returns null for other types.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CGodPropertyDBModel : DBModel
    {
        public CGodPropertyDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CGodPropertyVO>(objData);
        }

        public CGodPropertyVO getCGodPropertyVO(int id)
        {
            return getById(id) as CGodPropertyVO;
        }
    }
}
