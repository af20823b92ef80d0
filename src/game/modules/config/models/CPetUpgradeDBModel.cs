/*
 * Config table for CPetUpgradeVO: _objToVO passes CPetUpgradeVO to the base whatever T is, and
 * getCPetUpgradeVO casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CPetUpgradeDBModel : DBModel
    {
        public CPetUpgradeDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CPetUpgradeVO>(objData);
        }

        public CPetUpgradeVO getCPetUpgradeVO(int id)
        {
            return getById(id) as CPetUpgradeVO;
        }
    }
}
