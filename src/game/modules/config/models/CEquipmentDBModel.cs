/*
 * Table model that InitDBListCommand resolves for key CEquipment; rows convert as CEquipmentVO,
 * and getCEquipmentVO returns null for other types.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CEquipmentDBModel : DBModel
    {
        public CEquipmentDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CEquipmentVO>(objData);
        }

        public CEquipmentVO getCEquipmentVO(int id)
        {
            return getById(id) as CEquipmentVO;
        }
    }
}
