using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CtaskDBModel : DBModel
    {
        public CtaskDBModel()
        {
        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CtaskVO>(objData);
        }


        /// <summary>
        /// Null if missing; the as cast yields null rather than throwing.
        /// </summary>
        public CtaskVO getCtaskVO(int id)
        {
            return getById(id) as CtaskVO;
        }
    }
}
