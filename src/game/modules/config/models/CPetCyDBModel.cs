/*
 * Config table for CPetCyVO: _objToVO passes CPetCyVO to the base whatever T is, and getCPetCyVO
 * gives null on a type mismatch.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CPetCyDBModel : DBModel
    {
        public CPetCyDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CPetCyVO>(objData);
        }

        public CPetCyVO getCPetCyVO(int id)
        {
            return getById(id) as CPetCyVO;
        }
    }
}
