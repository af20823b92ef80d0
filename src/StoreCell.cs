/*
 * A list cell that shows one shop entry and starts its purchase flow. Start caches child widgets
 * by name and hooks clicks on the item icon to an item tip window. _updateUI fills the name, icon,
 * quality, price, remaining count and discount badge from a StructShopItemInfo, or hides every
 * child when given null. Clicking the child named Buy checks bag space, then opens a cost
 * confirmation window whose content and confirm callbacks are GetbuyShopTipInfo and SureDelegate.
 * Confirming asks StoreWindow to buy mViewdata.Id, so a purchase acts on whatever entry the last
 * _updateUI stored.
 */
using UnityEngine;
using teltabex.assistants.ui.comps;
using game.modules.store.model;
using teltabex.display;
using game.modules.bag.model;
using game.modules.store.model.vo;
using teltabex.vo;

public class StoreCell : WListItem
{
    private UILabel mItemName;
    private game.common.components.ItemCell mItemCell;
    private UISprite mDazhe;
    private UISprite mMoneyIcon;
    private UILabel mMoneyValue;

    private UILabel mItemCout;
    private UISprite mBuy;
    /// <summary>
    /// Entry stored by the last non-null _updateUI; onTargetClick and SureDelegate read it, so it
    /// is null until such an update has run.
    /// </summary>
    private game.service.data.StructShopItemInfo mViewdata;

    protected override void Start()
    {
        base.Start();

        mItemName = this.getChildComponentByName<UILabel>("name");
        mItemCell = this.getChildComponentByName<game.common.components.ItemCell>("ItemCell");
        mDazhe = this.getChildComponentByName<UISprite>("dazhe");
        mMoneyIcon = this.getChildComponentByName<UISprite>("MoneyIcon");
        mMoneyValue = this.getChildComponentByName<UILabel>("MoneyValue");

        // The path reaches the Label nested under the ItemCout child, not a direct child of the
        // cell.
        mItemCout = this.getChildComponentByName<UILabel>("ItemCout/Label");
        mBuy = this.getChildComponentByName<UISprite>("Buy");
        // Icon clicks go to Click_ShopItem and open the tip window; the buy button is handled
        // separately by name in onTargetClick.
        this.addClickListener(mItemCell.gameObject,Click_ShopItem);
    
    }

    protected override void _updateUI(object objParam)
    {
        base._updateUI(objParam);
        // A null entry keeps the cell itself visible but deactivates every direct child, so the
        // slot shows nothing.
        if (objParam == null)
        {
            visible = true;
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
            return;
        }

        visible = true;
        // Reactivates the children that an earlier null update may have switched off.
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
        game.service.data.StructShopItemInfo vo = objParam as game.service.data.StructShopItemInfo;
        mViewdata = vo;
        game.modules.config.models.CEquipmentDBModel cModel = mvcCharge.fetchModel<game.modules.config.models.CEquipmentDBModel>();
        game.modules.config.models.dbvo.CEquipmentVO cvo = cModel.getCEquipmentVO(vo.ItemTempletId);
        // Placeholder text with the template id, overwritten below; it remains only when the
        // equipment config has no entry, and then the rest of the cell keeps the values from any
        // earlier update.
        mItemName.text = "查不到：" + vo.ItemTempletId;
        if (cvo == null)
        {
            return;
        }
        mItemName.text = game.common.utils.Utils.getRichColorTextByQuality(cvo.name, vo.ItemQuailty);
        mItemCell.setDescription("LV."+vo.Level.ToString());
        mItemCell.setIcon(cvo.icon);
        mItemCell.setQuality(vo.ItemQuailty);
        // Quality 6 and above turns the god effect on; lower qualities turn it off explicitly, so
        // an effect set by an earlier entry does not linger.
        if (vo.ItemQuailty >= 6)
        {
            mItemCell.showGodEffect(true);
        }
        else 
        {
            mItemCell.showGodEffect(false);
        }

        // Types 0 and 1 show only the shortened price, while types 2 to 4 add a text prefix and
        // move the value label to (-70, -70). Any other type leaves the icon and the text
        // unchanged.
        if (vo.MoneyType == 0)//钻石
        {
            mMoneyIcon.spriteName = "com_YuanBao";
            mMoneyValue.text = game.common.utils.Utils.getShortNumber(vo.Price);
        }
        else if (vo.MoneyType == 1)//游戏币
        {
            mMoneyIcon.spriteName = "com_JinBi";
            mMoneyValue.text = game.common.utils.Utils.getShortNumber(vo.Price);
        }
        else if (vo.MoneyType == 2)//竞技点
        {
            mMoneyIcon.spriteName = "jingjidian";
            mMoneyValue.text = "竞技点：" + game.common.utils.Utils.getShortNumber(vo.Price);

            Vector3 vec = new Vector3(-70, -70, 0);
            mMoneyValue.transform.localPosition = vec;
        }
        else if (vo.MoneyType == 3)//熔铸值
        {
            mMoneyIcon.spriteName = "rongzhuzhi";
            mMoneyValue.text = "熔铸值：" + game.common.utils.Utils.getShortNumber(vo.Price);
            Vector3 vec = new Vector3(-70, -70, 0);
            mMoneyValue.transform.localPosition = vec;
        }
        else if (vo.MoneyType == 4)//血盟贡献
        {
            mMoneyIcon.spriteName = "gonghuigongxianzhi";
            mMoneyValue.text = "贡献值：" + game.common.utils.Utils.getShortNumber(vo.Price);
            Vector3 vec = new Vector3(-70, -70, 0);
            mMoneyValue.transform.localPosition = vec;
        }
        // Zero remaining marks the button as bought, renames it noBuy and disables its collider,
        // so the name check in onTargetClick no longer matches. A positive count restores the name
        // Buy and the collider, and a negative count changes neither.
        if (vo.RemainCounts == 0)
        {
            mBuy.spriteName = string.Empty;
            mBuy.GetComponentInChildren<UILabel>().text = "已购买";
            mBuy.name = "noBuy";
            mBuy.GetComponent<BoxCollider>().enabled = false;
        }
        else if (vo.RemainCounts > 0)
        {
            mBuy.spriteName = "com_ChangYongAnNiu";
            mBuy.GetComponentInChildren<UILabel>().text = "购买";
            mBuy.name = "Buy";
            mBuy.GetComponent<BoxCollider>().enabled = true;
        }
       
        mItemCout.text = vo.RemainCounts.ToString();

        // Only discounts 1 to 9 show the badge; 0, or 10 and above, hide it. The colour bands are
        // 1, then 2 to 5, then 6 to 9. For example, Rebate 3 gives (0x00, 0x6f, 0xc3) each divided
        // by 256.
        if (vo.Rebate > 0 && vo.Rebate < 10)
        {
            Color col = mDazhe.GetComponent<UIWidget>().color;
            if (vo.Rebate == 1)
            {
                col = new Color(181f/256f, 83f/256f, 238f/256f);
            }
            else if (vo.Rebate >= 2 && vo.Rebate <= 5)
            {
                col= new Color(0x00/256f, 0x6f/256f, 0xc3/256f);
            }
            else if (vo.Rebate >= 6 && vo.Rebate <= 9)
            {
                col = new Color(0x46/256f, 0xa8/256f, 0x0e/256f);
            }
            mDazhe.GetComponent<UIWidget>().color = col;
            // The badge text is the rebate followed by 折, so Rebate 8 shows 8折.
            mDazhe.GetComponentInChildren<UILabel>().text = (vo.Rebate) + "折";
            mDazhe.gameObject.SetActive(true);
        }
        else 
        {
            mDazhe.gameObject.SetActive(false);
        }
      

    }

    void  Click_ShopItem(GameObject obj)
    {
        // Passes the list item's data, tagged as STORE, to ItemTipWindow.
        ItemVO itemvo = new ItemVO();
        itemvo.dataType = ItemVO.ItemDataType.STORE;
        itemvo.data = data;
        sendCommand<teltabex.commands.OpenWindowCommand>(new WindowVO("ItemTipWindow", itemvo));
    }
    
    public override void onTargetClick(DisplayObject objTarget)
    {
        base.onTargetClick(objTarget);
        if (objTarget.name == "Buy")
        {
            BagModel bagModel = mvcCharge.fetchModel<BagModel>();
            // The bag check applies only when ItemType is 1 and is called with RemainCounts - 1.
            // If the bag is full, a message box appears and no confirmation window opens.
            if (bagModel.checkBagFull(mViewdata.RemainCounts-1) && mViewdata.ItemType==1)
            {
                string strMsg = "你的背包空间不足！";
                teltabex.assistants.ui.MsgBox.ask(strMsg, "温馨提示");
                return;
            }
            game.modules.store.views.StoreWindow wind = mvcCharge.fetchView("StoreWindow") as game.modules.store.views.StoreWindow;
            game.modules.store.views.ExpendGoldTipWindow.Data ExpendGoldTipData = new game.modules.store.views.ExpendGoldTipWindow.Data();
            ExpendGoldTipData.mContentFun = GetbuyShopTipInfo;
            ExpendGoldTipData.mSureFunl = SureDelegate;
            ExpendGoldTipData.rememberkey = game.modules.store.views.ExpendGoldTipWindow.DataType.Store_BuyItem;
           
            sendCommand<teltabex.commands.OpenWindowCommand>(new WindowVO("ExpendGoldTipWindow", ExpendGoldTipData));
        }
        
    }

    void SureDelegate()
    {
        game.modules.store.views.StoreWindow wind = mvcCharge.fetchView("StoreWindow") as game.modules.store.views.StoreWindow;
        wind.requestBuyInfo(mViewdata.Id);
    }

    string GetbuyShopTipInfo()
    {
        string strTitle = string.Empty;
        string strContent = string.Empty;

        // Builds the prompt from the list item's data. It looks up the equipment name again and
        // gets the money type description from StoreModel.
        game.service.data.StructShopItemInfo vo = data as game.service.data.StructShopItemInfo;
        game.modules.config.models.CEquipmentDBModel cModel = mvcCharge.fetchModel<game.modules.config.models.CEquipmentDBModel>();
        game.modules.config.models.dbvo.CEquipmentVO cvo = cModel.getCEquipmentVO(vo.ItemTempletId);
        strTitle = mvcCharge.fetchModel<game.modules.store.model.StoreModel>().GetMoneyTypeDes(vo.MoneyType);
        strContent = game.common.utils.Utils.getRichColorTextByQuality(cvo.name, vo.ItemQuailty);
 
        // Example: Price 100 gives 你确定要消耗100, then the money description, then the
        // quality-coloured item name and a question mark.
        string strMsg = "你确定要消耗" + vo.Price + strTitle + "，购买" + strContent + "?";
        return strMsg;
    }
}
