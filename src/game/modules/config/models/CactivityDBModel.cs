/*
 * Turns table rows into CactivityVO records through the overridden converter and looks them up by
 * id, or null when absent.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CactivityDBModel : DBModel
    {
        public CactivityDBModel()
        {
        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CactivityVO>(objData);
        }


        public CactivityVO getCactivityVO(int id)
        {
            return getById(id) as CactivityVO;
        }
    }
}
