/*
 * Config table for CActivityAwardVO: _objToVO passes CActivityAwardVO to the base whatever T is,
 * and getCActivityAwardVO casts getById(id) with as, giving null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CActivityAwardDBModel : DBModel
    {
        public CActivityAwardDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CActivityAwardVO>(objData);
        }

        public CActivityAwardVO getCActivityAwardVO(int id)
        {
            return getById(id) as CActivityAwardVO;
        }
    }
}
