/*
 * One row of the exchange list: GhostExchangeWindow pairs a pet template with the number of its
 * compound item the bag holds.
 */
using game.modules.config.models.dbvo;

namespace game.modules.ghost.model.vo
{
	//------------------------------------------------------------
	//<T>可兑换的元神：元神配置与背包中合成道具（compoundNeedItem）的数量。</T>
	//------------------------------------------------------------
	public class GhostExchangeItemVO
	{
		public CPetTemplateVO cpet;
		public int counts;
	}
}
