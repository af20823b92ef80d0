/*
 * Table model that InitDBListCommand resolves for key CFightTower; rows convert as CFightTowerVO,
 * and getCFightTowerVO returns null for other types.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CFightTowerDBModel : DBModel
    {
        public CFightTowerDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CFightTowerVO>(objData);
        }

        public CFightTowerVO getCFightTowerVO(int id)
        {
            return getById(id) as CFightTowerVO;
        }
    }
}
