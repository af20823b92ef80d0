/*
 * Main bag window with two tabs, equipment and other items, feeding one scrolling grid from the
 * bag model. Start wires the tab toggle, the quality filter list, the fast-sell and extend
 * buttons, and data bindings on allItems and PackSize. Every change goes through onTypeChanged,
 * which picks the grid's data source and the filter's visibility from the toggle, then rewrites
 * the size label as equipment count over capacity. _arrangeItems places grid cells in four
 * columns. dispose removes both model bindings registered in Start.
 */
using game.modules.bag.model;
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.mvc;

namespace game.modules.bag.views
{
    public class BagWindow : WExclusionaryWindow
    {
        private WDynamicList m_list;

        private BagModel m_bagmodel;

        /// <summary>
        /// Equipment tab toggle; its value decides between the filtered equipment view and the full
        /// item list.
        /// </summary>
        private UIToggle m_toggEquipType;

        /// <summary>
        /// Quality filter list, shown only on the equipment tab; entry 0 is the default filter.
        /// </summary>
        private WList m_listBn;

        public BagWindow()
        {
        }

        protected override void Start()
        {
            base.Start();
            m_toggEquipType = getChildComponentByName<UIToggle>("tabEquip");
            EventDelegate.Add(m_toggEquipType.onChange, new EventDelegate.Callback(onTypeChanged));

            m_bagmodel = mvcCharge.fetchModel<BagModel>();
    
            m_list = getChildComponentByName<WDynamicList>("listBag");
            m_list.setArrangeMethod(_arrangeItems);

            m_bagmodel.addDataBinding(_onBagData, "allItems");

            _addListeners();

            // At first only the capacity is shown here; later refreshes write "equipment
            // count/capacity" into the same label.
            getChildComponentByName<UILabel>("Bottom/txtSize").text = m_bagmodel.PackSize + string.Empty;

             _callLater(_onBagData);
       
            m_listBn = getChildComponentByName<WList>("Bottom/listBn");
            m_listBn.selectedIndex = 0;
            // Selecting a filter entry reloads the grid with getEquipsForBag for that entry's
            // index.
            m_listBn.addItemSelectedListener(_onQualitySelected);

            m_bagmodel.addDataBinding(_onSizeChanged, "PackSize");
        }

        private void _onSizeChanged(object objData)
        {
            getChildComponentByName<UILabel>("Bottom/txtSize").text = m_bagmodel.allEquips.Count + "/" + m_bagmodel.PackSize + string.Empty;
        }

        private void _onQualitySelected(WListItem it)
        {
            m_list.setDataSource(m_bagmodel.getEquipsForBag(it.index).ToArray());
        }

        private void _addListeners()
        {
            addClickListener(getChildObjectByName("Bottom/bnExtBag"), _onExtClick);

            addClickListener(getChildObjectByName("Bottom/bnFastSell"), _onFastSellClick);
        }

        /// <summary>
        /// Ignored until the grid exists and while the window is hidden, so model updates do not
        /// rebuild an unseen list.
        /// </summary>
        private void _onBagData(object objData)
        {
            if (m_list == null || !visible)
                return;

            onTypeChanged();
        }

        public void onTypeChanged()
        {
            if (m_toggEquipType.value)    //装备
            {
                m_listBn.visible = true;
                // When the filter already sits on entry 0, the grid is loaded here. Otherwise the
                // filter is reset to entry 0 rather than loading the grid directly.
                if (m_listBn.selectedIndex == 0)
                {
                    m_list.setDataSource(m_bagmodel.getEquipsForBag(0).ToArray());
                }
                else
                {
                    m_listBn.selectedIndex = 0;
                }
                getChildComponentByName<UILabel>("Bottom/txtSize").text = m_bagmodel.allEquips.Count + "/" + m_bagmodel.PackSize + string.Empty;
            }
            else  
            {
                m_listBn.visible = false;
                m_list.setDataSource(m_bagmodel.allItems.ToArray());
                getChildComponentByName<UILabel>("Bottom/txtSize").text = m_bagmodel.allEquips.Count + "/" + m_bagmodel.PackSize + string.Empty;
            }
        }

        private void _onFastSellClick(GameObject go)
        {
            BagFastSellWindow win = (BagFastSellWindow)mvcCharge.fetchView("BagFastSellUI");
            win.show();
        }

        private void _onExtClick(GameObject go)
        {
            ExtBagWindow win = (ExtBagWindow)mvcCharge.fetchView("ExtBagUI");
            win.show();
        }

        private void _onCloseWindowClick(GameObject go)
        {
            hide();
        }

        /// <summary>
        /// Maps a cell index to its position in a four-column grid with 150-unit columns and
        /// 180-unit rows that go downward. For example, i = 6 gives row 1 and column 2, so the cell
        /// sits at (300 + itemOffsetX, -180 + itemOffsetY).
        /// </summary>
        private Vector2 _arrangeItems(int i)
        {
            Vector2 pos =new Vector2();
            int dv = i / 4;
            int ys = i % 4;
            pos.x = ys * 150 + m_list.itemOffsetX;
            pos.y = -dv * 180 + m_list.itemOffsetY;
            return pos;
        }

        public override void dispose()
        {
            m_list = null;
            // These bindings match the ones added in Start; both must be removed before the base
            // dispose.
            m_bagmodel.removeDataBinding(_onSizeChanged, "PackSize");
            m_bagmodel.removeDataBinding(_onBagData, "allItems");
            m_toggEquipType = null;
            m_toggEquipType = null;
            base.dispose();
        }
    }
}
