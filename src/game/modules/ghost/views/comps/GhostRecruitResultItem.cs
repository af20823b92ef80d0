/*
 * Animates one recruit result into its list slot. _updateUI saves the slot position and hides the
 * row, then starts the show at once for the first row, or after 800 ms per index for later rows.
 * The show plays a sound and pops the avatar in at the centre with a scale tween and the "come"
 * clip. The clip's last frame calls _onEndCome, which shrinks the avatar and flies the row back to
 * its slot. When the flight ends, the seat and name appear, with a glow for high quality.
 */
using System;
using UnityEngine;
using teltabex.display;
using teltabex.components;
using teltabex.assistant.manager;
using teltabex.assistants.ui.comps;
using game.common.consts;
using game.common.utils;
using game.modules.ghost .model.vo;

namespace game.modules.ghost.views.comps
{
	public class GhostRecruitResultItem : WListItem
	{
        public UISprite avatar;
		public UISprite stars;
		public UILabel txtName;
		public WMovieClip effects;
        public DisplayObject seat;

		/// <summary>
		/// Slot position saved before the row is moved to the centre; it is the target of the
		/// flight back.
		/// </summary>
		private float m_nTx;
		private float m_nTy;

		protected override void _updateUI(object objParam)
		{
            base._updateUI(objParam);
			m_nTx = x;
			m_nTy = y;
            visible = false;
			
			if (indexOfList == 0)
			{
				_playShow();
			}
			else
			{
				// E.g. index 2 starts after 1600 ms. _startShow checks disposed because the list
				// may be gone by then.
				WTimerManager.Instance.addTimeout(_startShow, (uint)(800 * indexOfList), null);
			}
		}
		
		private void _startShow(object para)
		{
			if (disposed) return;
			_playShow();
		}
		
		private void _playShow()
		{
            
            visible = true;
            SE.playSE("snd/pet_upgrade");

			GhostRecruitResultVO vo = (GhostRecruitResultVO)data;

            seat.visible =false;

            stars.gameObject.SetActive(false);
            txtName.gameObject.SetActive(false);
            string strName;
            // Type 1 shows only the name; other types add the count on a second line.
            if (vo.type == 1)
                strName = vo.name;
            else
                strName = vo.name + "\n(数量:" + vo.counts + ")";

            txtName.text = strName.getRichColorTextByQuality(vo.quality);

			// 31 pixels per quality point, e.g. quality 5 gives 155.
			stars.width = vo.quality* 31;

			// The entrance starts at (0, -100), away from the slot.
			x = 0;
			y = -100;

            TweenScale ts = avatar.gameObject.AddComponent<TweenScale>();
            ts.from = new Vector3(0, 0f, 1f);
            ts.to = new Vector3(1.3f, 1.3f, 1.3f);
            ts.duration = 0.3f;
            // Over 0.3 s the curve overshoots to 1.8 halfway and settles at 1.3.
            AnimationCurve curve = new AnimationCurve();
            curve.AddKey(new Keyframe(0f, 0f));
            curve.AddKey(new Keyframe(0.5f, 1.8f));
            curve.AddKey(new Keyframe(1f, 1.3f));
            ts.animationCurve = curve;
            ts.PlayForward();

            effects.playClip("come");
            UIWidget widget = effects.GetComponent<UIWidget>();
            widget.width = 819;
            widget.height = 708;
            // The callback on the clip's last frame starts the next step.
            effects.currentClip.addFrameAction(effects.totalFrames, _onEndCome, true, false);
            effects.currentClip.offsetY = 50;

			UIAtlas atlas = Resources.Load<UIAtlas>("Atlas/avatar/" + vo.avatarAtlas);
            avatar.atlas = atlas;
            avatar.spriteName = vo.avatarSprite;
		}
		
		private void _onEndCome(object objParam)
		{
			if (disposed) return;
            // The entrance tween is destroyed first so only one TweenScale stays on the avatar.
            UnityEngine.Object.Destroy(avatar.gameObject.GetComponent<TweenScale>());
            TweenScale ts = avatar.gameObject.AddComponent<TweenScale>();
            ts.from = new Vector3(1.5f, 1.5f, 1.5f);
            ts.to = new Vector3(1.0f, 1.0f, 1.0f);
            ts.duration = 0.3f;
            ts.PlayForward();


            TweenPosition tp = this.gameObject.AddComponent<TweenPosition>();
            tp.duration = 0.3f;
            tp.from = new Vector3(x, y);
            tp.to = new Vector3(m_nTx, m_nTy);
			tp.SetOnFinished(_onFlyToEnd);
            tp.PlayForward();

			stars.gameObject.SetActive(true);
			
		}
		
		private void _onFlyToEnd()
		{
            seat.visible = true;

            txtName.gameObject.SetActive(true);
			GhostRecruitResultVO vo = (GhostRecruitResultVO)data;
			// Quality 4 plays the purple glow and 5 or above the orange one; lower qualities get
			// no glow.
			if (vo.quality > 3)
			{
				UIWidget widge = effects.GetComponent<UIWidget>();
				effects.visible = true;
				if (vo.quality == 4){
					effects.playClip("purple");
					}
				else {
					effects.playClip("orange");
					}
				
				effects.x = 0;
				effects.y = 230;
				widge.width = 392;
				widge.height = 446;
			}
		}
	}
}
