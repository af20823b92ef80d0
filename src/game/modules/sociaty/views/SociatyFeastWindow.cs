/*
 * Shows the guild feast list and lets the player open a feast of type 1, 2 or 3. Start writes each
 * type's gold cost from the dinner config, binds Refresh to the model's GuildDinnerInfo key and
 * requests the feast data; Refresh sorts the reply and hands it to the dynamic list. A click on a
 * type button goes through openDinner, which checks the VIP allowance and then opens a gold-cost
 * confirmation window whose text comes from TipInfo and whose confirm callback sends the open
 * request.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using teltabex;
using teltabex.display;
using teltabex.mvc;
using teltabex.assistants.ui;
using teltabex.commands;
using teltabex.vo;
using UnityEngine;
using teltabex.mvc;
using game.modules.sociaty.model;
using game.modules.sociaty.views.comps;
using game.service.data;
using teltabex.assistants.ui.comps;
using game.modules.store.views;
using game.service;
using game.modules.mainModule.model;
using game.modules.config.models.dbvo;
using game.modules.config.models;

namespace game.modules.sociaty.views
{
    //血盟宴会窗口
	public class SociatyFeastWindow : WWindow
	{
        /// <summary>
        /// Shared model: the source of feast data, the target of open requests, and the provider of
        /// reward descriptions for TipInfo.
        /// </summary>
        SociatyModel mSociatyModel;
        WDynamicList mWDynamicList;

        /// <summary>
        /// Cost labels for dinner types 1, 2 and 3, filled once in SetOpenDinnerExpendInfo.
        /// </summary>
        UILabel mbiaozhun;
        UILabel mgaodang;
        UILabel mshehua;

        //自己的id
        int m_nMyUserId;
        /// <summary>
        /// The player's id and nickname, read in Start and used by the sort in Refresh to decide
        /// whether a feast belongs to the player.
        /// </summary>
        string m_strMyUserName;
        protected override void Start()
        {
            base.Start();

            mbiaozhun = getChildComponentByName<UILabel>("biaozhun/Label");
            mgaodang = getChildComponentByName<UILabel>("gaodang/Label");
            mshehua = getChildComponentByName<UILabel>("shehua/Label");

            SetOpenDinnerExpendInfo();

            mSociatyModel = mvcCharge.fetchModel<SociatyModel>();
            mWDynamicList = getChildComponentByName<WDynamicList>("FeastList");
            mWDynamicList.setArrangeMethod(-200,true);


            mSociatyModel.addDataBinding(Refresh,"GuildDinnerInfo");
            mSociatyModel.reuqest_MsgGetGuildDinnerData();

            m_nMyUserId = mvcCharge.fetchModel<MainModel>().roleId;
            m_strMyUserName = mvcCharge.fetchModel<MainModel>().nickName;

        }


        void SetOpenDinnerExpendInfo()
        {

            CGuildDinnerDBModel _cmodel = mvcCharge.fetchModel<CGuildDinnerDBModel>();
            CGuildDinnerVO vo=_cmodel.getCGuildDinnerVO(1);
            mbiaozhun.text = "消耗" + vo.goldPrice + "元宝";

            vo = _cmodel.getCGuildDinnerVO(2);
            mgaodang.text = "消耗" + vo.goldPrice + "元宝";

            vo = _cmodel.getCGuildDinnerVO(3);
            mshehua.text = "消耗" + vo.goldPrice + "元宝";


        }

        void Refresh(object objparam)
        {
            if(objparam!=null){

                MsgGetGuildDinnerResult result = objparam as MsgGetGuildDinnerResult;
                List<StructGuildDinnerInfo> arr=result.GuildDinner;

                //排序规则
                //自己参加或开启的排在后面
                //再次是把高等级的放在前面
                //再次开启时间早的放在前面
                arr.Sort((StructGuildDinnerInfo x,StructGuildDinnerInfo y)=>{

                    //是否是自己参加的，或者自己开的。
                    bool s= (x.JoinRoles.Contains( m_nMyUserId) || x.OpenRoleName==m_strMyUserName);
                    bool s1 = (y.JoinRoles.Contains(m_nMyUserId) || y.OpenRoleName == m_strMyUserName);
                    // Ranks the player's own or joined feasts after all others. Within a group, a
                    // higher DinnerType comes first, then an earlier DinnerOpenTime. For example,
                    // a joined type-3 feast sorts after an unjoined type-1 one, and of two
                    // unjoined type-2 feasts opened at 50 and 100, the one opened at 50 comes
                    // first.
                    if (s && !s1)
                    {
                        return 1;
                    }
                    else if (s1 && !s)
                    {
                        return -1;
                    }
                    else
                    {
                        if (x.DinnerType>y.DinnerType)
                        {
                            return -1;
                        }
                        else if (x.DinnerType<y.DinnerType)
                        {
                            return 1;
                        }
                        else
                        {
                            if (x.DinnerOpenTime > y.DinnerOpenTime)
                            {
                                return 1;
                            }
                            else if (x.DinnerOpenTime < y.DinnerOpenTime)
                            {
                                return -1;
                            }

                        }
                    }

                    // Feasts with equal group, type and open time count as equal; List.Sort is not
                    // stable, so such feasts may appear in any order.
                    return 0;
                });

                mWDynamicList.setDataSource(arr.ToArray());

            }


        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            // Each button name maps to a dinner type, a display name and the VIP level shown if
            // the check fails.
            switch(objTarget.name)
            {
                case "biaozhun":

                    openDinner(1, "标准宴会",0);
                    break;
                case "gaodang":
                    openDinner(2, "高档宴会",2);
                    break;
                case "shehua":
                    openDinner(3, "奢华宴会",4);
                    break;

            }
        }

        //i宴会类型：标准宴会-1，高档宴会-2，奢华宴会-3
        private void openDinner(int i,string mDinnerType,int nVip)
        {
            MainModel mMainModel=mvcCharge.fetchModel<MainModel>();

            // vipInfo.cdata.openDinner is compared as the highest dinner type allowed. With a
            // value of 2, types 1 and 2 pass, while type 3 shows a popup naming VIP 4 (the third
            // argument) and stops here.
            if (mMainModel.vipInfo.cdata.openDinner < i)
            {
                PopUpTextManager.getInstance().add("VIP等级不够,需要VIP" + nVip);
                return;
            }


            ExpendGoldTipWindow.Data mExpendGoldData = new ExpendGoldTipWindow.Data();
            // The tip text is built by a callback, so cost, guest count and rewards are read when
            // the confirmation window asks for them.
            mExpendGoldData.mContentFun = ()=>{
                return TipInfo(i,mDinnerType);
            };
            //发消息
            mExpendGoldData.mSureFunl = () =>
            {
                mSociatyModel.reuqest_MsgOpenGuildDinnerData(i);
            };
            mExpendGoldData.rememberkey = ExpendGoldTipWindow.DataType.Sociaty_OpenFeast;

            this.sendCommand<OpenWindowCommand>(new WindowVO("ExpendGoldTipWindow",mExpendGoldData));
        }

        private string TipInfo(int i,string mDinnerType)
        {
            CGuildDinnerDBModel _cmodel = mvcCharge.fetchModel<CGuildDinnerDBModel>();

            // Cost and guest count come from the config row for dinner type i; the reward lines
            // come from the model.
            CGuildDinnerVO vo=_cmodel.getCGuildDinnerVO(i);
            List<string> rewards = mSociatyModel.getOpenDinnerRewardsDesc(i);

            // 将消耗XXX元宝开办[ffd200]XXXX宴会[-]能宴请XX个血盟成员\n[ff0000]获得奖励：木头X100\n矿石X100";
            string strMsg = "将消耗" + vo.goldPrice + "元宝开办"+ "[ffd200]" + mDinnerType + "[-]"+"能宴请" + vo.guildRoleCounts + "个血盟成员" + "\n[ff0000]获得奖励：";
            // Each reward goes on its own line inside the red colour span opened above, which the
            // [-] tag then closes.
            foreach (string s in rewards)
            {
                strMsg += "\n" + s;
            }
            strMsg += "[-]";
            return strMsg;
        }

        public override void dispose()
        {
            base.dispose();
            mSociatyModel.removeDataBinding(Refresh, "GuildDinnerInfo");
        }

    }
}
