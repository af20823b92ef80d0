/*
 * Builds CTeamFightVO records from its parsed table by fixing the type in _objToVO, and looks them
 * up by id, or null when absent.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CTeamFightDBModel : DBModel
    {
        public CTeamFightDBModel()
        {
        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CTeamFightVO>(objData);
        }


        public CTeamFightVO getCTeamFightVO(int id)
        {
            return getById(id) as CTeamFightVO;
        }
    }
}
