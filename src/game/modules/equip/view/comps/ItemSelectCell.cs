/*
 * Fills one row of ItemSelectWindow from an EquipForSelectVO and keeps its checkbox in step with
 * that window's selection. Equipment rows show score, main and extra properties, the wearer found
 * through RoleModel, and a name coloured by quality. Other items show stack count and name in a
 * separate panel. Both kinds share the icon, quality, god effect, strength, level and profession
 * fields. Checkbox clicks reach GetMySelectItem, which finds the window by name and calls
 * trySelecteItem or removeData; a Sure click sends the row data with RequestSwitchEquipCommand.
 */
using game.common.components;
using System;
using Assets.Games.Scripts.teltabex.components;

using game.@enum;
using game.common.utils;

using game.modules.bag.model;
using game.modules.config.models;
using game.modules.equip.model;
using game.modules.equip.model.vo;

using game.modules.roleModule.model;
using UnityEngine;

using teltabex.assistants.ui.comps;
using teltabex.display;
using teltabex.mvc;

using teltabex.vo;

using game.modules.roleModule.commands;
using game.service.data;

using game.modules.bag.model.vo;


//背包选择格子
namespace game.modules.equip.view.comps
{
    public class ItemSelectCell : WListItem
    {

        EquipModel em;
        public GameObject mEquipObj;
        public GameObject mDaojuObj;//入口公共
        public ItemCell icell;////入口公共
        public UILabel txtName;
        public UILabel txtMainProp;
        public UILabel txtAddProp;
        public UILabel txtOwner;
        public UILabel txtPower;
        public UILabel txtJob;
        public WCheckBox mWCheckBox;////入口公共

        public UILabel txtItemName;////入口公共
        public UILabel mCout;////入口公共

        public UISprite usedFlag;
        bool orInit = false;

        /// <summary>
        /// Runs once per cell, on its first update, to cache EquipModel and route checkbox clicks
        /// to GetMySelectItem.
        /// </summary>
        void Init()
        {
            em = mvcCharge.fetchModel<EquipModel>();
            mWCheckBox.MClickEvent = GetMySelectItem;
            orInit = true;
        }
        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);

            if (!orInit)
            {
                Init();
            }

            // Owner text is cleared first, so only an equipment row that someone wears sets it
            // again.
            txtOwner.text = string.Empty;

            // Data of any other type leaves the rest of the row unchanged.
            if (objParam is EquipForSelectVO)
            {
                EquipForSelectVO v0 = (EquipForSelectVO)objParam;

                SturctItemInfo info = v0.itemVO.info;

                var cEquipmentVO = v0.itemVO.cdata;//----一定是存在的

                // Both panels are hidden, then only the one matching the item type is shown.
                mEquipObj.SetActive(false);
                mDaojuObj.SetActive(false);

                if (cEquipmentVO.type == ItemType.IT_EQUIP) //如果是装备
                {
                    mEquipObj.SetActive(true);

                    txtPower.text = "装备评分:" + info.ItemFightPower;

                    // The first base attribute serves as the main property; an empty list shows
                    // the no-main-property text.
                    if (info.Attribute.BaseAttribute.Count > 0)
                    {
                        txtMainProp.text = em.getEquipMainProp(info.Attribute.BaseAttribute[0]);
                    }
                    else
                    {
                        txtMainProp.text = "无主属性";
                    }

                    txtAddProp.text = _getAddProps(v0.itemVO);

                    //装备穿戴状态
                    var roleModel = mvcCharge.fetchModel<RoleModel>();
                    string senderName;
                    // checkWhoUseEquip reports whether someone wears this item and gives their
                    // name for the owner label and usedFlag.
                    if (roleModel.checkWhoUseEquip(info, out senderName))
                    {
                        usedFlag.gameObject.SetActive(true);
                        txtOwner.text = senderName + " [FECE6E]使用中[-]";
                    }
                    else
                    {
                        usedFlag.gameObject.SetActive(false);
                    }
                    txtName.text = Utils.getRichColorTextByQuality(cEquipmentVO.name, info.ItemQulity);
                }
                else//如果是道具
                {
                    mDaojuObj.SetActive(true);
                    mCout.text = "数量：x" + info.ItemStack;
                    txtItemName.text = Utils.getRichColorTextByQuality(cEquipmentVO.name, info.ItemQulity);
                    // txtName is cleared because item rows use txtItemName instead.
                    txtName.text = string.Empty;
                }

                // The checkbox follows the row data's selected flag each time the row is drawn.
                if (v0.selected)
                {
                    mWCheckBox.Selected = true;
                }
                else
                {
                    mWCheckBox.Selected = false;
                }

                icell.setIcon(cEquipmentVO.icon);
                icell.setQuality(info.ItemQulity);

                if (info.ItemGodFlg == 1)
                {
                    icell.showGodEffect(true);
                }
                else
                {
                    icell.showGodEffect(false);
                }

                icell.setStrong("+" + info.ItemStreng);
                icell.setDescription("LV." + cEquipmentVO.levelRequire);

                // Any profession value other than the three listed shows the general label.
                switch (cEquipmentVO.professionRequire)
                {
                    case (int)(ProfessionType.warrior):
                        txtJob.text = "战士";
                        break;

                    case (int)(ProfessionType.priest):
                        txtJob.text = "道士";
                        break;

                    case (int)(ProfessionType.wizard):
                        txtJob.text = "法师";
                        break;

                    default:
                        txtJob.text = "通用";
                        break;
                }
            }
        }

        /// <summary>
        /// Checking an item not yet chosen asks the window to add it and reverts the checkbox if
        /// refused. Checking an item already chosen does nothing, and unchecking removes it. Rows
        /// without data ignore clicks.
        /// </summary>
        public void GetMySelectItem(bool orSelect)
        {
            if (this.data != null)
            {
                var info = (((EquipForSelectVO)this.data).itemVO);

                ItemSelectWindow window = mvcCharge.fetchView("ItemSelectWindow") as ItemSelectWindow;

                if ((orSelect) && (!window.MSelectCastList.Contains(info)))
                {
                    if (window.trySelecteItem(this))
                    {
                        mWCheckBox.Selected = true;
                    }
                    else
                    {
                        mWCheckBox.Selected = false;
                    }
                }
                else if (!orSelect)
                {
                    window.removeData(this);
                }
            }
        }

        /// <summary>
        /// Builds the extra-property text: a god property line comes first when ItemGodFlg is 1,
        /// then one line per addition attribute. When there are no additions and the flag is 0,
        /// only the no-extra-property text is returned.
        /// </summary>
        string _getAddProps(BagItemVO v0)
        {
            string temp = string.Empty;

            if (v0.info.ItemGodFlg == 1)
            {
                StructGodProperty godProp = v0.info.Attribute.GodProperty;

                temp = "神属性：" + em.getEquipGodProp(godProp.Type, godProp.Value) + "( " + godProp.Level + "星 )\n";
            }

            var mAdds = v0.info.Attribute.AdditionAttribute;

            if (mAdds.Count == 0 && v0.info.ItemGodFlg == 0)
            {
                return "无附加属性！";
            }

            int prop = 0;

            // Wish values are summed, and each addition gets that percent of its MinValue: wish
            // values 10 and 20 give 30, so MinValue 150 adds (30 * 150) / 100 = 45.
            foreach (int key in v0.info.ItemWishValues)
            {
                prop += key;
            }
            foreach (var d in mAdds)
            {
                if (prop == 0)
                {
                    //装备里面属性
                    temp += em.getEquipAddProp(d) + "\n";
                }
                else
                {
                    //装备里面属性
                    temp = temp + em.getEquipAddProp(d) + "(+" + (prop * d.MinValue) / 100 + ")\n";
                }
            }
            string s = string.Empty;

            // The trailing newline from the last line is dropped.
            if (temp.EndsWith("\n"))
            {
                s = temp.Remove(temp.Length - 1);
                return s;
            }

            return temp;
        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);

            switch (objTarget.name)
            {
                case "Sure":

                    // Sends the row's data object itself as the command parameter.
                    this.sendCommand<RequestSwitchEquipCommand>(data);

                    break;
            }
        }
    }


}
