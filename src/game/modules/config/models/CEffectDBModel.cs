/*
 * Table model that InitDBListCommand resolves for key CEffect; rows convert as CEffectVO, and
 * getCEffectVO returns null for other types.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CEffectDBModel : DBModel
    {
        public CEffectDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CEffectVO>(objData);
        }

        public CEffectVO getCEffectVO(int id)
        {
            return getById(id) as CEffectVO;
        }
    }
}
