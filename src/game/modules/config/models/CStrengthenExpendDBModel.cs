/*
 * Fills the base record map with CStrengthenExpendVO objects by overriding _objToVO, and casts
 * lookups by id back to that type, giving null when missing.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CStrengthenExpendDBModel : DBModel
    {
        public CStrengthenExpendDBModel()
        {
        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CStrengthenExpendVO>(objData);
        }


        public CStrengthenExpendVO getCStrengthenExpendVO(int id)
        {
            return getById(id) as CStrengthenExpendVO;
        }
    }
}
