/*
 * Config table for CItemVO: _objToVO passes CItemVO to the base whatever T is, and getCItemVO
 * gives null on a type mismatch.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CItemDBModel : DBModel
    {
        public CItemDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CItemVO>(objData);
        }

        public CItemVO getCItemVO(int id)
        {
            return getById(id) as CItemVO;
        }
    }
}
