/*
 * Config table for CItemStrengthenVO: _objToVO passes CItemStrengthenVO to the base whatever T is,
 * and the getter casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CItemStrengthenDBModel : DBModel
    {
        public CItemStrengthenDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CItemStrengthenVO>(objData);
        }

        public CItemStrengthenVO getCItemStrengthenVO(int id)
        {
            return getById(id) as CItemStrengthenVO;
        }
    }
}
