/*
 * Data holders for item selection: a bag item with its selected flag, and the old selection,
 * candidates, needed count and callback passed to ItemSelectWindow.
 */
using game.modules.bag.model.vo;
using game.modules.equip.view;
using System.Collections.Generic;

namespace game.modules.equip.model.vo
{
    public class EquipForSelectVO
    {
        public BagItemVO itemVO;
        public bool selected;
    }

    public class SelecteItemsParams
    {
        public List<BagItemVO> oldSelection;
        public ItemSelectWindow.SelecteItemsCallback onSelected;
        public int needCounts = 1;
        public List<BagItemVO> dataSource;
    }
}
