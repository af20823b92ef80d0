/*
 * Config table for CShopVO: _objToVO passes CShopVO to the base whatever T is, and getCShopVO
 * gives null on a type mismatch.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CShopDBModel : DBModel
    {
        public CShopDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CShopVO>(objData);
        }

        public CShopVO getCShopVO(int id)
        {
            return getById(id) as CShopVO;
        }
    }
}
