/*
 * Shows one owned pet ("ghost") in a list, with icon, quality, star strip, level/name, fight
 * power, a deployed marker and a sell button. `_updateUI` caches the pet record and its template
 * for the click handlers. Upgrade and sell clicks first ask `MainModel` whether the function is
 * unlocked. Selling goes through `_onResolve`, which may ask for confirmation via `_askBack`,
 * before `_sureResolve` sends a resolve request for this one pet.
 */
namespace game.modules.ghost.views.comps
{
    using game.common;
    using game.common.utils;
    using game.modules.config.models;
    using game.modules.config.models.dbvo;
    using game.modules.mainModule.consts;
    using game.modules.mainModule.model;
    using game.modules.roleModule.model;
    using game.service.data;
    using System;
    using UnityEngine;
    using teltabex.assistants.ui;
    using teltabex.assistants.ui.comps;
    using teltabex.commands;
    using teltabex.components;
    using teltabex.display;
    using teltabex.vo;

    public class GhostWindowItemCell : WListItem
    {
        public UISprite icon;
        public UISprite quality;
        public UISprite star;
        public UISprite spFighting;
        public UISprite spType;
        public UILabel txtName;
        public UILabel txtFight;
        public WButton bnSell;
        /// <summary>
        /// Set by each `_updateUI` call and read by the click handlers, so clicks act on the last
        /// bound pet.
        /// </summary>
        private StructPetFightFlg info;
        private CPetTemplateVO _petVo;

        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            this.info = objParam as StructPetFightFlg;
            CPetTemplateDBModel model = mvcCharge.fetchModel<CPetTemplateDBModel>();
            // A null `objParam` is not handled here. The `as` cast gives null and this line then
            // throws.
            this._petVo = model.getCPetTemplateVO(this.info.PetTemletId);
            this.icon.spriteName = this._petVo.icon;
            this.quality.spriteName = "iconQuality" + this._petVo.quality;
            // The star sprite is widened by 31 units per quality level. For example, quality 4
            // gives a width of 124.
            this.star.width = 0x1f * this._petVo.quality;
            // Produces "Lv{Level} {name}", adding "(+CyLevel)" inside the quality colour when
            // `CyLevel` is above 0. For example, level 30 with `CyLevel` 2 gives "Lv30 Name(+2)".
            this.txtName.text = string.Format("Lv{0} {1}", this.info.Level, this.info.CyLevel > 0 ? Utils.getRichColorTextByQuality(this._petVo.name + "(+" + this.info.CyLevel + ")", this._petVo.quality) : Utils.getRichColorTextByQuality(this._petVo.name, this._petVo.quality));
            this.txtFight.text = "战力：" + this.info.FightPower;
            // `FightFlg` 0 shows the sell button and hides the deployed marker. Any other value
            // does the reverse.
            if (this.info.FightFlg == 0)
            {
                this.spFighting.gameObject.SetActive(false);
                this.bnSell.visible = true;
            }
            else
            {
                this.spFighting.gameObject.SetActive(true);
                this.bnSell.visible = false;
            }
            this.spType.spriteName = "prof_flag_" + this._petVo.profession;
        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            string str = ((UnityEngine.Object) objTarget).name;
            switch (str)
            {
                case "bnUpgrade":
                {
                    // A positive return is read as the level at which the function opens and is
                    // shown to the player. Zero or less lets the action go ahead.
                    int num = mvcCharge.fetchModel<MainModel>().checkFunctionIsOpen(FunctionType.GHOST_CY);
                    if (num > 0)
                    {
                        PopUpTextManager.getInstance().add("[FF2F2F]开放等级：" + num + "级[-]");
                    }
                    else
                    {
                        // The upgrade window receives the whole pet record.
                        base.sendCommand<OpenWindowCommand>(new WindowVO("GhostUpgradeWindow", this.info));
                    }
                    break;
                }
                case "spIcon":
                    base.sendCommand<OpenWindowCommand>(new WindowVO("RoleInfoWindow", this.info));
                    break;

                case "bnSell":
                {
                    int num = mvcCharge.fetchModel<MainModel>().checkFunctionIsOpen(FunctionType.GHOST_DECOMP);
                    if (num > 0)
                    {
                        PopUpTextManager.getInstance().add("[FF2F2F]开放等级：" + num + "级[-]");
                    }
                    else
                    {
                        // Unlocked selling still passes through the checks in `_onResolve`.
                        this._onResolve();
                    }
                    break;
                }
            }
        }

        private void _onResolve()
        {
            // This check repeats the hidden sell button and blocks resolving a deployed pet.
            if (this.info.FightFlg == 1)
            {
                PopUpTextManager.getInstance().add("[FF0000]出战状态下不可以分解！[-]");
            }
            else if (this._petVo.quality > 3)
            {
                MsgBox.ask("分解" + this._petVo.quality + "星元神，获得" + this._petVo.resolveGetPetSoul + "魂玉", string.Empty, new MsgBox.MsgBoxDelegate(this._askBack), string.Empty, null);
            }
            else
            {
                this._sureResolve();
            }
        }

        private void _askBack(int button, object objParams)
        {
            // Only button 2 confirms. Any other button closes without resolving.
            if (button == 2)
            {
                this._sureResolve();
            }
        }

        private void _sureResolve()
        {
            // The resolve request takes a list, and a single pet is sent as a one-element list.
            System.Collections.Generic.List<int> items = new System.Collections.Generic.List<int>();
            items.Add(this.info.PetId);
            mvcCharge.fetchModel<RoleModel>().requestGhostsResolve(items);
        }
    }
}
