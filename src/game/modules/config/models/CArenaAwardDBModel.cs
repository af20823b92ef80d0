/*
 * Table model that InitDBListCommand resolves for key CArenaAward; rows convert as CArenaAwardVO,
 * and getCArenaAwardVO returns null for other types.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CArenaAwardDBModel : DBModel
    {
        public CArenaAwardDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CArenaAwardVO>(objData);
        }

        public CArenaAwardVO getCArenaAwardVO(int id)
        {
            return getById(id) as CArenaAwardVO;
        }
    }
}
