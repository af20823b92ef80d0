/*
 * Plays the upgrade celebration: a sound, a "come" clip and a two-stage scale tween on the avatar,
 * then hides itself. `show` starts stage one and schedules `_onEndCome` 300 ms later. That method
 * runs stage two and schedules `_hideEffect` 1300 ms after that, so the effect lasts about 1.6 s
 * in total.
 */
namespace game.modules.ghost.views.comps
{
    using game.common.consts;
    using System;
    using UnityEngine;
    using teltabex.assistant.manager;
    using teltabex.display;

    public class GhostUpgradeEffect : DisplayObject
    {
        public UISprite avatar;
        public UILabel txtName;
        public WMovieClip effects;
        public UISprite stars;
        public UISprite profFlag;

        protected override void Awake()
        {
            base.Awake();
        }

        private void _hideEffect(object para)
        {
            // The timer can fire after the object is disposed, so this guard skips touching
            // destroyed components.
            if (!this.disposed)
            {
                this.effects.stop();
                this.visible = false;
            }
        }

        private void _onEndCome(object objParam)
        {
            if (!this.disposed)
            {
                // The tween left by `show` is removed before a new one is added, so two
                // `TweenScale` components do not drive the avatar's scale at once.
                UnityEngine.Object.Destroy(this.avatar.gameObject.GetComponent<TweenScale>());
                TweenScale scale = this.avatar.gameObject.AddComponent<TweenScale>();
                // Stage two shrinks the avatar from 1.5 to its resting size of 1 over 0.3 s.
                scale.from = new Vector3(1.5f, 1.5f, 1.5f);
                scale.to = new Vector3(1f, 1f, 1f);
                scale.duration = 0.3f;
                scale.PlayForward();
                // Hiding is chained from here rather than from `show`, so the 1300 ms counts from
                // the end of stage one.
                WTimerManager.Instance.addTimeout(new WTimerCallBack.WTimerDelegate(this._hideEffect), 1300, null);
            }
        }

        public void show(string strRoleName)
        {
            SE.playSE("snd/pet_upgrade");
            this.txtName.text = strRoleName;
            this.visible = true;
            TweenScale scale = this.avatar.gameObject.AddComponent<TweenScale>();
            // Stage one grows the avatar from zero, with a target of 1.3. The curve overshoots to
            // 1.8 halfway through, over 0.3 s.
            scale.from = new Vector3(0f, 0f, 1f);
            scale.to = new Vector3(1.3f, 1.3f, 1.3f);
            scale.duration = 0.3f;
            AnimationCurve curve = new AnimationCurve();
            curve.AddKey(new Keyframe(0f, 0f));
            curve.AddKey(new Keyframe(0.5f, 1.8f));
            curve.AddKey(new Keyframe(1f, 1.3f));
            scale.animationCurve = curve;
            scale.PlayForward();
            this.effects.playClip("come");
            this.effects.visible = true;
            // The 300 ms delay matches the 0.3 s tween, so stage two starts as stage one ends.
            WTimerManager.Instance.addTimeout(new WTimerCallBack.WTimerDelegate(this._onEndCome), 300, null);
        }
    }
}
