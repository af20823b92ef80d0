/*
 * Config table for CHelpVO: _objToVO passes CHelpVO to the base whatever T is, and getCHelpVO
 * gives null on a type mismatch.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CHelpDBModel : DBModel
    {
        public CHelpDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CHelpVO>(objData);
        }

        public CHelpVO getCHelpVO(int id)
        {
            return getById(id) as CHelpVO;
        }
    }
}
