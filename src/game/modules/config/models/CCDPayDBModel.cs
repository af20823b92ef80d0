/*
 * Config table for CCDPayVO: _objToVO passes CCDPayVO to the base whatever T is, and getCCDPayVO
 * gives null on a type mismatch.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CCDPayDBModel : DBModel
    {
        public CCDPayDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CCDPayVO>(objData);
        }

        public CCDPayVO getCCDPayVO(int id)
        {
            return getById(id) as CCDPayVO;
        }
    }
}
