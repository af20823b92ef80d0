/*
 * Config table for CAddAttibuteGroupVO: _objToVO passes CAddAttibuteGroupVO to the base whatever T
 * is, and the getter casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CAddAttibuteGroupDBModel : DBModel
    {
        public CAddAttibuteGroupDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CAddAttibuteGroupVO>(objData);
        }

        public CAddAttibuteGroupVO getCAddAttibuteGroupVO(int id)
        {
            return getById(id) as CAddAttibuteGroupVO;
        }
    }
}
