/*
 * Table model that InitDBListCommand resolves for key CShenHun; rows convert as CShenHunVO, and
 * getCShenHunVO returns null for other types.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CShenHunDBModel : DBModel
    {
        public CShenHunDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CShenHunVO>(objData);
        }

        public CShenHunVO getCShenHunVO(int id)
        {
            return getById(id) as CShenHunVO;
        }
    }
}
