/*
 * Config table for CEnergySystemVO: _objToVO passes CEnergySystemVO to the base whatever T is, and
 * getCEnergySystemVO casts getById(id), null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CEnergySystemDBModel : DBModel
    {
        public CEnergySystemDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CEnergySystemVO>(objData);
        }

        public CEnergySystemVO getCEnergySystemVO(int id)
        {
            return getById(id) as CEnergySystemVO;
        }
    }
}
