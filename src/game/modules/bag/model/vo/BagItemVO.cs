/*
 * Pairs one server item record with its equipment template, the display text of its main property,
 * and where the item is held.
 */
using game.service.data;
using game.modules.config.models.dbvo;

namespace  game.modules.bag.model.vo
{
	public class BagItemVO    {
				
		public int position;//这个装备在角色装备位置!
		public EquipDataType dataType;      
		public SturctItemInfo info;        
		public CEquipmentVO cdata;   
		public string mainPropDesc;    
		public enum EquipDataType{
			BAG=0,
			ROLE=1,
			PET=2,
			OTHER_ROLE=3
				}
		public BagItemVO ()
		{
		}
	}
}
