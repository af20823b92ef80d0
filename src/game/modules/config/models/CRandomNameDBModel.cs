/*
 * Table model that InitDBListCommand resolves for key CRandomName; rows convert as CRandomNameVO,
 * and getCRandomNameVO returns null for other types.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CRandomNameDBModel : DBModel
    {
        public CRandomNameDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CRandomNameVO>(objData);
        }

        public CRandomNameVO getCRandomNameVO(int id)
        {
            return getById(id) as CRandomNameVO;
        }
    }
}
