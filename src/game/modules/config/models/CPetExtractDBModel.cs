/*
 * Table model that InitDBListCommand resolves for key CPetExtract; rows convert as CPetExtractVO,
 * and getCPetExtractVO returns null for other types.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CPetExtractDBModel : DBModel
    {
        public CPetExtractDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CPetExtractVO>(objData);
        }

        public CPetExtractVO getCPetExtractVO(int id)
        {
            return getById(id) as CPetExtractVO;
        }
    }
}
