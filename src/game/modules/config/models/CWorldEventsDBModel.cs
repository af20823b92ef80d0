/*
 * Parses each entry into a CWorldEventsVO, ignoring the type that parse passes, and returns
 * records by integer id, with null for unknown ids.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CWorldEventsDBModel : DBModel
    {
        public CWorldEventsDBModel()
        {
        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CWorldEventsVO>(objData);
        }


        public CWorldEventsVO getCWorldEventsVO(int id)
        {
            return getById(id) as CWorldEventsVO;
        }
    }
}
