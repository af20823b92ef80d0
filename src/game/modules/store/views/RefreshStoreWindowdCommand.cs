/*
 * Delivers a shop-data reply to the window that shows that shop, chosen by ShopId. Shops 1, 2 and
 * 5 go to StoreWindow, 3 and 4 go to ForgeWindow, and 6 goes to GhostStoreWindow. A window gets
 * Refresh only if mvcCharge reports it open. Shop 7 and unlisted ids update nothing, and
 * base.execute runs in every case.
 */
using teltabex.mvc;
using game.service.data;
using UnityEngine;

namespace game.modules.store.views
{
    public class RefreshStoreWindowdCommand : WCommand
    {
        public override void execute(object param)
        {
            MsgGetShopResult data = (MsgGetShopResult)param;
            switch (data.ShopId)
            {
                case 1:
                case 2:
                case 5:
                    // Because hasView is checked first, a reply that arrives while the window is
                    // not open is simply dropped.
                    if (mvcCharge.hasView("StoreWindow"))
                    {
                        StoreWindow view = mvcCharge.fetchView("StoreWindow") as StoreWindow;
                        view.Refresh(data);
                    }
                    break;
                case 3:
                case 4:
                    if (mvcCharge.hasView("ForgeWindow"))
                    {
                        game.modules.equip.view.ForgeWindow view = mvcCharge.fetchView("ForgeWindow") as game.modules.equip.view.ForgeWindow;
                        view.Refresh(data);
                    }
                    break;
                case 6:
                    if (mvcCharge.hasView("GhostStoreWindow"))
                    {
                        game.modules.ghost.views.GhostStoreWindow view = mvcCharge.fetchView("GhostStoreWindow") as game.modules.ghost.views.GhostStoreWindow;
                        view.Refresh(data);
                    }
                    break;
                case 7:
                    break;
            }
            base.execute(param);
        }
    }
}
