/*
 * Bag-extension dialog that shows the current bag capacity and the capacity after one more
 * purchase. show fetches the bag model, fills the labels and binds Refresh to PackSize so the
 * labels follow later changes. The bnExt button opens a gold-cost confirmation window, and that
 * window's confirm callback sends the extension request to the model. dispose drops the PackSize
 * binding.
 */
using game.modules.bag.model;
using game.modules.store.views;
using UnityEngine;
using teltabex.display;
using teltabex.mvc;
using teltabex.vo;

namespace game.modules.bag.views
{
    public class ExtBagWindow : WWindow
    {
        private BagModel mBagModel;

        public ExtBagWindow()
        {
        }

        public override void show(object param = null)
        {
            base.show(param);
            mBagModel = mvcCharge.fetchModel<BagModel>();
            Refresh(mBagModel.PackSize);
            mBagModel.addDataBinding(Refresh, "PackSize");
        }
 
        private void Refresh(object param)
        {
            this.getChildComponentByName<UILabel>("txtCrtSize").text = mBagModel.PackSize.ToString();
            // The next size is the current size plus 10, capped at 200. For example, 185 shows
            // 195, while 195 shows 200 instead of 205.
            this.getChildComponentByName<UILabel>("txtNextSize").text = (mBagModel.PackSize + 10 > 200 ? 200 : mBagModel.PackSize + 10).ToString();
        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            if (objTarget.name == "bnExt")
            {
                // The confirmation window gets delegates for its message text and its confirm
                // action. The extension request is sent only from the confirm delegate, not from
                // this click.
                ExpendGoldTipWindow.Data te = new ExpendGoldTipWindow.Data();
                te.mContentFun = () =>
                {
                    return "你确定要花费100元宝来扩充10个背包格子吗？";
                };
                te.mSureFunl = () =>
                {
                    mBagModel.request_MsgExtendPackageData();
                };
                // Ties this prompt to the bag-grid purchase type in the confirmation window's
                // remembered choices.
                te.rememberkey = ExpendGoldTipWindow.DataType.Buy_BagGrid;
                sendCommand<teltabex.commands.OpenWindowCommand>(new WindowVO("ExpendGoldTipWindow", te));
            }
        }

        public override void dispose()
        {
            base.dispose();
            mBagModel.removeDataBinding(Refresh, "PackSize");
        }
    }
}
