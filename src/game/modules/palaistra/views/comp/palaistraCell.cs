/*
 * List cell for one arena opponent: _updateUI fills the icon, ranking, fight power and
 * level-plus-name from a StrucRoleAthleticRankingInfo, then hides the cell and schedules a
 * staggered pop-in. The pop-in runs in three stages: _updateUI adds a 0.3-second fade-in, _doShow
 * runs after a delay based on the list index, makes the cell visible and scales it from 0 to 1.3,
 * and _OnFinish scales it back to 1. Clicking the icon opens ArenaRoleWindow for the stored role
 * id. Clicking a child named juedou starts an arena battle if the player has fights left.
 */
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.assistants.ui;
using teltabex.display;
using game.modules.mainModule.model;
using game.service.data;
using game.modules.palaistra.model;
using teltabex.vo;
using teltabex.commands;
using game.modules.battle.model.vo;
using game.modules.map.commands;
using teltabex.assistant.manager;
namespace game.modules.palaistra.views.comp
{
    public class palaistraCell :WListItem
    {
        private UISprite mIcon;
        private UILabel mPaiming;
        private UILabel mZhanli;
        private UILabel mName;

        /// <summary>
        /// Enemy id copied in _updateUI, so an icon click opens the window for the row that was
        /// shown last.
        /// </summary>
        private int m_roleID;
        public palaistraCell()
	    {}

         protected override void Start()
        {
            base.Start();
            // Starts hidden; the cell only appears once _doShow runs after data has arrived.
            visible = false;
            mIcon = getChildComponentByName<UISprite>("icon");
            mPaiming = getChildComponentByName<UILabel>("paiming");
            mZhanli = getChildComponentByName<UILabel>("zhandouli");
            mName = getChildComponentByName<UILabel>("name");
            addClickListener(mIcon.gameObject, _Click);
            if (mIcon.GetComponent<BoxCollider>() == null)
            {
                BoxCollider bc= mIcon.gameObject.AddComponent<BoxCollider>();
                bc.size = new Vector3(mIcon.width, mIcon.height, 0);
            }
        }
        private void _Click(GameObject obj)
        {
            sendCommand<OpenWindowCommand>(new WindowVO("ArenaRoleWindow", m_roleID));
        }
        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            if (objParam == null)
            {
                return;
            }
            StrucRoleAthleticRankingInfo info = objParam as StrucRoleAthleticRankingInfo;
            StructRoleSimpleInfo mData = info.Enemy;
            m_roleID = mData.Id;
            mIcon.spriteName = get_mRoleIcon(mData.Profession, mData.Sex);
            mPaiming.text = "排名："+info.AthleticRanking;
            mZhanli.text = "总战力：" + mData.FightPower;
            // Unlike the ranking cell, a space separates level and name, giving "LV.12" then a
            // space and the name.
            mName.text = "LV." + mData.Level + " " + mData.RoleName;

            visible = false;
            // Tweens left over from an earlier refresh are destroyed first, so each refresh starts
            // with one fresh fade and no leftover scale tween.
            if (gameObject.GetComponent<TweenAlpha>() != null)
            {
                GameObject.DestroyImmediate(gameObject.GetComponent<TweenAlpha>());
            }
            TweenAlpha tweenAlpha = gameObject.AddComponent<TweenAlpha>();
            tweenAlpha.from = 0;
            tweenAlpha.to = 1;
            tweenAlpha.style = UITweener.Style.Once;
            // Ease-in-out curve from (0,0) to (1,1); all three tweens in this cell use the same
            // curve and 0.3-second duration.
            tweenAlpha.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
            tweenAlpha.duration = 0.3f;

            if (gameObject.GetComponent<TweenScale>() != null)
            {
                GameObject.DestroyImmediate(gameObject.GetComponent<TweenScale>());
            }

            // The delay is 150 times the list index, so index 0 shows at once, index 2 waits 300
            // and index 4 waits 600, which staggers the cells one after another.
            uint doTime = (uint)(indexOfList * 150);
            WTimerManager.Instance.addTimeout(_doShow, doTime, null);
        }
        
       private void _doShow(object para)
        {
            // The timeout can fire after the cell has been disposed; in that case nothing is shown
            // or tweened.
            if(disposed)
            {
                return;
            }
           visible = true;

           TweenScale tweenScale = gameObject.AddComponent<TweenScale>();
           tweenScale.from = new Vector3(0, 0, 0);
           tweenScale.to = new Vector3(1.3f, 1.3f, 1.3f);
           tweenScale.style = UITweener.Style.Once;
           tweenScale.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
           tweenScale.duration = 0.3f;

           // Chains the settle stage: when the overshoot to 1.3 finishes, _OnFinish scales the
           // cell back to 1.
           EventDelegate.Add(tweenScale.onFinished, _OnFinish);
        }

        private void _OnFinish()
        {
            // Drops the finished overshoot tween before adding the settle tween from 1.3 to 1.
            if (gameObject.GetComponent<TweenScale>() != null)
            {
                GameObject.DestroyImmediate(gameObject.GetComponent<TweenScale>());
            }
            TweenScale tweenSc1 = gameObject.AddComponent<TweenScale>();
            tweenSc1.style = UITweener.Style.Once;
            tweenSc1.from = new Vector3(1.3f, 1.3f, 1.3f);
            tweenSc1.to = new Vector3(1f, 1f, 1f);
            tweenSc1.style = UITweener.Style.Once;
            tweenSc1.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
            tweenSc1.duration = 0.3f;
        }

        
        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            if (objTarget.name == "juedou")
            {
                PalaistraModel mPModel = mvcCharge.fetchModel<PalaistraModel>();
                // With zero or fewer remaining fights only a popup text is shown; otherwise the
                // row's data goes to StartMapBattleCommand with battle type 3.
                if (mPModel.mPlayerData.Surplustimes <= 0)
                {
                    PopUpTextManager.getInstance().add("你的战斗次数已用完！");
                }
                else
                {
                    StartMapBattleVO data = new StartMapBattleVO();
                    // The as cast gives null when the cell's data is not a
                    // StrucRoleAthleticRankingInfo.
                    data.arenaTarget = this.data as StrucRoleAthleticRankingInfo;
                    data.battleType = 3;
                    sendCommand<StartMapBattleCommand>(data);
                }
            }
        }
        /// <summary>
        /// Same mapping as the ranking cell: profession 1, 2 or 3 picks the prefix and sex 2 picks
        /// the nvs suffix, while anything else falls back to the first choice, so profession 7 with
        /// sex 0 gives "zhanshi_nans".
        /// </summary>
        private string get_mRoleIcon(int mProfession, int mSex)
        {
            string iconname = string.Empty;
            switch (mProfession)
            {
                case 1:
                    iconname = "zhanshi_";
                    break;

                case 2:
                    iconname = "daoshi_";
                    break;

                case 3:
                    iconname = "fashi_";
                    break;
                default:
                    iconname = "zhanshi_";
                    break;
            }
            switch (mSex)
            {
                case 1:
                    iconname += "nans";
                    break;

                case 2:
                    iconname += "nvs";
                    break;

                default:
                    iconname += "nans";
                    break;
            }
            return iconname;
        }
    }
}
