/*
 * List item for one tower floor, fed with CFightTowerVO rows or null by the tower window.
 * _updateUI compares the row's id with the model's current, max-fightable and max floors to choose
 * a panel. The current floor shows its own reward with the role icon, or the cumulative reward at
 * the top floor. A later floor shows its own reward without the icon. The floor just below current
 * shows the cumulative reward with a claim button or claimed tag. Any other floor hides the fight
 * panel. The models it reads are fetched in Start.
 */
using teltabex.components;
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.mvc;
using teltabex.display;
using game.modules.task.models;
using game.modules.task.models.vo;
using teltabex.assistants.ui;
using game.common;
using game.modules.heroTower.model.vo;
using game.modules.heroTower.model;
using game.service;
using game.common.utils;
using game.modules.mainModule.model;
using game.service.data;
using game.modules.config.models;
using game.modules.config.models.dbvo;

namespace game.modules.heroTower.views.comps
{
    public class HeroTowerFloorItem : WListItem
    {
        //{SLOT_BEGIN_DEFINITIONS
        public UILabel    txtTitle;
        public UILabel    txtFloor;
        public UILabel    txtRewards;
        public UILabel    txtRewards2;
        public WButton    bnGetWard;
        public UISprite   spTitleBg;
        public UISprite   roleIcon;
        public UISprite   roleIconBG;
        public UISprite   flagFinished;
        public UISprite   fightUI;
        //SLOT_END}
        
        private HeroTowerModel mHeroTowerModel;
        private MainModel mMainModel;
        /// <summary>
        /// The models are fetched here, so _updateUI relies on Start having run before the first
        /// data arrives.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            mHeroTowerModel = mvcCharge.fetchModel<HeroTowerModel>();
            mMainModel = mvcCharge.fetchModel<MainModel>();
        }


        protected override void _updateUI(object objParam)
        {

//{SLOT_BEGIN_UI

            base._updateUI(objParam);
            // Null comes from an unfilled slot in the window's three-row list; both panels are
            // hidden and nothing else is touched.
            if (data == null)
            {
                flagFinished.gameObject.SetActive(false);
                fightUI.gameObject.SetActive(false);
                return;
            }
            CFightTowerVO cFightTowerData = data as CFightTowerVO;
            txtFloor.text = cFightTowerData.id + "层";
            fightUI.gameObject.SetActive(true);
            // Each call first resets the finished flag, the fight panel and the reward tag, so
            // state from an earlier call doesn't persist.
            flagFinished.gameObject.SetActive(false);
            getChildByName("fightUI/txtRewardFlag").visible = false;
            // Example with current 5: floor 4 takes the cumulative branch, 5 the current branch
            // and 6 the later-floor branch.
            if (cFightTowerData.id == mHeroTowerModel.CurrentTowerLayer)
            {
                // The cumulative panel replaces the own-reward panel only when current,
                // max-fightable and total floors are all equal, meaning the top floor has been
                // reached.
                if (cFightTowerData.id == mHeroTowerModel.MaxCanFightTowerLayer && mHeroTowerModel.MaxCanFightTowerLayer == mHeroTowerModel.MaxTowerLayer)
                {
                    txtTitle.text = "累积奖励";
                    roleIconBG.gameObject.SetActive(false);
                    roleIcon.gameObject.SetActive(false);
                    spTitleBg.color = new Color32(209, 90, 26, 255);
                    txtRewards.text = string.Format("[FECE6E]经验：[-]{0}\n银币：{1}", cFightTowerData.fastFightExp, cFightTowerData.fastFightMoney);
                    txtRewards2.text = "升品石:" + cFightTowerData.fastFightItemCount;
                    // The claim button and the claimed tag are shown as exclusive states driven by
                    // HasGetReward.
                    if (mHeroTowerModel.HasGetReward)
                    {
                        bnGetWard.visible = false;
                        getChildByName("fightUI/txtRewardFlag").visible = true;
                    }
                    else
                    {
                        getChildByName("fightUI/txtRewardFlag").visible = false;
                        bnGetWard.visible = true;
                    }
                }
                else
                {
                    // A normal current floor shows its drop rewards with the player's role
                    // portrait.
                    txtTitle.text = "本关奖励";
                    roleIconBG.gameObject.SetActive(true);
                    roleIcon.gameObject.SetActive(true);
                    spTitleBg.color = new Color32(0, 94, 86, 255);
                    //切换主角icon，因为每个角色职业和性别icon都不一样
                    roleIcon.spriteName = get_mRoleIcon(mMainModel.roleInfo.Profession, mMainModel.roleInfo.Sex);
                    txtRewards.text = string.Format("[FECE6E]经验：[-]{0}\n银币：{1}", cFightTowerData.dropExp, cFightTowerData.dropMoney);
                    txtRewards2.text = "升品石:" + cFightTowerData.dropItemCount2;
                    bnGetWard.visible = false;
                }
            }
            else if (cFightTowerData.id > mHeroTowerModel.CurrentTowerLayer)
            {
                // Floors above current show only their drop rewards, with no portrait and no claim
                // button.
                txtTitle.text = "本关奖励";
                roleIconBG.gameObject.SetActive(false);
                roleIcon.gameObject.SetActive(false);
                spTitleBg.color = new Color32(0, 94, 86, 255);

                txtRewards.text = string.Format("[FECE6E]经验：[-]{0}\n银币：{1}", cFightTowerData.dropExp, cFightTowerData.dropMoney);
                txtRewards2.text = "升品石:" + cFightTowerData.dropItemCount2;
                bnGetWard.visible = false;

                flagFinished.gameObject.SetActive(false);
            }
            else if (cFightTowerData.id == mHeroTowerModel.CurrentTowerLayer - 1)
            {
                // The floor just below current shows the fast-fight totals as the cumulative
                // reward that can be claimed.
                txtTitle.text = "累积奖励";
                roleIconBG.gameObject.SetActive(false);
                roleIcon.gameObject.SetActive(false);
                spTitleBg.color = new Color32(209, 90, 26, 255);
                txtRewards.text = string.Format("[FECE6E]经验：[-]{0}\n银币：{1}", cFightTowerData.fastFightExp, cFightTowerData.fastFightMoney);
                txtRewards2.text = "升品石:" + cFightTowerData.fastFightItemCount;
                if (mHeroTowerModel.HasGetReward)
                {
                    bnGetWard.visible = false;
                    getChildByName("fightUI/txtRewardFlag").visible = true;
                }
                else
                {
                    getChildByName("fightUI/txtRewardFlag").visible = false;
                    bnGetWard.visible = true;
                }
            }
            else
            {
                // Reached for floors two or more below current. Example: at top floor 30 the
                // window shows 28, 29, 30, and floor 28 lands here.
                flagFinished.gameObject.SetActive(false);
                fightUI.gameObject.SetActive(false);
            }

//SLOT_END}
        
        }

        /// <summary>
        /// Builds reward text with experience and money, then adds one quality-coloured line per
        /// drop slot whose template id is nonzero, looked up in the equipment config.
        /// </summary>
        string getAwardStr(CFightTowerVO mdata)
        {
            string str = "  角色经验："+mdata.dropExp + "\n  银币：" + mdata.dropMoney + "\n";
            CEquipmentDBModel eModel = mvcCharge.fetchModel<CEquipmentDBModel>();
            if (mdata.dropItemTempleteId1 != 0)
            {
                CEquipmentVO vo = eModel.getCEquipmentVO(mdata.dropItemTempleteId1);
                str += "  " + Utils.getRichColorTextByQuality(vo.name + "x" + mdata.dropItemCount1, mdata.dropItemQuailty1);
            }
            if (mdata.dropItemTempleteId2 != 0)
            {
                CEquipmentVO vo = eModel.getCEquipmentVO(mdata.dropItemTempleteId2);
                str += "  " + Utils.getRichColorTextByQuality(vo.name + "x" + mdata.dropItemCount2, mdata.dropItemQuailty2);
            }
            if (mdata.dropItemTempleteId3 != 0)
            {
                CEquipmentVO vo = eModel.getCEquipmentVO(mdata.dropItemTempleteId3);
                str += "  " + Utils.getRichColorTextByQuality(vo.name + "x" + mdata.dropItemCount3, mdata.dropItemQuailty3);
            }
            return str;
        }
        
        /// <summary>
        /// Returns a sprite name from a profession prefix and a sex suffix; unknown values fall
        /// back to the first case of each. Example: profession 2, sex 2 gives "daoshi_nvs".
        /// </summary>
        string get_mRoleIcon(int mProfession, int mSex)
        {
            string mstr = string.Empty;
            switch (mProfession)
            {
                case 1://战士
                    mstr = "zhanshi_";
                    break;
                case 2://道士
                    mstr = "daoshi_";
                    break;
                case 3://法师
                    mstr = "fashi_";
                    break;
                default:
                    mstr = "zhanshi_";
                    break;
            }

            switch (mSex)
            {
                case 1://男
                    mstr += "nans";
                    break;
                case 2://女
                    mstr += "nvs";
                    break;
                default:
                    mstr += "nans";
                    break;
            }
            return mstr;
        }
}
}
