/*
 * A list row showing one material needed for an upgrade. It colours the owned/needed count, sets a
 * name, icon and quality frame, and opens an item tip when tapped. Data arrives as a
 * `GhostUpgradeCostItemVO` through `_updateUI`, and the click handler reads the same object back
 * from `data`.
 */
namespace game.modules.ghost.views.comps
{
    using game.common;
    using game.common.utils;
    using game.modules.ghost.model.vo;
    using UnityEngine;
    using teltabex.assistants.ui;
    using teltabex.assistants.ui.comps;
    using teltabex.commands;
    using teltabex.vo;

    public class GhostUpgradeCostItem : WListItem
    {
        public UILabel txtName;
        public UILabel txtCounts;
        public UISprite icon;
        public UISprite petQuality;
        public UISprite itemQuality;

        protected override void Awake()
        {
            base.Awake();
            // The listener is on the whole row object, so a tap anywhere on the row opens the tip.
            base.addClickListener(base.gameObject, new UIEventListener.VoidDelegate(this._onClick));
        }

        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            // An `as` cast, so a wrong type hides the row the same way null does.
            GhostUpgradeCostItemVO data = objParam as GhostUpgradeCostItemVO;
            if (data == null)
            {
                this.visible = false;
            }
            else
            {
                this.visible = true;
                this.txtName.text = Utils.getRichColorTextByQuality(data.name, data.quality);
                // The count turns red when short and green otherwise. For example, own 3 and need
                // 5 gives red "3/5", and own 5 and need 5 gives green. Both numbers go through
                // `getShortNumber` before display.
                if (data.countsOwn < data.countsNeed)
                {
                    this.txtCounts.text = "[ff0000]" + Utils.getShortNumber(data.countsOwn) + "/" + Utils.getShortNumber(data.countsNeed) + "[-]";
                }
                else
                {
                    this.txtCounts.text = "[00ff00]" + Utils.getShortNumber(data.countsOwn) + "/" + Utils.getShortNumber(data.countsNeed) + "[-]";
                }
                this.icon.spriteName = data.icon;
                // A prefab fills in one of the two quality sprites. `petQuality` wins if both are
                // set, and the two use different sprite-name prefixes.
                if (this.petQuality != null)
                {
                    this.petQuality.spriteName = "iconQuality" + data.quality;
                }
                else if (this.itemQuality != null)
                {
                    this.itemQuality.spriteName = "quality" + data.quality;
                }
            }
        }

        private void _onClick(GameObject go)
        {
            // A direct cast, unlike the `as` in `_updateUI`.
            GhostUpgradeCostItemVO data = (GhostUpgradeCostItemVO) this.data;
            // Rows without `cdata` ignore taps, since the tip window needs that object.
            if ((data != null) && (data.cdata != null))
            {
                base.sendCommand<OpenWindowCommand>(new WindowVO("ItemTipWindow", data.cdata));
            }
        }
    }
}
