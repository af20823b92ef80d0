/*
 * Config table for CEventInfoVO: _objToVO passes CEventInfoVO to the base whatever T is, and
 * getCEventInfoVO casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CEventInfoDBModel : DBModel
    {
        public CEventInfoDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CEventInfoVO>(objData);
        }

        public CEventInfoVO getCEventInfoVO(int id)
        {
            return getById(id) as CEventInfoVO;
        }
    }
}
