/*
 * Table model that InitDBListCommand resolves for key CRoleUpgrade; rows convert as
 * CRoleUpgradeVO, and getCRoleUpgradeVO returns null for other types.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CRoleUpgradeDBModel : DBModel
    {
        public CRoleUpgradeDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CRoleUpgradeVO>(objData);
        }

        public CRoleUpgradeVO getCRoleUpgradeVO(int id)
        {
            return getById(id) as CRoleUpgradeVO;
        }
    }
}
