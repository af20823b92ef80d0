/*
 * Config table for CEventGroupVO: _objToVO passes CEventGroupVO to the base whatever T is, and
 * getCEventGroupVO casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CEventGroupDBModel : DBModel
    {
        public CEventGroupDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CEventGroupVO>(objData);
        }

        public CEventGroupVO getCEventGroupVO(int id)
        {
            return getById(id) as CEventGroupVO;
        }
    }
}
