/*
 * Table model that InitDBListCommand resolves for key CItemQuality; rows convert as
 * CItemQualityVO, and getCItemQualityVO returns null for other types.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CItemQualityDBModel : DBModel
    {
        public CItemQualityDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CItemQualityVO>(objData);
        }

        public CItemQualityVO getCItemQualityVO(int id)
        {
            return getById(id) as CItemQualityVO;
        }
    }
}
