/*
 * The main arena screen shows the player's rank, power, name, points, remaining challenges and
 * rank reward, plus the sorted list of opponents. Its buttons lead to the store, ranking, reward,
 * help and purchase flows. Start caches the models and labels, binds two model properties to label
 * updates and requests athletic info; Refresh handles the reply. dispose removes the same two
 * bindings, so each binding added in Start needs a matching removal there.
 */
using UnityEngine;
using teltabex.mvc;
using teltabex.display;
using game.modules.roleModule.model;
using game.service.data;
using game.common.utils;
using teltabex;
using teltabex.commands;
using teltabex.vo;
using game.modules.palaistra.views.comp;
using game.modules.palaistra.model;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.loginModule.commands;
using game.common.vo;
using game.modules.mainModule.model;
using teltabex.assistants.ui;
using game.modules.bag.model;
using game.modules.config.models;
using System.Collections.Generic;
using teltabex.assistants.ui.comps;
using game.modules.bag.model.vo;
using game.modules.bag.model;
using game.modules.roleModule.commands;
using game.common.enums;
using game.modules.bag.model.vo;

namespace game.modules.palaistra.views {
    /// <summary>
    /// 竞技场UI
    /// </summary>
    public class PalaistraWindow : WExclusionaryWindow
    {

        /// <summary>
        /// Groups the player panel's label and sprite references. It is a struct, but its fields
        /// are references, so setting text through mPlayer changes the scene objects.
        /// </summary>
        struct Player
        {
            public UISprite mIcon;
            public UILabel mPaiming;
            public UILabel mZhanli;
            public UILabel mName;
            public UILabel mRongyu;
            public UILabel mTiaoZhanShu;
            public UILabel mJiangli;


        }
        WDynamicList mAIList;
        Player mPlayer;
        MainModel mMainModel;
        PalaistraModel mPalaistraModel;
        public UILabel mAwardTip;
        public PalaistraWindow()
        {
        }

        protected override void Start()
        {
            base.Start();
            mMainModel = mvcCharge.fetchModel<MainModel>();
            mPalaistraModel = mvcCharge.fetchModel<PalaistraModel>();
            // The paths under "Player/" must match the prefab; the labels are filled later by
            // Refresh and the two binding handlers.
            mPlayer = new Player()
            {
                mIcon = getChildComponentByName<UISprite>("Player/Icon"),
                mPaiming = getChildComponentByName<UILabel>("Player/paiming"),
                mZhanli = getChildComponentByName<UILabel>("Player/zhandouli"),
                mName = getChildComponentByName<UILabel>("Player/name"),
                mRongyu = getChildComponentByName<UILabel>("Player/rongyuzhi"),
                mTiaoZhanShu = getChildComponentByName<UILabel>("Player/tiaozhancishu"),
                mJiangli = getChildComponentByName<UILabel>("Player/jiangli"),
            };
            mAIList = getChildComponentByName<WDynamicList>("AIList");

            mAIList.setArrangeMethod(-180, true);
            // Binds the handlers to the model's AthleticPoint and surplusTimes properties; both
            // bindings are removed again in dispose.
            mPalaistraModel.addDataBinding(SetJingjidian, "AthleticPoint");
            mPalaistraModel.addDataBinding(_refreshTimes, "surplusTimes");
            mPalaistraModel.request_MsgGetAthleticInfoData();

			CWorldEventsDBModel model = mvcCharge.fetchModel<CWorldEventsDBModel>();
			// Every event with eventMainType 2 writes the tip, so the last one enumerated decides
			// it. The hour shown comes from endTime parsed as a TimeSpan.
			foreach(var item in model.getCollection ())
			{
				CWorldEventsVO vo = item.Value as CWorldEventsVO;
				if(vo.eventMainType == 2)
				{
					mAwardTip.text = "每日" + System.TimeSpan.Parse(vo.endTime).Hours + "点发放奖励";
				}
			}

        }
        
        void _refreshTimes(object objData)
        {
            mPlayer.mTiaoZhanShu.text = "挑战剩余次数：" + mPalaistraModel.mPlayerData.Surplustimes;
        }
        /// <summary>
        /// Last rank received in Refresh; BtnAward passes it to the award window, which uses it to
        /// highlight and scroll to the player's band.
        /// </summary>
        int mRank ;
        public void Refresh(object param)
        {
            // Only an athletic-info result is handled; any other param is ignored.
            if (param is MsgGetAthleticInfoResult)
            {
                MsgGetAthleticInfoResult resultData = param as MsgGetAthleticInfoResult;
                mRank = resultData.AthleticRanking;
                mPlayer.mIcon.spriteName = get_mRoleIcon(mMainModel.roleInfo.Profession, mMainModel.roleInfo.Sex);
                mPlayer.mPaiming.text = resultData.AthleticRanking.ToString();
                mPlayer.mZhanli.text = "总战力：" + mMainModel.allPower;

                mPlayer.mName.text = "LV" + mMainModel.level + " " + mMainModel.nickName;

                mPlayer.mRongyu.text = mPalaistraModel.AthleticPoint+string.Empty;

                mPlayer.mTiaoZhanShu.text = "挑战剩余次数：" + resultData.Surplustimes;

                mPlayer.mJiangli.text = mPalaistraModel.showMyRankAward(resultData.AthleticRanking);

                List<StrucRoleAthleticRankingInfo> pRank = resultData.Enemys;
                // Opponents are sorted in place with the model's comparer before reaching the
                // list.
                pRank.Sort(mPalaistraModel._sortOnRank);
                mAIList.setDataSource(pRank.ToArray());
            }

        }

        public void SetJingjidian(object param)
        {
            mPlayer.mRongyu.text = mPalaistraModel.AthleticPoint+string.Empty;
        }

        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                case "duihuanjiangli":
                    {
                        sendCommand<OpenWindowCommand>(new WindowVO("StoreWindow", 2));
                    }
                    break;
                case "shiqiangzhanshen":
                    {
                        sendCommand<OpenWindowCommand>(new WindowVO("PalaistraListWindow", null));

                    }
                    break;
                case "shoudongshuaxin":
                    {
                        mPalaistraModel.request_MsgGetAthleticInfoData();
                    }
                    break;
                case "BtnAward":
                    {
                        AwardWindowDataVO mData = new AwardWindowDataVO();
                        // Type 1 selects the rank rewards; the award window treats type 2 as the
                        // damage reward table.
                        mData.type = 1;
                        mData.myRank = mRank;
                        sendCommand<OpenWindowCommand>(new WindowVO("PalaistraAwardWindow", mData));
                    }
                    break;

                case "bnHelp":
                    sendCommand<ShowHelpWindowCommand>(10003);
                    break;
                case "bnBuy":
                    _buyTimes();
                    break;
            }
        }
        void _buyTimes()
        {
            // Purchases left today are Totaltimes minus BuySurplustimes, so 5 and 2 leave 3. At 0
            // or below a popup replaces the confirm window, with a different text below VIP level
            // 13.
            int buyTimes = mPalaistraModel.mPlayerData.Totaltimes - mPalaistraModel.mPlayerData.BuySurplustimes;
            if (buyTimes <= 0)
            {
                if (mMainModel.vipInfo.Level < 13)
                {
                    PopUpTextManager.getInstance().add("[ff0000]今日购买次数已经用完，请提升VIP等级[-]");
                }
                else
                {
                    PopUpTextManager.getInstance().add("[ff0000]今日购买次数已经用完[-]");
                }
            }
            else
            {
                game.modules.store.views.ExpendGoldTipWindow.Data tipData = new game.modules.store.views.ExpendGoldTipWindow.Data();
                // The confirm window calls GetContent for its message and calls SureDelegate on
                // confirmation, which sends the buy request.
                tipData.mContentFun = GetContent;
                tipData.mSureFunl = SureDelegate;
                tipData.rememberkey = game.modules.store.views.ExpendGoldTipWindow.DataType.Battle_FastFight;

                sendCommand<OpenWindowCommand>(new WindowVO("ExpendGoldTipWindow", tipData));
            }

        }

        string GetContent()
        {
            int rowtimes = mPalaistraModel.mPlayerData.Totaltimes - mPalaistraModel.mPlayerData.BuySurplustimes;
            game.modules.store.model.StoreModel mStoreModel = mvcCharge.fetchModel<game.modules.store.model.StoreModel>();
            // The cost is looked up for purchase number BuySurplustimes + 1, the next purchase, so
            // with 2 already bought it asks for the third. The count shown is the same difference
            // that _buyTimes checks.
            return "购买次数将使用[ff9812]" + mStoreModel.GetExpendDicToString(41, mPalaistraModel.mPlayerData.BuySurplustimes + 1) + "[-]你确定要使用吗？\n今日可购买次数：[ff9812]" + rowtimes + "[-]";
        }

        void SureDelegate()
        {
            mPalaistraModel.requestBuyTimes();

        }

        /// <summary>
        /// Returns null for an amount of 0 or less so callers can skip it; type 0 gets the first
        /// currency label and any other type the second.
        /// </summary>
        string Get_MoneyText(int type, int cout)
        {
            string vText = string.Empty;
            if (cout <= 0)
            {
                return null;
            }

            if (type == 0)
            {
                vText = vText + "元宝：" + cout;
            }
            else
            {
                vText = vText + "银币：" + cout;
            }
            return vText;
        }

        /// <summary>
        /// Returns null when the item template is unknown. Otherwise the text starts with a comma
        /// so it can be appended to a reward line, with the item name coloured by quality.
        /// </summary>
        string Get_AwardItemText(StructAthleticAwardItem mAwardItem)
        {
            string str = null;
            CEquipmentDBModel mEquipmentDBModel = mvcCharge.fetchModel<CEquipmentDBModel>();
            CEquipmentVO vo = mEquipmentDBModel.getCEquipmentVO(mAwardItem.ItemTempletId);
            if (vo != null)
            {
                str = str + mAwardItem.Counts.ToString() + "个" + Utils.getRichColorTextByQuality(vo.name, mAwardItem.Quailty);
            }
            else
            {
                return null;
            }
            return "," + str;
        }


        /// <summary>
        /// Builds the sprite name from a profession prefix and a sex suffix; unknown values fall
        /// back to the Warrior and Man parts. Taoist with Women gives "daoshi_nvs".
        /// </summary>
        string get_mRoleIcon(int mProfession, int mSex)
        {
            string icon = string.Empty;
            switch (mProfession)
            {
                case (int)EnumRoleProfession.Warrior:
                    icon = "zhanshi_";
                    break;

                case (int)EnumRoleProfession.Taoist:
                    icon = "daoshi_";
                    break;

                case (int)EnumRoleProfession.Wizard:
                    icon = "fashi_";
                    break;
                default:
                    icon = "zhanshi_";
                    break;
            }
            switch (mSex)
            {
                case (int)EnumRoleSex.Man:
                    icon += "nans";
                    break;
                case (int)EnumRoleSex.Women:
                    icon += "nvs";
                    break;
                default:
                    icon += "nans";
                    break;
            }
            return icon;
        }

        public override void dispose()
        {
            mPalaistraModel.removeDataBinding(SetJingjidian, "AthleticPoint");
            mPalaistraModel.removeDataBinding(_refreshTimes, "surplusTimes");
            
            base.dispose();

            
        }
    }

}
