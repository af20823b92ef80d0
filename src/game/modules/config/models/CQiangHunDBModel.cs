/*
 * Config table for CQiangHunVO: _objToVO passes CQiangHunVO to the base whatever T is, and
 * getCQiangHunVO casts with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CQiangHunDBModel : DBModel
    {
        public CQiangHunDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CQiangHunVO>(objData);
        }

        public CQiangHunVO getCQiangHunVO(int id)
        {
            return getById(id) as CQiangHunVO;
        }
    }
}
