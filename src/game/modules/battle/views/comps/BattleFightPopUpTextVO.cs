/*
 * Plain data for one floating battle text: where it starts and how far it moves, how long the move
 * and fade take, the type and crit flag, the value shown and the two gradient colours. Callers
 * fill every field; nothing here computes or checks them.
 */
using UnityEngine;

namespace game.modules.battle.views.comps
{
    /// <summary>
    /// 战斗飘字的数据：位置、动画参数、类型（0伤害/治疗，1~13 buff显示类型，98闪避，99暴击）、数值与渐变色
    /// </summary>
    public class BattleFightPopUpTextVO
    {
        public Vector3 selfPosition;
        public Vector2 posOffset;
        public float posDuration;
        public float alphaDuration;
        public float alphaDelay;
        public bool isCrit;
        public int type;
        public string Value = string.Empty;
        public bool applyGradient;
        public Color gradientTop;
        public Color gradientBottom;
    }
}
