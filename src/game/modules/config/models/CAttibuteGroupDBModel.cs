/*
 * Config table for CAttibuteGroupVO: _objToVO passes CAttibuteGroupVO to the base whatever T is,
 * and getCAttibuteGroupVO casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CAttibuteGroupDBModel : DBModel
    {
        public CAttibuteGroupDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CAttibuteGroupVO>(objData);
        }

        public CAttibuteGroupVO getCAttibuteGroupVO(int id)
        {
            return getById(id) as CAttibuteGroupVO;
        }
    }
}
