/*
 * Shows one mining-bomb entry with its item icon, name and the count held in the bag. Clicking the
 * icon uses a bomb when one is held. Before the bomb request it detaches the DigMineWindow's
 * RefreshZhanDan listener from the bag's "allItems" binding. SetZhaDanCout later re-reads the
 * count, reattaches that listener and asks for fresh bag info, so the two calls are meant to run
 * in that order.
 */
using game.common.utils;
using game.modules.bag.model;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.digMine.model;
using game.modules.digMine.model.vo;
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.display;

namespace game.modules.digMine.views.coms
{
    public class DigMineZhanDanCell : WListItem
    {

        public UISprite mIcon;
        public UILabel mCout;
        public UILabel mName;

        private CMiningBombDBModel mCMiningBombDBModel;
        private DigMineModel mDigMineModel;
        private CEquipmentDBModel mItemModel;
        private BagModel mBagModel;
        /// <summary>
        /// Bomb config of the row, kept so that clicks and SetZhaDanCout can reach its id and item
        /// template.
        /// </summary>
        private CMiningBombVO mData;
        private int m_nCounts;

        public DigMineZhanDanCell()
        {


        }

        protected override void Awake()
        {
            base.Awake();
            mCMiningBombDBModel = mvcCharge.fetchModel<CMiningBombDBModel>();
            mDigMineModel = mvcCharge.fetchModel<DigMineModel>();
            mItemModel = mvcCharge.fetchModel<CEquipmentDBModel>();
            mBagModel = mvcCharge.fetchModel<BagModel>();
        }

        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            // The bomb config supplies the item template used for both the display data and the
            // bag count.
            CMiningBombVO mdata = objParam as CMiningBombVO;
            mData = mdata;
            CEquipmentVO itemdata = mItemModel.getCEquipmentVO(mdata.itemTempletId);

            mIcon.spriteName = itemdata.icon;
            mName.text = itemdata.name;
            m_nCounts = mBagModel.getItemCounts(mdata.itemTempletId);
            mCout.text = "x" + m_nCounts;

        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            // Marks the cell selected before base handling, for any click on the cell.
            selected = true;
            base.onTargetClick(objTarget);
            if (objTarget.gameObject == mIcon.gameObject)
            {
                // A count of zero only shows a not-enough-bombs popup and sends nothing.
                if (m_nCounts > 0)
                {
                    DigMineWindow view = mvcCharge.fetchView("DigMineWindow") as DigMineWindow;
                    // While detached, "allItems" updates do not reach the window's RefreshZhanDan.
                    mvcCharge.fetchModel<game.modules.bag.model.BagModel>().removeDataBinding(view.RefreshZhanDan, "allItems");
                    mDigMineModel.request_MsgBombMineData(mData.id);
                }
                else
                {
                    PopUpTextManager.getInstance().add("炸弹数量不够！");
                }
            }
        }

        /// <summary>
        /// Needs mData from an earlier _updateUI. It refreshes this cell's count, reattaches the
        /// window listener, then requests bag data, which can drive that listener.
        /// </summary>
        public void SetZhaDanCout()
        {
            m_nCounts = mBagModel.getItemCounts(mData.itemTempletId);
            mCout.text = "x" + m_nCounts ;
            DigMineWindow view = mvcCharge.fetchView("DigMineWindow") as DigMineWindow;
            mvcCharge.fetchModel<game.modules.bag.model.BagModel>().addDataBinding(view.RefreshZhanDan, "allItems");
            mvcCharge.fetchModel<game.modules.bag.model.BagModel>().requestBagInfo();
        }

    }
}
