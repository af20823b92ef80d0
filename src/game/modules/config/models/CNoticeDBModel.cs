/*
 * Config table for CNoticeVO: _objToVO passes CNoticeVO to the base whatever T is, and
 * getCNoticeVO casts with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CNoticeDBModel : DBModel
    {
        public CNoticeDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CNoticeVO>(objData);
        }

        public CNoticeVO getCNoticeVO(int id)
        {
            return getById(id) as CNoticeVO;
        }
    }
}
