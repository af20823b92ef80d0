/*
 * Table model that InitDBListCommand resolves for key CBattleTime; rows convert as CBattleTimeVO,
 * and getCBattleTimeVO returns null for other types.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CBattleTimeDBModel : DBModel
    {
        public CBattleTimeDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CBattleTimeVO>(objData);
        }

        public CBattleTimeVO getCBattleTimeVO(int id)
        {
            return getById(id) as CBattleTimeVO;
        }
    }
}
