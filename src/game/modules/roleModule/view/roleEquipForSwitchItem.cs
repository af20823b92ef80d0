/*
 * Renders one candidate item in the equipment switch list and sends a switch request when its use
 * button is tapped. _updateUI accepts either a BagItemVO, which brings its config record and a
 * prepared main-property text, or a bare SturctItemInfo. For the latter, config is fetched by
 * template id and the main property is formatted from the first base attribute. Any other value,
 * null included, hides the content and shows the empty-state text. _getAddProps lists addition
 * attributes with a blessing bonus and uses the EquipModel fetched at the start of each update.
 */
using game.common.components;
using game.common.utils;
using game.modules.bag.model.vo;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.equip.model;
using game.modules.roleModule.commands;
using game.modules.roleModule.model.vo;
using game.service.data;
using teltabex.assistants.ui.comps;
using teltabex.display;

namespace game.modules.roleModule.view
{
    /// <summary>
    /// 切换装备列表单项
    /// </summary>
    public class RoleEquipForSwitchItem : WListItem
    {
        /// <summary>
        /// Fetched again on every _updateUI; _getAddProps needs it set before it runs.
        /// </summary>
        private EquipModel em;

        /// <summary>
        /// 装备图片
        /// </summary>
        public ItemCell icell;

        /// <summary>
        /// 装备名称
        /// </summary>
        public UILabel txtName;

        /// <summary>
        /// 主属性
        /// </summary>
        public UILabel txtMainProp;

        /// <summary>
        /// 附加属性
        /// </summary>
        public UILabel txtAddProp;

        /// <summary>
        /// 人物评分
        /// </summary>
        public UILabel txtPower;

        /// <summary>
        /// 专业限制
        /// </summary>
        public UILabel txtJob;

        /// <summary>
        /// 推荐提示
        /// </summary>
        public DisplayObject recomFlag;

        protected override void Start()
        {
            base.Start();
        }

        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            em = mvcCharge.fetchModel<EquipModel>();
            CEquipmentVO cequip;
            // A BagItemVO arrives with its config record and main-property text already prepared.
            if (objParam is BagItemVO)
            {
                BagItemVO itemVO = (BagItemVO)objParam;
                cequip = itemVO.cdata;
                SturctItemInfo info = itemVO.info;
                //装备评分
                txtPower.text = ("装备评分:" + info.ItemFightPower);
                //装备名称
                txtName.text = (Utils.getRichColorTextByQuality(cequip.name, info.ItemQulity));
                //专业
                txtJob.text = ("[00ff00]职业:" + em.JudgeProfession(cequip.professionRequire) + "[-]");
                //装备基础属性
                txtMainProp.text = (itemVO.mainPropDesc);
                //装备附加属性
                txtAddProp.text = (_getAddProps(itemVO.info));
                //加载图标
                icell.setIcon(cequip.icon);
                icell.setQuality(info.ItemQulity);
                if (info.ItemGodFlg == 1)
                {
                    //有神详略
                    icell.showGodEffect(true);
                }
                else
                {
                    icell.showGodEffect(false);
                }
                // Strength shows with a plus, as in "+5", next to the level requirement.
                icell.setStrong("+" + info.ItemStreng);
                icell.setDescription("Lv." + cequip.levelRequire);
            }
            else if (objParam is SturctItemInfo)
            {
                SturctItemInfo info = (SturctItemInfo)objParam;
                cequip = this.mvcCharge
                    .fetchModel<CEquipmentDBModel>().getCEquipmentVO(info.ItemTempletId);
                //装备评分
                txtPower.text = ("装备评分:" + info.ItemFightPower);
                //装备名称
                txtName.text = (Utils.getRichColorTextByQuality(cequip.name, info.ItemQulity));
                //专业
                txtJob.text = ("[00ff00]职业:" + em.JudgeProfession(cequip.professionRequire) + "[-]");
                //装备基础属性
                txtMainProp.text = (em.getEquipMainProp(info.Attribute.BaseAttribute[0]));
                //装备附加属性
                txtAddProp.text = (_getAddProps(info));
                //加载图标
                icell.setIcon(cequip.icon);
                this.icell.setQuality(info.ItemQulity);
                if (info.ItemGodFlg == 1)
                {
                    //有神详略
                    icell.showGodEffect(true);
                }
                else
                {
                    icell.showGodEffect(false);
                }
                icell.setStrong("+" + info.ItemStreng);
                icell.setDescription("Lv." + cequip.levelRequire);
                // This path makes the content visible and hides the empty-state text, reversing
                // what the else branch below does.
                getChildByName("content").visible = true;
                getChildByName("txtNoware").visible = false;
            }
            else
            {
                // Covers null and any unrecognised type; txtJob is cleared as well.
                getChildByName("content").visible = false;
                getChildByName("txtNoware").visible = true;
                txtJob.text = (string.Empty);
                return;
            }
        }

        /// <summary>
        /// With no additions, a fixed message is returned; otherwise each attribute gets its own
        /// line. When the wish values sum to a nonzero total, each line gains "(+total * MinValue /
        /// 100)" with integer division, so a total of 30 and a MinValue of 45 add "(+13)".
        /// </summary>
        private string _getAddProps(SturctItemInfo info)
        {
            System.Collections.Generic.List<StructAttribute> addList
                = info.Attribute.AdditionAttribute;
            if (addList.Count == 0)
            {
                return "无附加属性！";
            }
            string text = string.Empty;
            int totalInscribe = 0;
            foreach (int g in info.ItemWishValues)
            {
                totalInscribe += g;
            }
            foreach (StructAttribute sa in addList)
            {
                if (totalInscribe == 0)
                {
                    text = text + em.getEquipAddProp(sa) + "\n";
                }
                else
                {
                    text = text
                        + em.getEquipAddProp(sa)
                        + "(+" + totalInscribe * sa.MinValue / 100 + ")" + "\n";
                }
            }
            return text;
        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                // Sends this item's bound data to RequestSwitchEquipCommand.
                case "bnUse":
                    this.sendCommand<RequestSwitchEquipCommand>(data);
                    break;
            }
        }

        /// <summary>
        /// Shows the recommendation marker; this class does not hide it again.
        /// </summary>
        public void showRecommendFlag()
        {
            recomFlag.visible = true;
        }
    }
}
