/*
 * Config table for CMapVO: _objToVO passes CMapVO to the base whatever T is, and getCMapVO gives
 * null on a type mismatch.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CMapDBModel : DBModel
    {
        public CMapDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CMapVO>(objData);
        }

        public CMapVO getCMapVO(int id)
        {
            return getById(id) as CMapVO;
        }
    }
}
