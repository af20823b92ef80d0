/*
 * Config table for CPetExtractDropVO: _objToVO passes CPetExtractDropVO to the base whatever T is,
 * and the getter casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CPetExtractDropDBModel : DBModel
    {
        public CPetExtractDropDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CPetExtractDropVO>(objData);
        }

        public CPetExtractDropVO getCPetExtractDropVO(int id)
        {
            return getById(id) as CPetExtractDropVO;
        }
    }
}
