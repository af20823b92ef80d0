/*
 * Config table for CRoleUpgradeExpVO: _objToVO passes CRoleUpgradeExpVO to the base whatever T is,
 * and the getter casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CRoleUpgradeExpDBModel : DBModel
    {
        public CRoleUpgradeExpDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CRoleUpgradeExpVO>(objData);
        }

        public CRoleUpgradeExpVO getCRoleUpgradeExpVO(int id)
        {
            return getById(id) as CRoleUpgradeExpVO;
        }
    }
}
