/*
 * A confirmation dialog for spending actions, with a per-action "remember" option. show receives a
 * Data holding a content callback, a confirm callback and a DataType key. If that key is in the
 * static remember list, the confirm callback runs at once and the window hides without being
 * shown. Otherwise the window shows the content text and wires its checkbox to add or remove the
 * key. Any later click hides the window, and only bnOK runs the confirm callback.
 */
using teltabex.assistants.ui;
using teltabex.mvc;
using System;
using teltabex.display;
using System.Collections.Generic;
using Assets.Games.Scripts.teltabex.components;

namespace game.modules.store.views
{
    public class ExpendGoldTipWindow : WWindow
    {
        /// <summary>
        /// Static, so remembered choices are shared by every instance and last for the rest of the
        /// process; nothing here stores them anywhere else.
        /// </summary>
        public static List<DataType> mRememberKeylist = new List<DataType>();
        public override void show(object param = null)
        {
            // param must be a Data; the `as` cast gives null otherwise, and the next line
            // dereferences it.
            Data mdata = param as Data;
            if (mRememberKeylist.Contains(mdata.rememberkey))
            {
                // On the remembered path the action is confirmed straight away and no text is
                // shown.
                mdata.mSureFunl();
                hide();
            }
            else
            {
                base.show(param);
                // The caller's callback produces the content, so the text is computed when the
                // dialog opens.
                this.getChildComponentByName<UILabel>("txtContent").text = mdata.mContentFun();
                // Plain assignment replaces the handler set by an earlier show, so the checkbox
                // acts on the key of the current Data.
                this.getChildComponentByName<WCheckBox>("Toggle").MClickEvent = delegate(bool OrSelect)
                {
                    if (OrSelect)
                    {
                        mRememberKeylist.Add(mdata.rememberkey);
                    }
                    else
                    {
                        // Unchecking removes the key again, so the dialog appears the next time
                        // that action is used.
                        mRememberKeylist.Remove(mdata.rememberkey);
                    }
                };
            }
        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            // Only bnOK runs the stored confirm callback; a click on any other object just hides
            // the window.
            if (objTarget.name == "bnOK")
            {
                ((Data)dataFromShow).mSureFunl();
            }
            hide();
        }

        /// <summary>
        /// Inputs to show: the text callback, the confirm callback, and the key under which a
        /// remember choice is stored.
        /// </summary>
        public class Data
        {
            public ContentFun mContentFun;
            public SureFun mSureFunl;
            public DataType rememberkey;//是否记录
        }
        public delegate void SureFun();
        public delegate string ContentFun();

        /// <summary>
        /// 购买商品
        /// </summary>
        public enum DataType
        {
            /// <summary>
            /// 刷新
            /// </summary>
            Store_Refres,
            /// <summary>
            /// 商城购买物品
            /// </summary>
            Store_BuyItem,
            /// <summary>
            /// 刷新（判断传入参数是否为买劵）
            /// </summary>
            Store_CommonForge_Refresh,
            /// <summary>
            /// 高级刷新
            /// </summary>
            Store_GaojiForge_Refresh,

            /// <summary>
            /// 快速战斗进行写入
            /// </summary>
            Battle_FastFight,
            /// <summary>
            /// 培养
            /// </summary>
            Pet_Train,
            /// <summary>
            /// 血盟创建
            /// </summary>
            Sociaty_Create,
            /// <summary>
            /// 血盟庆功宴
            /// </summary>
            Sociaty_OpenFeast,

            /// <summary>
            /// 购买铜钱
            /// </summary>
            Buy_Coin,
            /// <summary>
            /// //购买背包格子
            /// </summary>
            Buy_BagGrid,

            /// <summary>
            /// 洗点
            /// </summary>
            Pet_ResertSkill,
            /// <summary>
            /// 采矿请工人
            /// </summary>
            DigMine_ZhaoMu,
            /// <summary>
            /// 采矿加速
            /// </summary>
            DigMine_JiaSu,
            /// <summary>
            /// 元神合魂
            /// </summary>
            Ghost_Hunyu,
            /// <summary>
            /// 物品探索购买
            /// </summary>
            Ghost_Story_refresh,
            /// <summary>
            /// 血盟材料不足，允许购买
            /// </summary>
            Sociaty_Cost,
            /// <summary>
            /// 鼓舞次数购买
            /// </summary>
            WorldBoss_buff,
            /// <summary>
            /// 面板复活次数购买
            /// </summary>
            WorldBoss_relive,
            /// <summary>
            /// 英雄副本重置次数购买
            /// </summary>
            HERO_TOWER_RESET
        }
    }

}
