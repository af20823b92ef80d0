using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CvipDBModel : DBModel
    {
        public CvipDBModel()
        {
        }

        /// <summary>
        /// Row type fixed to CvipVO regardless of the generic argument received.
        /// </summary>
        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CvipVO>(objData);
        }


        public CvipVO getCvipVO(int id)
        {
            return getById(id) as CvipVO;
        }
    }
}
