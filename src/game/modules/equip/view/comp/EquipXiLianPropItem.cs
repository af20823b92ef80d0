/*
 * Renders one StructAttribute row of a list, comparing its MinValue with the earlier value stored
 * in EquipModel.xiLianProps under the same attribute type. The text is green, or red when the new
 * value is lower. It ends with MAX when MinValue equals MinTempletValue, or with the signed change
 * otherwise. The progress bar shows MinValue as a percent of MinTempletValue. Subclasses replace
 * _updateUICustom to change the text while reusing _updateUI.
 */
using game.common.components;
using game.modules.equip.model;
using game.modules.roleModule.model;
using game.modules.roleModule.view;
using game.service.data;
using System;
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.equip.view.comp
{
    //装备洗炼界面的属性
    public class EquipXiLianPropItem : WListItem
    {
        public EquipXiLianPropItem()
        {
        }

        protected override void Start()
        {
            base.Start();
            FilledProgressBar mProgress = getChildComponentByName<FilledProgressBar>("progressBar");
            // The bar starts at zero until the first data update sets it.
            mProgress.percent = 0;
        }

        protected override void _updateUI(object objParam)
        {
            //触发基类函数
            base._updateUI(objParam);

            _updateUICustom();
        }

        protected virtual void _updateUICustom()
        {
            EquipModel em = mvcCharge.fetchModel<EquipModel>();
            string s = "[00FF00]";
            StructAttribute sai = data as StructAttribute;
            int old = 0;

            // A type missing from xiLianProps leaves old at 0, so any positive value shows as a
            // gain.
            em.xiLianProps.TryGetValue((int)(sai.Type), out old);

            if (sai.MinValue < old)
            {
                s = "[FF0000]";
            }

            s += em.getEquipAddProp(sai);

            FilledProgressBar mProgress = getChildComponentByName<FilledProgressBar>("progressBar");

            if (sai.MinValue == sai.MinTempletValue)
            {
                s = s + "[-]" + "[FFD800](MAX)" + "[-]";

                // At the cap the bar also switches to the MAX sprite.
                mProgress.GetComponent<UISprite>().spriteName = "com_XiLianShuXingZhiMAX";
            }
            else
            {
                // A negative number carries its own minus sign, so old 55 and new 40 give (-15);
                // an unchanged value adds nothing.
                int xilian = sai.MinValue - old;
                if (xilian > 0)
                    s = s + " (+" + xilian + ")[-]";
                else if (xilian < 0)
                    s = s + " (" + xilian + ")[-]";
            }
            getChildComponentByName<UILabel>("txtProp").text = s;
            // Integer percent: 45 of 60 gives 4500 / 60 = 75.
            mProgress.percent = (sai.MinValue * 100) / (sai.MinTempletValue);
        }

        /// <summary>
        /// Weights MinValue by attribute type; the casts truncate, so type 2 with 15 scores 7, and
        /// types not listed score 0.
        /// </summary>
        protected int getScore(StructAttribute sai)
        {
            int score = 0;

            switch (sai.Type)
            {
                case 1:  // 攻击
                    score = sai.MinValue;
                    break;
                case 2:  // 防御
                    score = (int)(sai.MinValue * .5f);
                    break;
                case 3:  // 生命
                    score = (int)(sai.MinValue * 8);
                    break;
                case 4:  // 速度
                    score = (int)(sai.MinValue * 4);
                    break;
                case 5:  // 暴击
                    score = (int)(sai.MinValue * 4);
                    break;
                case 7:	// 免暴
                    score = (int)(sai.MinValue * 3.2f);
                    break;
                case 8:	// 命中
                    score = (int)(sai.MinValue * 2.7f);
                    break;
                case 10:// 闪避
                    score = (int)(sai.MinValue * 1.7f);
                    break;
            }

            return score;
        }

        public StructAttribute getData()
        {
            return data as StructAttribute;
        }
    }
}
