/*
 * Table model that InitDBListCommand resolves for key CGuildDinner; rows convert as
 * CGuildDinnerVO, and getCGuildDinnerVO returns null for other types.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CGuildDinnerDBModel : DBModel
    {
        public CGuildDinnerDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CGuildDinnerVO>(objData);
        }

        public CGuildDinnerVO getCGuildDinnerVO(int id)
        {
            return getById(id) as CGuildDinnerVO;
        }
    }
}
