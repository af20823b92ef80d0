/*
 * Config table for CCampaginVO: _objToVO passes CCampaginVO to the base whatever T is, and
 * getCCampaginVO casts with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CCampaginDBModel : DBModel
    {
        public CCampaginDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CCampaginVO>(objData);
        }

        public CCampaginVO getCCampaginVO(int id)
        {
            return getById(id) as CCampaginVO;
        }
    }
}
