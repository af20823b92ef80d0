/*
 * Config table for CRoleVO: _objToVO passes CRoleVO to the base whatever T is, and getCRoleVO
 * gives null on a type mismatch.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CRoleDBModel : DBModel
    {
        public CRoleDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CRoleVO>(objData);
        }

        public CRoleVO getCRoleVO(int id)
        {
            return getById(id) as CRoleVO;
        }
    }
}
