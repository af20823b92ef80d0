/*
 * Shows and runs the four-slot blessing panel for one equipment item. show takes a BagItemVO,
 * looks up the wish table row by the item's level requirement, fills the static range and cost
 * labels, then draws each slot's current value from the item's wish list. Clicking a slot's
 * activate or redo button sends a wish request with that slot's index and remembers the index. The
 * server reply arrives through the EquipModel "wishBackData" binding, which replaces the item
 * data, redraws the slots and plays the effect on the remembered slot. Silver coins stay current
 * through the MainModel "coin" binding; both bindings are added in Awake and removed in dispose,
 * so the two must stay paired.
 */
using game.common.components;
using game.common.consts;
using game.common.utils;
using game.modules.bag.model;
using game.modules.bag.model.vo;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.equip.model;
using game.modules.equip.model.vo;
using game.modules.loginModule.commands;
using game.modules.mainModule.model;
using game.modules.roleModule.model;
using game.service.data;
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.commands;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.equip.view
{
    public class EquipBlessWindow : WWindow
    {
        /// <summary>
        /// Current item state. show sets it, and _onWishBack replaces it with the server result.
        /// Its ItemWishValues list drives every slot in _refreshBlessUI, and its ItemId is sent
        /// with each request.
        /// </summary>
        private SturctItemInfo equipData;

        /// <summary>
        /// Table row picked by the item's level requirement in show. It supplies each slot's
        /// min/max range, its silver cost and the item id counted for slot 3. It is null when no
        /// row exists, and then show stops before any UI is drawn.
        /// </summary>
        private CEquipWishVO wishVo;
        private EquipModel emodel;

        private MainModel _mainModel;

        private BagModel mBagModel;

        public UILabel txtTypeName0;

        public UILabel txtValue0;

        public UILabel txtTypeName1;

        public UILabel txtValue1;

        public UILabel txtTypeName2;

        public UILabel txtValue2;

        public UILabel txtTypeName3;

        public UILabel txtValue3;

        public UILabel txtMyCoins;

        public FilledProgressBar prgPer;

        public ItemCell equipCell;

        /// <summary>
        /// Local count of the slot 3 material. It is read from the bag in show and decremented on
        /// each slot 3 click before the reply arrives, so the zero check and the label follow the
        /// player's clicks without a bag reload.
        /// </summary>
        private int itemCountInBag = 0;

        /// <summary>
        /// Slot index of the last request sent. _showEffect uses it to pick which slot's effect to
        /// play when the reply comes back.
        /// </summary>
        private int currentClickIndex = 0;


        public EquipBlessWindow()
        {

        }

        /// <summary>
        /// Models are fetched and bound here rather than in show, so each binding exists once for
        /// the window's life and must be removed in dispose.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            this._mainModel = this.mvcCharge.fetchModel<MainModel>();
            this._mainModel.addDataBinding(this._showMyCoins, "coin");
            this.emodel = this.mvcCharge.fetchModel<EquipModel>();
            this.emodel.addDataBinding(this._onWishBack, "wishBackData");
            this.mBagModel = this.mvcCharge.fetchModel<BagModel>();

        }

        public override void show(object param = null)
        {
            base.show(param);

            // param must be a BagItemVO; any other type throws on this cast.
            BagItemVO bagItem = (BagItemVO)param;

            this.equipData = bagItem.info;

            CEquipmentVO cdata = bagItem.cdata;

            CEquipWishDBModel wishModel = this.mvcCharge.fetchModel<CEquipWishDBModel>();

            this.wishVo = wishModel.getCEquipWishVO(cdata.levelRequire);

            if (this.wishVo == null)
            {
                // With no table row, only the red message is shown; the labels, slots and icon are
                // not touched.
                PopUpTextManager.getInstance().add("[FF0000]静态表无数据[-]");
                return;
            }

            // The count must be read before _initStaticUI, which writes it into the slot 3
            // material label.
            this.itemCountInBag = this.mBagModel.getItemCounts(this.wishVo.wishItem4);

            this._initStaticUI();

            this._refreshBlessUI();

            // Called with null because the handler ignores its argument and just rereads
            // coinShort.
            this._showMyCoins(null);

            this.equipCell.setIcon(cdata.icon);
            this.equipCell.setQuality(this.equipData.ItemQulity);
            this.equipCell.setStrong(this.equipData.ItemStreng + string.Empty);
            this.equipCell.setDescription(Utils.getRichColorTextByQuality(cdata.name, this.equipData.ItemQulity));

        }

        private void _showMyCoins(object objData)
        {
            this.txtMyCoins.text = "我的银币:" + _mainModel.coinShort;
        }

        /// <summary>
        /// Hiding asks the bag and role models to reload, so spent coins, used materials and
        /// changed stats show elsewhere once the window closes.
        /// </summary>
        public override void hide()
        {
            //窗口隐藏时，请求背包中数据更新
            this.mBagModel.requestBagInfo();

            //请求我的更新数据
            RoleModel roleModel = this.mvcCharge.fetchModel<RoleModel>();
            roleModel.requestAllRolesInfo();

            base.hide();
        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);

            switch (((Object)objTarget).name)
            {
                case "bnHelp":
                    this.sendCommand<ShowHelpWindowCommand>(10007);
                    break;
                // A slot's activate and redo buttons send the same request; only one of them is
                // visible at a time, and only the slot index 0–3 is passed.
                case "bnActive0":
                case "bnReDo0":
                    currentClickIndex = 0;

                    emodel.requestEquipWish(this.equipData.ItemId, 0);
                    break;
                case "bnActive1":
                case "bnReDo1":

                    currentClickIndex = 1;
                    emodel.requestEquipWish(this.equipData.ItemId, 1);

                    break;
                case "bnActive2":
                case "bnReDo2":
                    currentClickIndex = 2;

                    emodel.requestEquipWish(this.equipData.ItemId, 2);

                    break;
                case "bnActive3":
                case "bnReDo3":
                    // Slot 3 also consumes a bag item. With none left, the click stops here with a
                    // red message and no request is sent.
                    if (this.itemCountInBag == 0)
                    {
                        PopUpTextManager.getInstance().add("[FF0000]道具不足[-]");
                        return;
                    }

                    currentClickIndex = 3;

                    // Decremented before the reply, so repeated clicks cannot pass the zero check
                    // more times than items were counted. The label is redrawn from this value in
                    // _onWishBack.
                    itemCountInBag--;
                    emodel.requestEquipWish(this.equipData.ItemId, 3);
                    break;
            }


        }

        private void _onWishBack(object objData)
        {
            // The reply replaces the whole item info, so later requests use the ItemId from the
            // server's copy.
            this.equipData = this.emodel.wishBackData;

            this._refreshBlessUI();

            // Redraws the slot 3 material label with the count already reduced in onTargetClick.
            this._updateItemCount();

            this._showEffect();
        }

        private void _showEffect()
        {
            // The child path is built from currentClickIndex; for example, index 2 gives
            // "item2/effect". playClip(0) restarts the clip before it is made visible.
            WMovieClip effect = this.getChildComponentByName<WMovieClip>("item" + this.currentClickIndex + "/effect");
            effect.playClip(0);
            effect.visible = true;

            SE.playSE("snd/bless");
        }

        private void _initStaticUI()
        {
            // These labels depend only on wishVo, so they are drawn once per show, while the slot
            // states are redrawn on every reply.
            this.txtTypeName0.text = "淬炼" + this._mergeText(this.wishVo.wishMinValue1, this.wishVo.wishMaxValue1);
            this.txtTypeName1.text = "养气" + this._mergeText(this.wishVo.wishMinValue2, this.wishVo.wishMaxValue2);
            this.txtTypeName2.text = "融魂" + this._mergeText(this.wishVo.wishMinValue3, this.wishVo.wishMaxValue3);
            this.txtTypeName3.text = "器灵" + this._mergeText(this.wishVo.wishMinValue4, this.wishVo.wishMaxValue4);

            //价格
            this.getChildComponentByName<UILabel>("item0/txtCost").text = "(银币" + Utils.getShortNumber(this.wishVo.wishMoney1) + ")";
            this.getChildComponentByName<UILabel>("item1/txtCost").text = "(银币" + Utils.getShortNumber(this.wishVo.wishMoney2) + ")";
            this.getChildComponentByName<UILabel>("item2/txtCost").text = "(银币" + Utils.getShortNumber(this.wishVo.wishMoney3) + ")";
            this.getChildComponentByName<UILabel>("item3/txtCost").text = "(银币" + Utils.getShortNumber(this.wishVo.wishMoney4) + ")";

            // Needs itemCountInBag to be set first, which show does before calling here.
            _updateItemCount();
        }

        private void _updateItemCount()
        {
            string countStr = string.Empty;

            // Green when at least one material is held, red at zero. The text shows the held count
            // against the one needed per use.
            if (this.itemCountInBag > 0)
            {
                countStr = "[47e51c](器灵石：" + this.itemCountInBag + "/1)[-]";
            }
            else
            {
                countStr = "[FF0000](器灵石：" + this.itemCountInBag + "/1)[-]";
            }

            this.getChildComponentByName<UILabel>("item3/txtCost2").text = countStr;
        }


        /// <summary>
        /// 刷新祝福的属性UI界面
        /// </summary>
        private void _refreshBlessUI()
        {
            //下次洗练显示当前要做的
            int activeIndex = 0;

            //所有的祝福值
            int totalWishValue = 0;

            //列表的数目
            int listCount = this.equipData.ItemWishValues.Count;

            // Always four slots. Entries missing from ItemWishValues count as 0, meaning not
            // activated, so a short or empty list just leaves the later slots locked.
            for (int i = 0; i < 4; i++)
            {
                int value = 0;
                if (listCount > i)
                {
                    value = this.equipData.ItemWishValues[i];
                }

                totalWishValue += value;

                // The perfect mark is cleared for every slot first and turned back on only when
                // the value equals the table maximum, so a slot that drops below the max after a
                // reroll loses it.
                this.getChildByName("item" + i + "/spPerfect").visible = false;

                // activeIndex carries the unlock order. An activated slot i sets it to i+1; an
                // unactivated slot i shows its activate button only if activeIndex >= i, then sets
                // it to i. Trace for [30,0,0,0]: slot 0 sets 1; slot 1 shows activate and sets 1;
                // slot 2 needs 2 and is hidden; slot 3 needs 3 and is hidden. So only the slot
                // after the last activated one can be opened.
                switch (i)
                {
                    case 0:
                        if (value > 0)
                        {
                            activeIndex = 1;

                            // Reaching exactly wishMaxValue1 marks the slot perfect and hides both
                            // buttons and the cost, so no further roll is offered for it.
                            if (value == this.wishVo.wishMaxValue1)
                            {
                                this.getChildByName("item0/spPerfect").visible = true;
                                this.getChildByName("item0/bnActive0").visible = false;
                                this.getChildByName("item0/bnReDo0").visible = false;
                                this.getChildByName("item0/txtCost").visible = false;
                            }
                            else
                            {
                                this.getChildByName("item0/bnActive0").visible = false;
                                this.getChildByName("item0/bnReDo0").visible = true;
                            }
                            this.txtValue0.text = string.Format("当前值： [47e51c]{0}%[-]", value);
                        }
                        else
                        {
                            // Slot 0 has no predecessor, so its activate button and cost are shown
                            // whenever it is not activated.
                            activeIndex = 0;
                            txtValue0.text = "当前值： [FF0000]未激活[-]";
                            this.getChildByName("item0/bnActive0").visible = true;
                            this.getChildByName("item0/txtCost").visible = true;
                        }

                        break;
                    case 1:

                        if (value > 0)
                        {
                            activeIndex = 2;

                            if (value == this.wishVo.wishMaxValue2)
                            {
                                this.getChildByName("item1/spPerfect").visible = true;
                                this.getChildByName("item1/bnActive1").visible = false;
                                this.getChildByName("item1/bnReDo1").visible = false;
                                this.getChildByName("item1/txtCost").visible = false;

                            }
                            else
                            {
                                this.getChildByName("item1/bnActive1").visible = false;
                                this.getChildByName("item1/bnReDo1").visible = true;
                                this.getChildByName("item1/txtCost").visible = true;
                            }
                            this.txtValue1.text = string.Format("当前值： [47e51c]{0}%[-]", value);
                        }
                        else
                        {
                            this.txtValue1.text = "当前值： [FF0000]未激活[-]";

                            // Unlocked only when slot 0 was found activated earlier in this pass.
                            if (activeIndex >= 1)
                            {
                                this.getChildByName("item1/bnActive1").visible = true;
                                this.getChildByName("item1/txtCost").visible = true;
                                activeIndex = 1;
                            }
                            else
                            {
                                this.getChildByName("item1/bnActive1").visible = false;
                                this.getChildByName("item1/txtCost").visible = false;
                            }


                        }

                        break;
                    case 2:

                        if (value > 0)
                        {
                            activeIndex = 3;

                            if (value == this.wishVo.wishMaxValue3)
                            {
                                this.getChildByName("item2/spPerfect").visible = true;
                                this.getChildByName("item2/bnActive2").visible = false;
                                this.getChildByName("item2/bnReDo2").visible = false;
                                this.getChildByName("item2/txtCost").visible = false;
                            }
                            else
                            {
                                this.getChildByName("item2/bnActive2").visible = false;
                                this.getChildByName("item2/bnReDo2").visible = true;
                                this.getChildByName("item2/txtCost").visible = true;
                            }
                            this.txtValue2.text = string.Format("当前值： [47e51c]{0}%[-]", value);
                        }
                        else
                        {
                            this.txtValue2.text = "当前值： [FF0000]未激活[-]";
                            if (activeIndex >= 2)
                            {
                                this.getChildByName("item2/bnActive2").visible = true;
                                this.getChildByName("item2/txtCost").visible = true;
                                activeIndex = 2;
                            }
                            else
                            {
                                this.getChildByName("item2/bnActive2").visible = false;
                                this.getChildByName("item2/txtCost").visible = false;
                            }

                        }
                        break;
                    case 3:

                        if (value > 0)
                        {
                            activeIndex = 4;

                            // Slot 3 also hides or shows its material cost label and icon together
                            // with its buttons.
                            if (value == this.wishVo.wishMaxValue4)
                            {
                                this.getChildByName("item3/spPerfect").visible = true;
                                this.getChildByName("item3/bnActive3").visible = false;
                                this.getChildByName("item3/bnReDo3").visible = false;
                                this.getChildByName("item3/txtCost").visible = false;
                                this.getChildByName("item3/txtCost2").visible = false;
                                this.getChildByName("item3/spCost2").visible = false;

                            }
                            else
                            {
                                this.getChildByName("item3/bnActive3").visible = false;
                                this.getChildByName("item3/bnReDo3").visible = true;
                                this.getChildByName("item3/txtCost").visible = true;
                                this.getChildByName("item3/txtCost2").visible = true;
                                this.getChildByName("item3/spCost2").visible = true;
                            }

                            this.txtValue3.text = string.Format("当前值： [47e51c]{0}%[-]", value);
                        }
                        else
                        {
                            this.txtValue3.text = "当前值： [FF0000]未激活[-]";
                            if (activeIndex >= 3)
                            {
                                this.getChildByName("item3/bnActive3").visible = true;
                                this.getChildByName("item3/txtCost").visible = true;
                                this.getChildByName("item3/txtCost2").visible = true;
                                this.getChildByName("item3/spCost2").visible = true;
                                activeIndex = 3;
                            }
                            else
                            {
                                this.getChildByName("item3/bnActive3").visible = false;
                                this.getChildByName("item3/txtCost").visible = false;
                                this.getChildByName("item3/txtCost2").visible = false;
                                this.getChildByName("item3/spCost2").visible = false;
                            }

                        }
                        break;
                }
            }

            // The total is the plain sum of the four slot values, shown as a percentage.
            this.getChildComponentByName<UILabel>("txtTotal").text = ("[47e51c]总祝福值：" + totalWishValue + "%[-]");

            // Integer math on a 200 scale: a total of 90 gives 100*90/200 = 45, and 150 gives 75.
            // The multiply comes first, so small totals are not truncated to 0.
            this.prgPer.percent = 100 * totalWishValue / 200;
        }

        /// <summary>
        /// 传入最小值和最大值，合并成字符串
        /// </summary>
        private string _mergeText(int min, int max)
        {
            // For example, min 5 and max 20 give 5%~20% inside full-width parentheses, which is
            // appended after each slot's type name.
            return string.Format("（提高附加属性{0}%~{1}%）", min, max);
        }

        public override void dispose()
        {
            // Mirrors the two bindings added in Awake; the model fields are cleared afterwards.
            this._mainModel.removeDataBinding(this._showMyCoins, "coin");
            this.emodel.removeDataBinding(this._onWishBack, "wishBackData");

            this.emodel = null;
            this._mainModel = null;

            base.dispose();
        }
        
    }
}
