/*
 * Holds its table as CWingTempleteVO records by forcing that type in the base converter;
 * getCWingTempleteVO returns null when the id is not present.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CWingTempleteDBModel : DBModel
    {
        public CWingTempleteDBModel()
        {
        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CWingTempleteVO>(objData);
        }


        public CWingTempleteVO getCWingTempleteVO(int id)
        {
            return getById(id) as CWingTempleteVO;
        }
    }
}
