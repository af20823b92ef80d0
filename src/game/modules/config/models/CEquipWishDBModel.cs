/*
 * Config table for CEquipWishVO: _objToVO passes CEquipWishVO to the base whatever T is, and
 * getCEquipWishVO casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CEquipWishDBModel : DBModel
    {
        public CEquipWishDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CEquipWishVO>(objData);
        }

        public CEquipWishVO getCEquipWishVO(int id)
        {
            return getById(id) as CEquipWishVO;
        }
    }
}
