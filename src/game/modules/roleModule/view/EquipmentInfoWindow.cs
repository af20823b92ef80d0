/*
 * Shows the detail window for one equipment item, which show receives as a BagItemVO, and routes
 * its buttons to equipment commands and follow-up windows. show picks the visible action buttons
 * from the item's dataType and fills in the icon, name, profession, score and main property. It
 * turns the strengthen level into a star sprite tier and a star count, then builds the
 * god-property and blessing display. onTargetClick forwards dataFromShow to the chosen command or
 * window and then hides the window, unless a function-unlock check fails. Start caches MainModel
 * for those unlock checks.
 */
using game.common.components;
using game.common.utils;
using game.modules.bag.model.vo;
using game.modules.config.models.dbvo;
using game.modules.equip.model;
using game.modules.mainModule.consts;
using game.modules.mainModule.model;
using game.modules.roleModule.commands;
using game.modules.roleModule.model;
using game.service.data;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.commands;
using teltabex.components;
using teltabex.display;
using teltabex.mvc;
using teltabex.vo;

namespace game.modules.roleModule.view
{
    public class EquipmentInfoWindow : WWindow
    {
        /// <summary>
        /// 属性计算总和
        /// </summary>
        public int CurrentScoreTotal = 0;
        /// <summary>
        /// Star strip whose Count is set from the strengthen level, ranging from 0 to 10 lit stars.
        /// </summary>
        public TiledProgressbar godStarsPrg;
        /// <summary>
        /// Addition-attribute list; it is looked up and configured again on every show.
        /// </summary>
        private WDynamicList preList;
        private MainModel mMainModel;
        /// <summary>
        /// Assigned field rather than a named lookup. It is hidden for OTHER_ROLE items and for god
        /// items of quality 5 or more.
        /// </summary>
        public WButton bnRongZhu;

        protected override void Start()
        {
            base.Start();
            // Used by the unlock checks in onTargetClick.
            mMainModel = mvcCharge.fetchModel<MainModel>();
        }

        public override void show(object param = null)
        {
            base.show(param);
            preList = getChildComponentByName<WDynamicList>("PropList");
            preList.setArrangeMethod(-30, true);
            // These defaults are overwritten from info after the switch, so they never reach the
            // UI.
            int strong = 1;
            int score = 0;
            int quality = 1;
            EquipModel em = mvcCharge.fetchModel<EquipModel>();
            ItemCell cell = getChildComponentByName<ItemCell>("ItemCell");
            StructEquipAttribute attr = null;
            // param is expected to be a BagItemVO; info and cdata are read from it straight away.
            BagItemVO itemVO = param as BagItemVO;
            SturctItemInfo info = itemVO.info;
            CEquipmentVO cequip = itemVO.cdata;
            // Button visibility depends on where the item lives. Each case sets only the buttons
            // it names, and the rest keep their current visibility.
            switch (itemVO.dataType)
            {
                //可替换&&可卸载
                case BagItemVO.EquipDataType.ROLE:
                // Items worn by the role or a pet are stored in RoleModel.switchEquipOld before
                // the replace and unwear buttons are shown.
                case BagItemVO.EquipDataType.PET:
                    //保存旧
                    mvcCharge.fetchModel<RoleModel>().switchEquipOld = itemVO;
                    getChildByName("bnReplace").visible = true;
                    getChildByName("bnUnwear").visible = true;
                    getChildByName("bnSale").visible = false;
                    //等级大于1才显示强化
                    getChildByName("Button_Qianghua").visible = (cequip.levelRequire > 1);

                    break;
                //可替换&&可出售
                case BagItemVO.EquipDataType.BAG:
                    //替换
                    getChildByName("bnReplace").visible = false;
                    getChildByName("bnUnwear").visible = false;
                    getChildByName("bnSale").visible = true;
                    //等级大于1才显示强化
                    getChildByName("Button_Qianghua").visible = (cequip.levelRequire > 1);
                    break;
                // Another player's item gets every action button hidden, bnRongZhu included.
                case BagItemVO.EquipDataType.OTHER_ROLE:
                    getChildComponentByName<WButton>("Button_Qianghua").visible = false;
                    getChildComponentByName<WButton>("Button_Xilian").visible = false;
                    getChildComponentByName<WButton>("Button_Tunshi").visible = false;
                    getChildComponentByName<WButton>("Button_ChuanCheng").visible = false;
                    getChildComponentByName<WButton>("Button_QHCC").visible = false;
                    getChildComponentByName<WButton>("bnUnwear").visible = false;
                    getChildComponentByName<WButton>("bnSale").visible = false;
                    getChildComponentByName<WButton>("bnReplace").visible = false;
                    bnRongZhu.visible = false;
                    break;
            }
            //更改装备背景信息
            //装备强化等级

            strong = info.ItemStreng;
            //装备属性信息
            attr = info.Attribute;
            //装备评分
            score = info.ItemFightPower;
            //装备品质
            quality = info.ItemQulity;
            // The strengthen level is shown with a leading plus, for example +7.
            cell.setIcon(cequip.icon);
            cell.setQuality(quality);
            cell.setStrong("+" + strong.ToString());
            //名称
            string name = "Lv." + cequip.levelRequire + " " + cequip.name;
            // The name reads like "Lv.40 " followed by the config name and is colored by quality.
            getChildComponentByName<UILabel>("txtName").text = Utils.getRichColorTextByQuality(name, quality);
            //专业等级
            getChildComponentByName<UILabel>("txtProfession").text = JudgeProfession(cequip.professionRequire);
            //综合评分
            getChildComponentByName<UILabel>("txtScore").text = "装备评分：" + score.ToString() + "";
            //装备基础属性
            getChildComponentByName<UILabel>("txtNormalProp").text = em.getEquipMainProp(attr.BaseAttribute[0]);
            //+强化次数=0隐藏一键强化按钮
            if (strong == 0)
            {
                getChildComponentByName<WButton>("Button_QHCC").visible = false;
            }
            //星星变化
            int index1 = strong % 10;
            // Levels 0–10 use the first sprite pair, 11–20 the second and 21–39 the third, so an
            // exact multiple of ten stays on the lower tier. For example, 20 gives case 2 with
            // index1 0, which is the second pair, while 21 gives the third. Levels of 40 and up
            // match no case and leave the sprites unchanged.
            switch (strong / 10)
            {
                case 0:
                    getChildComponentByName<UISprite>("strongLevelBg").spriteName = "com_XingXingDiKuang";
                    getChildComponentByName<UISprite>("strongLevelStar").spriteName = "com_XingXing";
                    break;
                case 1:
                    if (index1 == 0)
                    {
                        getChildComponentByName<UISprite>("strongLevelBg").spriteName = "com_XingXingDiKuang";
                        getChildComponentByName<UISprite>("strongLevelStar").spriteName = "com_XingXing";
                    }
                    else
                    {
                        getChildComponentByName<UISprite>("strongLevelBg").spriteName = "com_YueLiangDiKuang";
                        getChildComponentByName<UISprite>("strongLevelStar").spriteName = "com_YueLiang";
                    }
                    break;
                case 2:
                    if (index1 == 0)
                    {
                        getChildComponentByName<UISprite>("strongLevelBg").spriteName = "com_YueLiangDiKuang";
                        getChildComponentByName<UISprite>("strongLevelStar").spriteName = "com_YueLiang";
                    }
                    else
                    {
                        getChildComponentByName<UISprite>("strongLevelBg").spriteName = "com_TaiYangDiKuang";
                        getChildComponentByName<UISprite>("strongLevelStar").spriteName = "com_TaiYang";
                    }
                    break;
                case 3:
                    getChildComponentByName<UISprite>("strongLevelBg").spriteName = "com_TaiYangDiKuang";
                    getChildComponentByName<UISprite>("strongLevelStar").spriteName = "com_TaiYang";
                    break;
            }
            //此处 当等级模10=0时，等级不为0时 亮10个，为0时亮0个
            godStarsPrg.Count = (index1 == 0 ? (strong == 0 ? 0 : 10) : index1);

            //额外属性
            string strGodProps = string.Empty;

            // God items get the glow plus a property text colored at quality 5 and prefixed by the
            // god level. Other items hide the two god-only buttons instead.
            if (info.ItemGodFlg == 1)
            {
                cell.showGodEffect(true);
                strGodProps = em.getEquipGodProp(attr.GodProperty.Type, attr.GodProperty.Value);
                strGodProps = Utils.getRichColorTextByQuality(strGodProps, 5);
                strGodProps = "神·属性等级：" + attr.GodProperty.Level + "\n" + strGodProps;
            }
            else
            {
                cell.showGodEffect(false);
                getChildByName("Button_Tunshi").visible = false;
                getChildByName("Button_ChuanCheng").visible = false;
            }

            // bnRongZhu was already hidden for other players' items, so only the player's own
            // items are re-evaluated here.
            if (itemVO.dataType != BagItemVO.EquipDataType.OTHER_ROLE)
            {
                bnRongZhu.visible = !(info.ItemQulity >= 5 && info.ItemGodFlg == 1);
            }

            // With no addition attributes and no god text, the extras area is blanked and the
            // blessing panel and Button_Xilian are hidden. A god item without additions still
            // takes the else branch, with an empty list.
            if (attr.AdditionAttribute.Count == 0 && strGodProps == string.Empty)
            {
                getChildComponentByName<UILabel>("label").text = string.Empty;
                getChildComponentByName<UILabel>("txtAddProp").text = string.Empty;
                getChildByName("Button_Xilian").visible = false;
                getChildByName("spBless").visible = false;
            }
            else
            {
                StructAttribute[] data = attr.AdditionAttribute.ToArray();

                // The field is public and persists across shows, so it is reset before summing the
                // wish values; otherwise the previous item's total would carry over.
                CurrentScoreTotal = 0;
                foreach (int v in info.ItemWishValues)
                {
                    CurrentScoreTotal += v;
                }

                FilledProgressBar bar = getChildComponentByName<FilledProgressBar>("spBless/progressBar");

                // The bar fills against a cap of 200 using integer math. A total of 50 gives 50 *
                // 100 / 200 = 25 percent, and 200 or more gives at least 100.
                int maxPercent = 200;
                bar.percent = CurrentScoreTotal * 100 / maxPercent;
                string str = "祝福：+" + CurrentScoreTotal + "%（附加属性）";
                // A zero total shows the inactive text and hides the max marker. Reaching the cap
                // shows the marker and swaps the bar sprite.
                if (CurrentScoreTotal == 0)
                {
                    str = "祝福：未激活";
                    getChildByName("spBless/txtMax").visible = false;
                }
                else if (CurrentScoreTotal >= maxPercent)
                {
                    getChildByName("spBless/txtMax").visible = true;
                    getChildComponentByName<UISprite>("spBless/progressBar").spriteName = "com_XiLianShuXingZhiMAX";
                }

                getChildComponentByName<UILabel>("spBless/txtTotal").text = str;

                // The list is fed an array snapshot of AdditionAttribute; txtAddProp gets the god
                // text, which is empty for non-god items.
                preList.setDataSource(data);
                getChildComponentByName<UILabel>("txtAddProp").text = strGodProps;
            }
        }

        /// <summary>
        /// Each action sends a command or opens a named window with dataFromShow and then hides
        /// this window. bnSale and bnReplace both send ScopeEquipCommand.
        /// </summary>
        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                case "bnUnwear":
                    this.sendCommand<UnwearEquipCommand>(dataFromShow);
                    hide();
                    break;
                case "bnSale":
                    this.sendCommand<ScopeEquipCommand>(dataFromShow);
                    hide();
                    break;
                case "bnReplace":
                    this.sendCommand<ScopeEquipCommand>(dataFromShow);
                    hide();
                    break;
                case "Button_Tunshi":
                    //装备吞噬
                    this.sendCommand<OpenWindowCommand>(new WindowVO("EquipmentGodDevourWindow", dataFromShow));
                    hide();
                    break;
                case "Button_ChuanCheng":
                    //装备神之传承                   
                    this.sendCommand<OpenWindowCommand>(new WindowVO("EquipGodinheritWindow", dataFromShow));
                    hide();
                    break;
                // A positive result from checkFunctionIsOpen is shown as the required level in a
                // red popup, and the window stays open. Zero or less opens EquipStrengthenWindow.
                case "Button_Qianghua":
                    //装备强化
                    if (mMainModel.checkFunctionIsOpen(FunctionType.EQUIP_STRENGTH) > 0)
                    {
                        PopUpTextManager.getInstance().add("[FF2F2F]开放等级：" + mMainModel.checkFunctionIsOpen(FunctionType.EQUIP_STRENGTH) + "级[-]");
                    }
                    else
                    {
                        this.sendCommand<OpenWindowCommand>(new WindowVO("EquipStrengthenWindow", dataFromShow));
                        hide();
                    }
                    break;
                // Same unlock gate as Button_Qianghua, keyed on EQUIP_ZHUFU, and opens
                // EquipBlessWindow when it passes.
                case "Button_Xilian":
                    //装备洗炼祝福
                    if (mMainModel.checkFunctionIsOpen(FunctionType.EQUIP_ZHUFU) > 0)
                    {
                        PopUpTextManager.getInstance().add("[FF2F2F]开放等级：" + mMainModel.checkFunctionIsOpen(FunctionType.EQUIP_ZHUFU) + "级[-]");
                    }
                    else
                    {
                        this.sendCommand<OpenWindowCommand>(new WindowVO("EquipBlessWindow", dataFromShow));

                        hide();
                    }
                    break;
                case "Button_QHCC":
                    //一键强化传承
                    this.sendCommand<OpenWindowCommand>(new WindowVO("EquipQhccWindow", dataFromShow));
                    hide();
                    break;
                case "bnRongZhu":
                    //装备熔铸
                    this.sendCommand<OpenWindowCommand>(new WindowVO("EquipCastWindow", dataFromShow));
                    hide();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 转换成专业说明
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private string JudgeProfession(int i)
        {
            // Codes 1, 2 and 3 map to their profession labels; any other code, 0 included, yields
            // the all-professions label.
            string strProfession = string.Empty;
            switch (i)
            {
                case 1:
                    strProfession = "战士";
                    break;
                case 2:
                    strProfession = "道士";
                    break;
                case 3:
                    strProfession = "法师";
                    break;
                default:
                    strProfession = "所有职业均可装备";
                    break;
            }
            return strProfession;
        }
    }
}
