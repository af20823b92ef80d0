/*
 * Config table for CMonsterVO: _objToVO passes CMonsterVO to the base whatever T is, and
 * getCMonsterVO casts with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CMonsterDBModel : DBModel
    {
        public CMonsterDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CMonsterVO>(objData);
        }

        public CMonsterVO getCMonsterVO(int id)
        {
            return getById(id) as CMonsterVO;
        }
    }
}
