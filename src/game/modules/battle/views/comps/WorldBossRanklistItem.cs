/*
 * Renders one row of a world boss ranking list from a StructRankingInfo: an icon chosen from
 * profession and sex, the rank, the ranking value shown as damage, and level plus name. Each
 * update hides the row and replaces any existing alpha and scale tweens with fresh ones, a fade
 * from 0 to 1 and a scale from 0 to 1.3. It then schedules _doShow through WTimerManager with a
 * delay of indexOfList * 150, so the rows reveal one after another. When the grow tween finishes,
 * _OnFinish swaps in a second tween that settles the scale from 1.3 back to 1.
 */
using System;
using System.Linq;
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.assistant.manager;
using game.service.data;
using teltabex.assistants.ui;
namespace game.modules.battle.views.comps
{
    public class WorldBossRanklistItem : WListItem
    {
        //数据
        private UISprite mIcon; //头像
        private UILabel mPaiming;//排名
        /// <summary>
        /// Shows the ranking value labelled as damage and is bound to the child named "zhandouli".
        /// </summary>
        private UILabel m_damage;
        private UILabel mName;
        public WorldBossRanklistItem()
        {

        }
        /// <summary>
        /// The row starts hidden, so it stays invisible until the timeout set in _updateUI shows
        /// it. The child lookups are done once here so that _updateUI can reuse them.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            visible = false;
            mIcon = getChildComponentByName<UISprite>("icon");
            mPaiming = getChildComponentByName<UILabel>("paiming");
            m_damage = getChildComponentByName<UILabel>("zhandouli");
            mName = getChildComponentByName<UILabel>("name");
        }
        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            // Any other parameter type leaves the labels, visibility and tweens untouched.
            if (objParam is game.service.data.StructRankingInfo)
            {
                StructRankingInfo info = objParam as StructRankingInfo;

                mIcon.spriteName = get_mRoleIcon(info.Profession, info.Sex);
                mPaiming.text = "排行：" + info.Ranking;
                m_damage.text = "伤害：" + info.RankingValue;
                mName.text = "LV" + info.RoleLevel + " " + info.CharacterName;

                // The row is hidden again on every update, so a reused row replays its staggered
                // reveal.
                visible = false;
                // DestroyImmediate removes the old tween at once, so only one TweenAlpha exists
                // when the new one is added.
                if (GetComponent<TweenAlpha>() != null) { DestroyImmediate(GetComponent<TweenAlpha>()); }
                TweenAlpha _ta = gameObject.AddComponent<TweenAlpha>();
                _ta.from = 0.0f;
                _ta.to = 1.0f;
                _ta.style = UITweener.Style.Once;
                _ta.animationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
                _ta.duration = 0.3f;

                if (GetComponent<TweenScale>() != null) { DestroyImmediate(GetComponent<TweenScale>()); }
                TweenScale _ts = gameObject.AddComponent<TweenScale>();
                _ts.style = UITweener.Style.Once;
                _ts.from = new Vector3(0.0f, 0.0f, 0.0f);
                _ts.to = new Vector3(1.3f, 1.3f, 1.3f);
                _ts.style = UITweener.Style.Once;
                _ts.animationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
                _ts.duration = 0.3f;
                // Chains the settle step, so _OnFinish runs when this grow tween ends.
                EventDelegate.Add(_ts.onFinished, _OnFinish);
                // The delay grows with list position. Row 0 is shown at once, and row 3 waits 3 *
                // 150 = 450.
                uint t = (uint)indexOfList * 150;
                WTimerManager.Instance.addTimeout(_doShow, t);

            }
        }
        private void _doShow(object para) { visible = true; }
        /// <summary>
        /// Replaces the finished grow tween with a shrink from 1.3 to 1, using the same 0.3
        /// duration and curve. Together the two tweens give an overshoot-and-settle effect.
        /// </summary>
        private void _OnFinish()
        {
            if (GetComponent<TweenScale>() != null) { DestroyImmediate(GetComponent<TweenScale>()); }
            TweenScale _ts = gameObject.AddComponent<TweenScale>();
            _ts.style = UITweener.Style.Once;
            _ts.from = new Vector3(1.3f, 1.3f, 1.3f);
            _ts.to = new Vector3(1.0f, 1.0f, 1.0f);
            _ts.style = UITweener.Style.Once;
            _ts.animationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
            _ts.duration = 0.3f;
        }
        //获取icon的方法
        private string get_mRoleIcon(int mProfession, int mSex)
        {
            String UIconN = string.Empty;
            switch (mProfession)
            {
                case 1:
                    UIconN = "zhanshi_";
                    break;
                case 2:
                    UIconN = "daoshi_";
                    break;
                case 3:
                    UIconN = "fashi_";
                    break;
                default:
                    UIconN = "zhanshi_";
                    break;
            }

            switch (mSex)
            {
                case 1:
                    UIconN += "nans";
                    break;
                case 2:
                    UIconN += "nvs";
                    break;
                default:
                    UIconN += "nans";
                    break;
            }
            return UIconN;
        }
    }
}
