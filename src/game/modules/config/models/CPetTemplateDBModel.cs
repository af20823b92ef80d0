/*
 * Table model that InitDBListCommand resolves for key CPetTemplate; rows convert as
 * CPetTemplateVO, and getCPetTemplateVO returns null for other types.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CPetTemplateDBModel : DBModel
    {
        public CPetTemplateDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CPetTemplateVO>(objData);
        }

        public CPetTemplateVO getCPetTemplateVO(int id)
        {
            return getById(id) as CPetTemplateVO;
        }
    }
}
