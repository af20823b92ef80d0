/*
 * Config table for CSellGroupVO: _objToVO passes CSellGroupVO to the base whatever T is, and
 * getCSellGroupVO casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CSellGroupDBModel : DBModel
    {
        public CSellGroupDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CSellGroupVO>(objData);
        }

        public CSellGroupVO getCSellGroupVO(int id)
        {
            return getById(id) as CSellGroupVO;
        }
    }
}
