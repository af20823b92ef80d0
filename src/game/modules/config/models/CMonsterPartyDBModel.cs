/*
 * Table model that InitDBListCommand resolves for key CMonsterParty; rows convert as
 * CMonsterPartyVO, and getCMonsterPartyVO returns null for other types.
 */
using game.modules.config.models.dbvo;

namespace game.modules.config.models
{
    public class CMonsterPartyDBModel : DBModel
    {
        public CMonsterPartyDBModel() : base()
        {

        }

        protected override void _objToVO<T>(object objData)
        {
            base._objToVO<CMonsterPartyVO>(objData);
        }

        public CMonsterPartyVO getCMonsterPartyVO(int id)
        {
            return getById(id) as CMonsterPartyVO;
        }
    }
}
