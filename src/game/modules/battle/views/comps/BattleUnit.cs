/*
 * Shows one combatant's card on the battle field. setInfo, fed by either a fight-start record or a
 * snapshot, stores the name, HP and MP caps, side and slot, then picks an icon, fills the HP and
 * MP bars and buff icons, and places the card at a fixed slot coordinate. onHit turns a hit record
 * into a floating text through the field's BattleFightHertTextManager, refreshes buffs and HP, and
 * then either slides the card aside on a dodge or shakes it sideways. The one timer m_timerTween
 * drives both the entrance drop (_playIn) and the shake (_playHit). Each use swaps the callback
 * and resets the timer, so a new sequence replaces the running one.
 */
using game.common.components;
using game.common.consts;
using game.modules.battle.model.vo;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using System;
using System.Collections.Generic;
using UnityEngine;
using teltabex.assistant.manager;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.battle.views.comps
{
    public class BattleUnit : WComponent
    {
        public bool isShowDead = false;
        /// <summary>
        /// Built on the first _GET_POS call and shared by all units. Keys are side and slot joined
        /// by an underscore, for example "2_4".
        /// </summary>
        static Dictionary<string, Vector2> _dir_pos;
        /// <summary>
        /// Returns the card coordinate for side 1 (negative x) or side 2 (positive x) and slot 1 to
        /// 6. Slots 1 to 3 form the inner column and slots 4 to 6 the outer one, at y -188, -358
        /// and -548. Example: side 2, slot 5 gives (288, -358). A pair that is not in the table
        /// leaves v2 at its default, so the unit is placed at (0, 0).
        /// </summary>
        private static Vector2 _GET_POS(int horde, int pz)
        {
            Vector2 v2 = new Vector2();
            if (_dir_pos == null)
            {
                int UNIT_LEFT = 1;
                int UNIT_RIGHT = 2;

                _dir_pos = new Dictionary<string, Vector2>();
                _dir_pos.Add(UNIT_LEFT + "_" + 1, new Vector2(-159, -188));
                _dir_pos.Add(UNIT_LEFT + "_" + 2, new Vector2(-159, -358));
                _dir_pos.Add(UNIT_LEFT + "_" + 3, new Vector2(-159, -548));
                _dir_pos.Add(UNIT_LEFT + "_" + 4, new Vector2(-285, -188));
                _dir_pos.Add(UNIT_LEFT + "_" + 5, new Vector2(-285, -358));
                _dir_pos.Add(UNIT_LEFT + "_" + 6, new Vector2(-285, -548));

                _dir_pos.Add(UNIT_RIGHT + "_" + 1, new Vector2(135, -188));
                _dir_pos.Add(UNIT_RIGHT + "_" + 2, new Vector2(135, -358));
                _dir_pos.Add(UNIT_RIGHT + "_" + 3, new Vector2(135, -548));
                _dir_pos.Add(UNIT_RIGHT + "_" + 4, new Vector2(288, -188));
                _dir_pos.Add(UNIT_RIGHT + "_" + 5, new Vector2(288, -358));
                _dir_pos.Add(UNIT_RIGHT + "_" + 6, new Vector2(288, -548));
            }

            _dir_pos.TryGetValue(horde + "_" + pz, out v2);
            return v2;

        }



        public BattleField battField;

        public int type;//1为玩家2为妖怪3宠物

        public BattleFightHertTextManager fightTextMg;
        public UISprite spYun;

        public int Horde
        {
            get
            {
                return m_horde;
            }
        }

        public int Position
        {
            get
            {
                return m_position;
            }
        }

        private string m_name = null;
        private int m_MaxHP = 0;
        private int m_MaxMP = 0;

        private int m_horde = 0; //大队
        private int m_position = 0; //站位编号


        /// <summary>
        /// The setter stores the value, then sets the HP bar to the percentage of m_MaxHP, rounded
        /// down. setInfo stores m_MaxHP before it assigns hp. Example: 37 of 120 is 30.83, shown as
        /// 30%. A value of 0 or less greys the card's sprite, and this setter never restores the
        /// colour.
        /// </summary>
        public int hp
        {
            set
            {
                m_nHP = value;

                FilledProgressBar fillBar = getChildComponentByName<FilledProgressBar>("spriteHP");
                UILabel txtHp = getChildComponentByName<UILabel>("txtHP");
                if (fillBar != null)
                {
                    int value1 = (int)(100f * m_nHP / m_MaxHP);
                    // The floor of 1 makes 0 HP and tiny remainders read as 1% rather than 0%.
                    fillBar.percent = Math.Max(1, value1);
                }
                txtHp.text = fillBar.percent + "%";

                if (value <= 0)
                {
                    UISprite sp = GetComponent<UISprite>();
                    sp.color = new Color(0.5f, 0.5f, 0.5f, 1);
                }

            }
            get
            {
                return m_nHP;
            }
        }

        public void addBuffEffect(object buff)
        { 
        }

        /// <summary>
        /// Uses the same percentage as hp but without the floor of 1, so 0 MP reads 0%. The MP
        /// label is only written when the MP bar exists.
        /// </summary>
        public int mp
        {
            set
            {
                m_nMP = value;

                FilledProgressBar fillBar = getChildComponentByName<FilledProgressBar>("spriteMP");
                if (fillBar != null)
                {
                    fillBar.percent = (int)(100f * m_nMP / m_MaxMP);

                    UILabel txtMp = getChildComponentByName<UILabel>("txtMP");
                    txtMp.text = fillBar.percent + "%";
                }
            }
            get
            {
                return m_nMP;
            }
        }

        public string UnitName
        {
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// Builds a floating text for an HP change. onHit passes type 1 for a normal hit, 2 for a
        /// dodge and 3 for a critical. A zero change is skipped unless it is a dodge. A dodge shows
        /// code 98 and leaves Value unset. A negative change shows the number with an
        /// orange-to-yellow gradient and plays the hit or crit sound. A positive change gets a "+"
        /// sign, a green-to-yellow gradient and the heal sound. A critical also gets code 99 and
        /// the bounce. The text starts at the unit's local position and rises 150 over 1.5 seconds.
        /// </summary>
        private void _showHP(int dis, int type = 1)
        {
            if (type != 2 && dis == 0)
            {
                return;
            }
            BattleFightPopUpTextVO vo = new BattleFightPopUpTextVO();
            vo.selfPosition = transform.localPosition;
            vo.isCrit = type == 3;
            vo.posDuration = 1.5f;
            vo.posOffset = new Vector2(0, 150);
            vo.alphaDuration = 0.5f;
            vo.alphaDelay = 1f;

            if (type == 2)
            {
                vo.type = 98; //闪避提示
                vo.applyGradient = false;
            }
            else if (dis < 0)
            {
                // Concatenating with an empty string keeps the number's own minus sign, giving
                // text such as "-35".
                vo.Value = string.Empty + dis;
                vo.applyGradient = true;
                vo.gradientTop = new Color(1, 0.1725490f, 0);
                vo.gradientBottom = new Color(1, 0.9137255f, 0);
                if (type == 3)
                {
                    vo.type = 99;
                    SE.playSE("snd/crit");
                }
                else
                    SE.playSE("snd/hit");
            }
            else
            {
                vo.Value = "+" + dis;
                vo.applyGradient = true;
                vo.gradientTop = new Color(0.1725490f, 0.9882353f, 0);
                vo.gradientBottom = new Color(1, 0.9137255f, 0);
                SE.playSE("snd/addHp");

                if (type == 3)
                {
                    vo.type = 99;
                }
            }
            // The text goes through the field's manager, which staggers popups, so the field
            // object must carry that component.
            battField.GetComponent<BattleFightHertTextManager>().add(vo);
        }

        public void showBuffStatus(int buffId, int value)
        {
        }

        public void onHit(int hp, bool isMp = false)
        {
        }

        private WTimer m_timerTween = null;
        private WTimerCallBack m_tweenCallback = null;
        private Vector2 m_v2Location;
        /// <summary>
        /// Creates the timer and callback shared by the entrance and shake sequences; delay and
        /// repeatCount are set again before each use.
        /// </summary>
        public BattleUnit()
        {
            m_tweenCallback = new WTimerCallBack();
            m_timerTween = new WTimer(60, 5, false, m_tweenCallback);
        }

        /// <summary>
        /// Does nothing once disposed. Hit 2 means a dodge and IsBeCri 2 a critical. The floating
        /// text is queued first, then buffs and remaining HP are updated, then the card moves.
        /// </summary>
        public void onHit(game.service.data.StructBattlefieldUserInfo sai)
        {
            if (disposed)
                return;

            if (sai.Hit == 2)  //闪避
            {
                _showHP(sai.HpChange, 2);
            }
            else if (sai.IsBeCri == 2)
            {
                _showHP(sai.HpChange, 3);
            }
            else
            {
                _showHP(sai.HpChange);
            }

            _setBuff(sai.BuffList);

            hp = sai.RemainHp;

            if (sai.Hit == 2)
            {
                // The first dodge records the current position and a target 130 away from centre:
                // left for side 1, right for side 2. It then reuses or adds a TweenPosition. Later
                // dodges reuse these stored points.
                if (tweenPos == null)
                {
                    selfV3 = gameObject.transform.localPosition;
                    selfTargetV3 = selfV3;
                    if (m_horde == 1)
                    {
                        selfTargetV3.x -= 130;
                    }
                    else
                    {
                        selfTargetV3.x += 130;
                    }

                    tweenPos = gameObject.GetComponent<TweenPosition>();
                    if (tweenPos == null)
                    {
                        tweenPos = gameObject.AddComponent<TweenPosition>();
                    }
                }
                // Snapping back to the stored start first makes a dodge that arrives mid-slide
                // restart from home.
                gameObject.transform.localPosition = selfV3;
                tweenPos.from = selfV3;
                tweenPos.to = selfTargetV3;
                tweenPos.delay = 0f;
                tweenPos.duration = 0.15f;
                tweenPos.method = UITweener.Method.Linear;
                tweenPos.style = UITweener.Style.Once;
                EventDelegate.Add(tweenPos.onFinished, new EventDelegate.Callback(onHitEnd));

                tweenPos.PlayForward();
            }
            else
            {
                // The shake runs 5 ticks, 60 apart, with an amplitude of 15 on a critical and 5
                // otherwise. reset restarts the timer even if another sequence is running.
                m_tweenCallback.onRunning = _playHit;
                m_timerTween.delay = 60;
                m_timerTween.repeatCount = 5;
                if (sai.IsBeCri == 2)
                {
                    m_tweenCallback.onRunningParam = 15;
                }
                else
                {
                    m_tweenCallback.onRunningParam = 5;
                }
                m_timerTween.reset();
            }
        }
        /// <summary>
        /// Sets x to the home x plus an offset chosen by currentCount. The parameter is parsed from
        /// its text, so onRunningParam must hold an integer. Example with 15: offsets are -15, 12,
        /// -9, 6 and then 0 for currentCount 0 to 4. With 5 they are -5, 4, -3, 2 and 0.
        /// </summary>
        private void _playHit(object objParam)
        {
            int num = int.Parse(objParam.ToString());
            switch (m_timerTween.currentCount)
            {
                case 0:
                    num = -num;
                    break;
                case 1:
                    num = num - (int)(num * 0.2f);
                    break;
                case 2:
                    num = -(num - (int)(num * 0.4f));
                    break;
                case 3:
                    num = num - (int)(num * 0.6f);
                    break;
                case 4:
                    num = 0;
                    break;
            }
            x = m_v2Location.x + num;
        }

        /// <summary>
        /// Plays the dodge slide backwards, returning the card to the stored start.
        /// </summary>
        private void onHitEnd()
        {
            tweenPos.PlayReverse();
        }

        /// <summary>
        /// Clears buffs, then stores the caps and side before _setIcon and the hp and mp setters,
        /// which read them. The card starts 450 above its slot. _inBattle is scheduled after the
        /// given delay and brings it down.
        /// </summary>
        public void setInfo(game.service.data.StructFightRoleInitInfo info, uint delay)
        {
            _clearBuff();
            m_name = info.RoleName;
            m_MaxHP = info.MaxHp;
            m_MaxMP = info.MaxMp;

            m_horde = (int)info.Horde;
            m_position = info.Position;

            UILabel txtName = getChildComponentByName<UILabel>("txtName");
            txtName.text = "Lv." + info.Level + " " + info.RoleName;


            _setIcon((int)info.Type, info.RoleId);

            hp = info.Hp;
            mp = info.Mp;

            Vector2 pos = _GET_POS((int)info.Horde, info.Position);
            x = pos.x;
            y = pos.y + 450;
            m_v2Location = pos;

            // For monster roles whose id ends in the digit 2, typeIcon gets a different sprite.
            if (info.Type == game.service.data.StructFightRoleInitInfo.RoleType.PVE)
            {
                string id = info.RoleId.ToString();
                string lastr = id.Substring(id.Length - 1);
                if (lastr == "2")
                {
                    UISprite typeIcon = getChildComponentByName<UISprite>("typeIcon");
                    if (typeIcon != null)
                        typeIcon.spriteName = "com_MoGongGuaiBiaoShi";
                }
            }
            WTimerManager.Instance.addTimeout(_inBattle, delay);
        }

        /// <summary>
        /// Returns if dispose has already cleared the timer. Otherwise it runs _playIn for 9 ticks,
        /// 30 apart.
        /// </summary>
        private void _inBattle(object para)
        {
            if (m_timerTween == null)
                return;

            m_tweenCallback.onRunning = _playIn;
            m_tweenCallback.onRunningParam = null;
            m_timerTween.repeatCount = 9;
            m_timerTween.delay = 30;
            m_timerTween.reset();
        }

        /// <summary>
        /// Works from the remaining count, repeatCount minus currentCount. Any step other than the
        /// last four lowers y by 52. Remaining 3, 2 and 1 set y to home +8, -5 and +3, and
        /// remaining 0 puts the card exactly at home, giving a small bounce on landing.
        /// </summary>
        private void _playIn(object para)
        {
            switch (m_timerTween.repeatCount - m_timerTween.currentCount)
            {
                case 3:
                    y = m_v2Location.y + 8;
                    break;
                case 2:
                    y = m_v2Location.y - 5;
                    break;
                case 1:
                    y = m_v2Location.y + 3;
                    break;
                case 0:
                    x = m_v2Location.x;
                    y = m_v2Location.y;
                    break;
                default:
                    y -= 52;
                    break;

            }

        }
        /// <summary>
        /// Restores a unit from a snapshot. The card is placed directly at its slot with no
        /// entrance drop, and the snapshot's buffs are applied. roleType 2 gets the same id-ending
        /// check as the monster branch of the other overload.
        /// </summary>
        internal void setInfo(BattleSnapUnitVO bsVO)
        {
            m_name = bsVO.name;
            m_MaxHP = bsVO.maxHp;
            m_MaxMP = bsVO.maxMp;

            m_horde = bsVO.horde;
            m_position = bsVO.position;

            _setIcon(bsVO.roleType, bsVO.roleId);
            Vector2 pos = _GET_POS(bsVO.horde, bsVO.position);
            x = pos.x;
            y = pos.y;
            m_v2Location = pos;

            UILabel txtName = getChildComponentByName<UILabel>("txtName");
            txtName.text = "Lv." + bsVO.level + " " + m_name;

            hp = bsVO.hp;
            mp = bsVO.mp;
            _setBuff(bsVO.buffs);

            if (bsVO.roleType == 2)
            {
                string id = bsVO.roleId.ToString();
                string lastr = id.Substring(id.Length - 1);
                if (lastr == "2")
                {
                    UISprite typeIcon = getChildComponentByName<UISprite>("typeIcon");
                    if (typeIcon != null)
                        typeIcon.spriteName = "com_MoGongGuaiBiaoShi";
                }
            }
        }

        /// <summary>
        /// Calls setUnitSnapGhost for this unit's side and slot with false, then passes the clicked
        /// object on to the field.
        /// </summary>
        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            scripts.BattleControl.Instance.setUnitSnapGhost(m_horde, m_position, false);
            battField.onGhostClick(objTarget.gameObject);
        }

        /// <summary>
        /// Type 1 (players) picks a sprite from six fixed role ids; any other id keeps the current
        /// sprite. Players on side 2 are mirrored and moved 4 to the left. Type 2 fetches the
        /// monster table once per unit. A missing record leaves the sprite unchanged. Type 3 uses
        /// the pet template's icon and mirrors it on side 2. Any other type changes nothing.
        /// </summary>
        private void _setIcon(int type, int id)
        {
            UISprite icon = getChildComponentByName<UISprite>("icon");
            switch (type)
            {
                case 1: //Player
                    switch (id)
                    {
                        case 1000001:
                            icon.spriteName = "zhanshi_nans";
                            break;
                        case 1000002:
                            icon.spriteName = "zhanshi_nvs";
                            break;
                        case 1000003:
                            icon.spriteName = "daoshi_nans";
                            break;
                        case 1000004:
                            icon.spriteName = "daoshi_nvs";
                            break;
                        case 1000005:
                            icon.spriteName = "fashi_nans";
                            break;
                        case 1000006:
                            icon.spriteName = "fashi_nvs";
                            break;
                    }
                    if (m_horde == 2)
                    {
                        icon.flip = UIBasicSprite.Flip.Horizontally;
                        Vector3 v3 = icon.transform.localPosition;
                        v3.x += -4;
                        icon.transform.localPosition = v3;
                    }
                    break;
                case 2:
                    if (monsterDB == null)
                    {
                        monsterDB = mvcCharge.fetchModel<CMonsterDBModel>();
                    }
                    CMonsterVO vov = monsterDB.getCMonsterVO(id);
                    if (vov != null && vov.isBoss != 0)
                    {
                        // A boss card is scaled to 1.1. The icon is enlarged to 148 by 168 and
                        // moved to (2, 54).
                        float s = 1.1f; scaleY = s; scaleX = s;
                        UILabel txtName = getChildComponentByName<UILabel>("txtName");
                        DisplayObject dis = getChildByName("txtName");
                        // 0.9090909 is 1 / 1.1, so the name label keeps its normal size inside the
                        // scaled card.
                        dis.scaleY = dis.scaleX = 0.9090909f;

                        icon.width = 148;
                        icon.height = 168;
                        getChildByName("icon").x = 2;
                        getChildByName("icon").y = 54;
                    }

                    if (vov != null)
                        icon.spriteName = vov.iconId;
                    break;
                case 3:
                    CPetTemplateDBModel petModel = mvcCharge.fetchModel<CPetTemplateDBModel>();
                    CPetTemplateVO petVO = petModel.getCPetTemplateVO(id);
                    icon.spriteName = petVO.icon;
                    if (m_horde == 2)
                    {
                        icon.flip = UIBasicSprite.Flip.Horizontally;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clears all slots, then fills slot buff1, buff2 and so on in list order. An unknown id
        /// leaves its slot empty but still uses up that slot number. Any buff with show type 4
        /// turns on spYun instead of only showing an icon.
        /// </summary>
        private void _setBuff(List<int> buffs)
        {
            _clearBuff();
            if (buffDB == null)
            {
                buffDB = mvcCharge.fetchModel<CbuffDBModel>();
            }
            for (int i = 0; i < buffs.Count; i++)
            {
                CbuffVO vo = buffDB.getCbuffVO(buffs[i]);
                if (vo != null && vo.buffShowType == 4)
                {
                    spYun.gameObject.SetActive(true);
                }
                if (vo == null)
                {
                    continue;
                }
                UISprite sp = getChildComponentByName<UISprite>("buff" + (i + 1));
                sp.spriteName = vo.buffIcon;
            }
        }

        public void setBuffs(List<int> buffs)
        {
            _setBuff(buffs);
        }

        /// <summary>
        /// Hides spYun and blanks the six sprites buff1 to buff6.
        /// </summary>
        private void _clearBuff()
        {
            spYun.gameObject.SetActive(false);
            for (int i = 0; i < 6; i++)
            {
                UISprite sp = getChildComponentByName<UISprite>("buff" + (i + 1));
                sp.spriteName = string.Empty;
            }
        }

        public int getUnitType()
        {
            return 0;
        }

        /// <summary>
        /// For each triggered buff with a known record, queues a floating text. The record's show
        /// type becomes the popup type code and EffectValue becomes the text. Show type 4 and
        /// unknown ids produce nothing. Example: show type 2 with value 30 shows prefix "Z" and
        /// "30" in red. A value of 0 shows only the prefix, moved 70 to the right.
        /// </summary>
        public void calcBuffsValue(List<game.service.data.StructTiggerBuff> list)
        {
            if (buffDB == null)
            {
                buffDB = mvcCharge.fetchModel<CbuffDBModel>();
            }
            foreach (var data in list)
            {                
                CbuffVO vo = buffDB.getCbuffVO(data.BUFFId);
                if (vo == null || vo.buffShowType == 4)
                {
                    continue;
                }

                BattleFightPopUpTextVO tipsVO = new BattleFightPopUpTextVO();
                tipsVO.selfPosition = transform.localPosition;
                tipsVO.isCrit = false;
                tipsVO.posDuration = 1.5f;
                tipsVO.posOffset = new Vector2(0, 150);
                tipsVO.alphaDuration = 0.5f;
                tipsVO.alphaDelay = 1f;

                tipsVO.type = vo.buffShowType;
                tipsVO.Value = data.EffectValue + string.Empty;
                battField.GetComponent<BattleFightHertTextManager>().add(tipsVO);
            }
        }

        /// <summary>
        /// Fetched on first use and cached for the life of this unit.
        /// </summary>
        CbuffDBModel buffDB = null;
        CMonsterDBModel monsterDB = null;


        private int m_nHP = 0;
        private int m_nMP = 0;
        /// <summary>
        /// Clearing m_timerTween means a scheduled _inBattle that fires after dispose returns
        /// without touching the timer.
        /// </summary>
        public override void dispose()
        {
            m_tweenCallback = null;

            if (m_timerTween != null)
            {
                m_timerTween.dispose();
                m_timerTween = null;
            }

            base.dispose();
        }
        /// <summary>
        /// selfV3 and selfTargetV3 are the home and dodge-out points, captured on the first dodge.
        /// tweenPos is reused by every later dodge.
        /// </summary>
        UnityEngine.Vector3 selfV3;
        UnityEngine.Vector3 selfTargetV3;
        TweenPosition tweenPos;
    }
}
