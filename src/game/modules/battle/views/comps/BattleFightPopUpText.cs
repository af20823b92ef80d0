/*
 * Shows one floating battle number. setData stores the value object, and doTween, which the
 * queueing manager calls once the popup is attached, fills the labels and starts the tweens. The
 * type code and Value string pick the text and its colour. A critical hit adds a short bounce in
 * scale. Every popup fades out after a delay while drifting by the offset from its start position,
 * and the end of that move destroys this component.
 */
using UnityEngine;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.battle.views.comps
{
    public class BattleFightPopUpText : DisplayObject
    {
        public UILabel txtType;
        public UILabel txtValue;
        private BattleFightPopUpTextVO vo;

        public void setData(BattleFightPopUpTextVO data)
        {
            vo = data;
        }

        public void doTween()
        {
            // _setText must run before the position tween is built, because it can shift
            // vo.selfPosition.x, which becomes the tween's start point.
            _setText();

            if (vo.isCrit)
            {
                // Scales the popup up to 1.3 times over 0.2 seconds with a bounce, played once,
                // alongside the fade and move below.
                TweenScale scale = gameObject.AddComponent<TweenScale>();
                scale.from = new Vector3(1, 1, 1);
                scale.to = new Vector3(1.3f, 1.3f, 1);
                scale.duration = 0.2f;
                scale.method = UITweener.Method.BounceIn;
                scale.style = UITweener.Style.Once;
                scale.PlayForward();
            }

            // The fade waits alphaDelay and then lasts alphaDuration. With the values BattleUnit
            // passes (delay 1, duration 0.5), it ends at 1.5 seconds, the same moment the 1.5
            // second move finishes.
            TweenAlpha alpha = gameObject.AddComponent<TweenAlpha>();
            alpha.from = 1;
            alpha.to = 0;
            alpha.duration = vo.alphaDuration;
            alpha.delay = vo.alphaDelay;
            alpha.method = UITweener.Method.EaseOut;
            alpha.style = UITweener.Style.Once;
            alpha.PlayForward();

            TweenPosition pos = gameObject.AddComponent<TweenPosition>();
            Vector3 v3 = vo.selfPosition;
            pos.from = v3;
            // Adds the offset to x and y and keeps z. Example: a start of (100, -188) with offset
            // (0, 150) ends at (100, -38).
            pos.to = new Vector3(v3.x + vo.posOffset.x, v3.y + vo.posOffset.y, v3.z);
            pos.duration = vo.posDuration;
            pos.method = UITweener.Method.EaseInOut;
            pos.style = UITweener.Style.Once;
            pos.PlayForward();
            // Only the end of the position tween triggers cleanup; the scale and fade tweens have
            // no finish handler.
            EventDelegate.Add(pos.onFinished, new EventDelegate.Callback(_onFinished));
        }

        /// <summary>
        /// Picks a one-character prefix for txtType from the type code and, for most codes, a
        /// colour for the value. Codes 4, 13, 98 and 99 set a prefix but keep the label's current
        /// colour. Code 0 and any unlisted code leave the prefix empty and the colour unchanged.
        /// </summary>
        private void _setText()
        {
            string typeStr = string.Empty;
            switch (vo.type)
            {
                case 1:
                    typeStr = "D";
                    txtValue.color = new Color(0.2352941f, 0.7843137f, 0);
                    break;
                case 2:
                    typeStr = "Z";
                    txtValue.color = new Color(1, 0, 0);
                    break;
                case 3:
                    typeStr = "L";
                    txtValue.color = new Color(1, 0, 0);
                    break;
                case 4:
                    typeStr = "Y";
                    break;
                case 5:
                    typeStr = "F";
                    txtValue.color = new Color(0, 0.7294118f, 1);
                    break;
                case 6:
                    typeStr = "E";
                    txtValue.color = new Color(0, 0.7294118f, 1);
                    break;
                case 7:
                    typeStr = "B";
                    txtValue.color = new Color(0, 0.7294118f, 1);
                    break;
                case 8:
                    typeStr = "C";
                    txtValue.color = new Color(0, 0.7294118f, 1);
                    break;
                case 9:
                    typeStr = "G";
                    txtValue.color = new Color(1, 0, 0);
                    break;
                case 10:
                    typeStr = "H";
                    txtValue.color = new Color(1, 0, 0);
                    break;
                case 11:
                    typeStr = "K";
                    txtValue.color = new Color(1, 0, 0);
                    break;
                case 12:
                    typeStr = "M";
                    txtValue.color = new Color(1, 0, 0);
                    break;
                case 13:
                    typeStr = "P";
                    break;
                case 98:
                    typeStr = "<";
                    break;
                case 99:
                    typeStr = ">";
                    break;
            }
            gameObject.SetActive(true);
            txtType.text = typeStr;
            txtValue.text = vo.Value;
            // A value of "0" shows no number, so a text with value "0" shows only its prefix.
            if (vo.Value == "0")
            {
                txtValue.text = string.Empty;
            }

            // If the value label ends up empty, the start point moves 70 to the right. Otherwise a
            // type 0 popup, which is a number with no prefix, moves 30 to the left.
            if (txtValue.text == string.Empty)
            {
                vo.selfPosition.x += 70;
            }
            else if (vo.type == 0)
            {
                vo.selfPosition.x -= 30;
            }

            // The gradient settings apply only to the value label, never to the prefix.
            txtValue.applyGradient = vo.applyGradient;
            txtValue.gradientTop = vo.gradientTop;
            txtValue.gradientBottom = vo.gradientBottom;
        }

        private void _onFinished()
        {
            Destroy(this);
        }
    }
}
