/*
 * Shows how many low-grade bag equipment pieces can be fast-sold at each quality, and sells one
 * quality group on a button click. Start groups the model's equipment into four lists keyed by
 * quality 1 to 4. It writes each list's count into a label coloured for that quality.
 * onTargetClick maps the clicked button to one of those lists and hands the whole list to the bag
 * model's sale request. The lists are filled only in Start, so a sale uses the grouping taken at
 * that point.
 */
using game.common.utils;
using game.modules.bag.model;
using game.modules.bag.model.vo;
using System;
using System.Collections.Generic;
using UnityEngine;
using teltabex.assistants.ui.layers;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.bag.views
{
    public class BagFastSellWindow :WWindow
    {
        public UILabel txtNum1;

        public UILabel txtNum2;

        public UILabel txtNum3;

        public UILabel txtNum4;
        
        /// <summary>
        /// Equipment that may be fast-sold, keyed by quality; keys 1 to 4 are always present after
        /// Start.
        /// </summary>
        private Dictionary<int, List<BagItemVO>> m_dicItems;

        private BagModel m_bagModel;

        public BagFastSellWindow()
        {
        }

        protected override void _addToDisplay()
        {
            TopLayer.Instance.add(this);
        }

        protected override void Start()
        {
            base.Start();
            m_bagModel = mvcCharge.fetchModel<BagModel>();
            this.m_dicItems = new Dictionary<int, List<BagItemVO>>();
            // All four keys are created up front, so the count labels and the sell buttons can
            // index them even when a quality has no items.
            this.m_dicItems.Add(1, new List<BagItemVO>());
            this.m_dicItems.Add(2, new List<BagItemVO>());
            this.m_dicItems.Add(3, new List<BagItemVO>());
            this.m_dicItems.Add(4, new List<BagItemVO>());

            var bagList = m_bagModel.allEquips;
            foreach (var item in bagList)
            {
                if (item.info.ItemQulity < 5 && item.info.ItemGodFlg == 0)  //低于五星并且不是神装才能快速出售
                {
                    // The item's quality value is used directly as the dictionary key, so only
                    // qualities 1 to 4 have a list to go into.
                    this.m_dicItems[item.info.ItemQulity].Add(item);
                }
            }

            txtNum1.text = Utils.getRichColorTextByQuality("白色装备:" + m_dicItems[1].Count, 1);
            txtNum2.text = Utils.getRichColorTextByQuality("绿色装备:" + m_dicItems[2].Count, 2);
            txtNum3.text = Utils.getRichColorTextByQuality("蓝色装备:" + m_dicItems[3].Count, 3);
            txtNum4.text = Utils.getRichColorTextByQuality("紫色装备:" + m_dicItems[4].Count, 4);
        }
    
        /// <summary>
        /// Buttons named bnSell1 to bnSell4 pick the list with the matching quality key. Any other
        /// target name returns before the sale request and leaves the window open.
        /// </summary>
        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            List<BagItemVO> listTemp;
            switch (objTarget.name)
            {
                case "bnSell1":
                    listTemp = m_dicItems[1];
                    break;
                case "bnSell2":
                    listTemp = m_dicItems[2];
                    break;
                case "bnSell3":
                    listTemp = m_dicItems[3];
                    break;
                case "bnSell4":
                    listTemp = m_dicItems[4];
                    break;
                default:
                    return;
            }
            m_bagModel.requestSaleItems(listTemp);

            // The window closes right after the request is sent, without waiting for any reply.
            hide();
        }
    }
}
