/*
 * Config table for CAIUnitVO: _objToVO passes CAIUnitVO to the base conversion whatever T is, and
 * getCAIUnitVO gives null for non-matching entries.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CAIUnitDBModel : DBModel
    {
        public CAIUnitDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CAIUnitVO>(objData);
        }

        public CAIUnitVO getCAIUnitVO(int id)
        {
            return getById(id) as CAIUnitVO;
        }
    }
}
