/*
 * Config table for CPrimaryAttrVO: _objToVO passes CPrimaryAttrVO to the base whatever T is, and
 * getCPrimaryAttrVO casts getById(id) with as, null otherwise.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CPrimaryAttrDBModel : DBModel
    {
        public CPrimaryAttrDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CPrimaryAttrVO>(objData);
        }

        public CPrimaryAttrVO getCPrimaryAttrVO(int id)
        {
            return getById(id) as CPrimaryAttrVO;
        }
    }
}
