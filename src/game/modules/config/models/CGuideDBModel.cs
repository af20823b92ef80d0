/*
 * Config table for CGuideVO: _objToVO passes CGuideVO to the base whatever T is, and getCGuideVO
 * gives null on a type mismatch.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CGuideDBModel : DBModel
    {
        public CGuideDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CGuideVO>(objData);
        }

        public CGuideVO getCGuideVO(int id)
        {
            return getById(id) as CGuideVO;
        }
    }
}
