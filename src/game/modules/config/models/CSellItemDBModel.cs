/*
 * Config table for CSellItemVO: _objToVO passes CSellItemVO to the base whatever T is, and
 * getCSellItemVO casts with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CSellItemDBModel : DBModel
    {
        public CSellItemDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CSellItemVO>(objData);
        }

        public CSellItemVO getCSellItemVO(int id)
        {
            return getById(id) as CSellItemVO;
        }
    }
}
