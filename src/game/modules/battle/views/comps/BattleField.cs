/*
 * Builds and animates one battle scene from the battle controller singleton's events. On Start it
 * hides the unit, die and ghost templates, restores units from the controller's snapshot, sets map
 * art, and subscribes to start-battle, round, fight, over and countdown events. Units live in
 * m_dicUnits under "horde_position" keys, and death and ghost clips live in m_dicDieMcs. A fight
 * plays a start effect and a step-and-tilt tween. After the skill's nextPhaseDelay it plays fly
 * effects, then 200 later hit effects, with hp changes 60 after that. Ghosts of dead enemies rise
 * and bob; clicking sends them down, and each arrival credits a share of ghostTotal to the parent
 * BattleWindow.
 */
namespace game.modules.battle.views.comps 
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using teltabex;
	using teltabex.mvc;
	using teltabex.display;
	using teltabex.assistants.ui;
	using teltabex.assistant.manager;
	using game.common.components;
	using game.common.consts;
	using game.service.data;
	using game.modules.config.models.dbvo;
	using game.modules.battle;

	using battle = game.modules.battle;
	using BS = game.modules.battle.views.scripts.BattleControl;

	using game.modules.battle.model;
	using game.modules.battle.model.vo;

	
	public class BattleField : WComponent 
	{
		private MsgFightResult m_msgFightResult;
		
		/// <summary>
		/// Hidden prototypes; each unit is an Instantiate copy, player roles from m_playerTemplate
		/// and all other roles from m_aiTemplate.
		/// </summary>
		private BattleUnit m_playerTemplate;
		private BattleUnit m_aiTemplate;

		/// <summary>
		/// Set in _hideWorldBossUI from the map's bossGhost for fight type 2, or its ghost value
		/// otherwise, and split across enemies in _onGhostDownEnd.
		/// </summary>
		private int ghostTotal = 0;
		/// <summary>
		/// Counts only AI units given type 3; both creation passes reset it to zero before
		/// counting.
		/// </summary>
		private int enemyCount = 0;
		/// <summary>
		/// Ghosts collected so far and value credited so far; both are reset whenever
		/// _hideWorldBossUI runs.
		/// </summary>
		private int collectEnemyCount = 0;
		private int collectValue = 0;

		public UILabel txtRounds;
		public UILabel txtMapTitle;
		public UISprite mapTitle;
		public WMovieClip m_mcDieTemplate;
		public WMovieClip m_mcGhostTemplate;

		public BattleWorldBossUI WorldBossUI;
		public BattleWindowMidBar midBar;
		public GameObject topBar;
		public GameObject huoQiu;
		public GameObject midBarBg;

		/// <summary>
		/// Keys are "horde_position", for example "2_4"; every lookup rebuilds that string, so a
		/// missing key throws KeyNotFoundException and a repeated key makes Add throw.
		/// </summary>
		private Dictionary<string, BattleUnit> m_dicUnits;
		/// <summary>
		/// Death clips use the unit's "horde_position" key, and ghosts use "horde___position", so
		/// one unit can have both entries without a key clash.
		/// </summary>
		private Dictionary<string, WMovieClip> m_dicDieMcs;

		private game.modules.config.models.CSkillDBModel m_skillDB;

		private BS m_batCtrlor;

		public BattleField () {}

		protected override void Start()
		{
			base.Start ();

			// Every handler below reads battle state such as battleInfo, mapVO and round indexes
			// from this shared controller.
			m_batCtrlor = BS.Instance;

			//---templates-------
			this.m_playerTemplate = this.getChildComponentByName<BattleUnit>("unitPlayer");
			this.m_aiTemplate = this.getChildComponentByName<BattleUnit>("unitAI");
			// Templates stay hidden because they are only cloned; each clone is made visible
			// explicitly when it is placed.
			this.m_playerTemplate.visible = false;
			this.m_aiTemplate.visible = false;
			
			//die
			if (m_mcDieTemplate.created)
			{
				m_mcDieTemplate.stop();
				m_mcDieTemplate.visible = false;
			}
			else
			{
				m_mcDieTemplate.addCreatedListener(_onDieTemplateCreated);
			}
			//ghost
			if (m_mcGhostTemplate.created) {
				m_mcGhostTemplate.stop();
				m_mcGhostTemplate.visible = false;
			}
			else {
				m_mcGhostTemplate.addCreatedListener(_onGhostTemplateCreated);
			}

			this.m_dicUnits = new Dictionary<string, BattleUnit>();
			this.m_dicDieMcs = new Dictionary<string, WMovieClip>();

			// Lets other code fetch this component through mvcCharge; _clearAllonHide undoes it.
			this.regesterAsCustomSingleton();

			this.m_skillDB = this.mvcCharge.fetchModel<game.modules.config.models.CSkillDBModel>();

			//befor start battle
			_creatUnitBySnap();
			_setMapInfo();
			
			_showStates();
			
			// Subscribed only after the initial state is drawn; all five are removed again in
			// _clearAllonHide.
			m_batCtrlor.addStartBattleListener(_startBattle);
			m_batCtrlor.addStartRoundListener(_startRound);
			m_batCtrlor.addStartFightListener(_startFight);
			m_batCtrlor.addOverListener(_FightOver);
			m_batCtrlor.addCDListener(_countDown);

			this._showLog();
		}

		private void _showStates() {
			// The index is zero-based, so currentRoundIndex 0 shows round 1.
			this.txtRounds.text =  "第" + (m_batCtrlor.currentRoundIndex + 1) + "回合";
		}
		private void _onDieTemplateCreated(WMovieClip mc, object objParams = null) {
			this.m_mcDieTemplate.visible = false;
			this.m_mcDieTemplate.stop();
		}
		private void _onGhostTemplateCreated(WMovieClip mc, object objParams = null)
		{
			mc.visible = false;
			mc.stop();
		}

		

		/// <summary>
		/// Refreshes the next-map tip from BattleModel and asks the BattleLogOutput singleton, when
		/// one is registered, to redraw; nearly every event handler calls this.
		/// </summary>
		private void _showLog() 
		{
			this.getChildComponentByName<UILabel>("txtNextTip").text = mvcCharge.fetchModel<BattleModel>().nextMapTip;

			BattleLogOutput logOut = mvcCharge.fetchCustomSingleton<BattleLogOutput>();
			if (logOut != null) {
				logOut.showLog();
			}
		}

		/// <summary>
		/// Chooses the win or loss sprite for txtFightTip2, shows it and plays its scale tween;
		/// reverseTween then shrinks it and later hides it.
		/// </summary>
		private void _FightOver(bool bWin)
		{
			_showLog();

			if (bWin)
			{
				var txtFightTip2 = this.getChildComponentByName<UISprite>("txtFightTip2").spriteName = "battle_ZhanDouShengLi";

				foreach (KeyValuePair<string, BattleUnit> pair in m_dicUnits)
				{
					if (pair.Value.Horde == 2)
					{

						if (pair.Value.isShowDead == false)
						{
							MsgFightResult mfr = m_batCtrlor.battleInfo;
							NGUIDebug.Log("chudlfkjdlfldkljfdkljdfkldfkl",mfr);
						}
					}
				}
			}
			else
			{
				var txtFightTip2 = this.getChildComponentByName<UISprite>("txtFightTip2").spriteName = "battle_ZhanDouShiBai";
			}

			getChildByName("txtFightTip2").visible = true;

			var tag = this.getChildComponentByName<TweenScale>("txtFightTip2");
			tag.PlayForward();
			EventDelegate.Add(tag.onFinished, reverseTween);
		}

		/// <summary>
		/// Clears old units and death clips before creating new ones, so reused "horde_position"
		/// keys do not collide in Add.
		/// </summary>
		private void _startBattle(List<StructFightRoleInitInfo> unitsInfo)
		{
			_setMapInfo();
			_clearUnits();
			_clearDieMcs();
			_createUnits(unitsInfo);

			_showLog();

			_showStartTextTips();
		}

		/// <summary>
		/// Uses the same tip sprite and tween path as _FightOver, just with the start-of-fight
		/// sprite.
		/// </summary>
		private void _showStartTextTips(){
			var starinfo = this.getChildComponentByName<UISprite>("txtFightTip2").spriteName = "battle_KaiShiZhanDou";
			getChildByName("txtFightTip2").visible = true;
			
			var tag = this.getChildComponentByName<TweenScale>("txtFightTip2");
			tag.PlayForward();
			EventDelegate.Add(tag.onFinished, reverseTween);
		}

		/// <summary>
		/// UITweener.current is the tween whose onFinished is firing; it is played backward, and
		/// the tip is hidden after a 1000 timeout.
		/// </summary>
		void reverseTween(){
			UITweener.current.PlayReverse ();
			WTimerManager.Instance.addTimeout (_hideBuffs, 1000);
		}
		
		/// <summary>
		/// The timeout can fire after this component is disposed, so the disposed check prevents
		/// touching destroyed children.
		/// </summary>
		void _hideBuffs(object para){
			if (disposed) {
				return;
			}
			getChildByName("txtFightTip2").visible = false;
		}

		/// <summary>
		/// Loads the map atlas from Resources "Atlas/maps/" plus packName and sets this object's
		/// own UISprite as the background. Fight type 4 uses a 914-high background with the world
		/// boss UI and hides the bars. Types 6 and 3 pass their own number to setFightView, and any
		/// other type passes 1.
		/// </summary>
		void _setMapInfo() {
			BattleModel bm = this.mvcCharge.fetchModel<BattleModel> ();
			CMapVO mapVO = m_batCtrlor.mapVO;
			
			// With no mapVO, the background, bars and ghost counters keep their previous values
			// and only the buff text is updated.
			if (mapVO != null) {
				this.txtMapTitle.text = m_batCtrlor.currentMapTitle;
				UIAtlas atlas = Resources.Load<UIAtlas>("Atlas/maps/" + mapVO.packName);
				UISprite sp =  GetComponent<UISprite>();
				sp.atlas = atlas;
				sp.spriteName = mapVO.battleBg;

				switch(m_batCtrlor.battleInfo.FightType) {
				case 4:
					sp.height = 914;
					WorldBossUI.visible = true;
					midBar.visible = false;
					topBar.SetActive(false);
					huoQiu.SetActive(false);
					midBarBg.SetActive(false);

					break;
				case 6:
					midBar.setFightView(6);
					_hideWorldBossUI(sp, mapVO);
					break;
				case 3:
					midBar.setFightView(3);
					_hideWorldBossUI(sp, mapVO);
					break;
				default:
					midBar.setFightView(1);
					_hideWorldBossUI(sp, mapVO);
					break;
				}
			}
		
			// Builds NGUI color markup: the buff name in colour FFAC00, then the description and
			// the BuffRound count; the label is cleared when no event buff has rounds left.
			if (bm.eventBuffInfo != null && bm.eventBuffInfo.EventBuff.BuffRound > 0) {
				string txtBuff = "[FFAC00]";
				txtBuff += bm.getEventBuffInfo().buffName + "：[-]";
				txtBuff += bm.getEventBuffInfo().buffDes + "（";
				txtBuff += bm.eventBuffInfo.EventBuff.BuffRound + "场）";
				this.getChildComponentByName<UILabel>("txtBuff").text = txtBuff;
			} else {
				this.getChildComponentByName<UILabel>("txtBuff").text = string.Empty;
			}

		}

		/// <summary>
		/// Restores the normal 813-high layout and bars, resets the collection counters for the new
		/// map, and picks the ghost pool this map will hand out.
		/// </summary>
		private void _hideWorldBossUI(UISprite me, CMapVO mapVO)
		{
			me.height = 813;
			WorldBossUI.visible = false;
			midBar.visible = true;
			topBar.SetActive(true);
			huoQiu.SetActive(true);
			midBarBg.SetActive(true);

			collectValue = 0;
			collectEnemyCount = 0;

			if (m_batCtrlor.battleInfo.FightType == 2) {
				ghostTotal = mapVO.bossGhost;
			} else {
				ghostTotal = mapVO.ghost;
			}
		}

		/**
		 * current round change to next round
		 */
		private void _startRound(StructRoundInfo roundInfo)
		{
			_playRound(roundInfo);
		}
		
		/**
		 * current fight, 
		 */
		private void _startFight(StructFightInfo fightInfo)
		{
			this._playFight(fightInfo);

			_showLog();
		}

		/// <summary>
		/// Shows the countdown only while the fight tip sprite is hidden. Tip priority is: next map
		/// battleType 4 shows tip3; otherwise a visible world boss UI shows tip4; otherwise tip1
		/// with a sprite chosen by isWin. At rest 0 the number and all three tips are hidden.
		/// </summary>
		private void _countDown(int rest){
			_showLog();

			if (this.getChildByName("txtFightTip2").visible) {
				return;
			}

			CDNumberView numbers = getChildComponentByName<CDNumberView>("CDNumber");
			numbers.gameObject.SetActive(true);
			numbers.setValue(rest);

			// getNextMap is called twice; the battleType check runs only when the first call
			// returned non-null.
			if (this.mvcCharge.fetchModel<BattleModel> ().getNextMap() != null && this.mvcCharge.fetchModel<BattleModel>().getNextMap().battleType == 4) {
				getChildByName("txtFightTip3").visible = true;
				getChildByName("txtFightTip1").visible = false;
			} else if (this.WorldBossUI.visible) {
				getChildByName("txtFightTip4").visible = true;
				getChildByName("txtFightTip3").visible = false;
				getChildByName("txtFightTip1").visible = false;
			}else if (m_batCtrlor.isWin) {

				var txtTag1 = this.getChildComponentByName<UISprite>("txtFightTip1").spriteName = "battle_XunZhaoDiRen";
				getChildByName("txtFightTip1").visible = true;
			} else {
				var txtTag1 = this.getChildComponentByName<UISprite>("txtFightTip1").spriteName = "battle_HuiFuZhong";
				getChildByName("txtFightTip1").visible = true;
			}

			if (rest == 0) {
				numbers.gameObject.SetActive(false);
				getChildByName("txtFightTip1").visible = false;
				getChildByName("txtFightTip3").visible = false;
				getChildByName("txtFightTip4").visible = false;
			}
		}
		
		/**
		 * backen info to create the battlefield, units on battlefield, 
		 * not relate to the battle's world background
		 */
		private void _createUnits(List<StructFightRoleInitInfo> units)
		{
			uint factor = 0;
			enemyCount = 0;
			foreach (StructFightRoleInitInfo fri in units)
			{
				string k = (int)fri.Horde + "_" + fri.Position;

				BattleUnit unit = null;
				if(fri.Type == (StructFightRoleInitInfo.RoleType)1 || fri.Type == (StructFightRoleInitInfo.RoleType)3)
				{
					unit = UnityEngine.Object.Instantiate(this.m_playerTemplate) as BattleUnit;
					unit.type = 1;
				}
				else
				{
					if(m_batCtrlor.battleInfo.FightType == 4){
						unit = UnityEngine.Object.Instantiate(this.m_aiTemplate) as BattleUnit;
						unit.type = 2;
					}
					else{
						unit = UnityEngine.Object.Instantiate(this.m_aiTemplate) as BattleUnit;
						unit.type = 3;
						enemyCount ++;
					}
				}

				unit.visible = true;
				this.addChild(unit);

				// Positions 1 and 4 give factor 200, 2 and 5 give 100, and any other position
				// gives 1; for example position 5 calls setInfo(fri, 100).
				switch(fri.Position){
				case 1:
				case 4:
					factor = 200;
					break;
				case 2:
				case 5:
					factor = 100;
					break;
				default:
					factor = 1;
					break;
				}
				unit.setInfo(fri, factor);

				this.m_dicUnits.Add(k, unit);
			}
		}

		/// <summary>
		/// Rebuilds units from the controller's snapshot and returns quietly when there is no
		/// snapshot; a snapshot without a unit dictionary raises an alert box instead.
		/// </summary>
		private void _creatUnitBySnap(){
			enemyCount = 0;
			
			if(m_batCtrlor.battleSnap == null){
				return;
			}

			Dictionary<string, BattleSnapUnitVO> bsuDic = m_batCtrlor.battleSnap.dicUnits;
			if (bsuDic == null) {
				MsgBox.alert("战场上无单位！", "出错了");
				return;
			}
			
			foreach (KeyValuePair<string, BattleSnapUnitVO> pair in bsuDic){
				// Snapshot keys are used as they are, while every later lookup builds
				// "horde_position", so those lookups only find units whose snapshot keys have that
				// form.
				string k = pair.Key;
				
				BattleUnit unit = null;
				if(pair.Value.roleType == 1 || pair.Value.roleType == 3)
				{
					unit = UnityEngine.Object.Instantiate(this.m_playerTemplate) as BattleUnit;
					unit.type = 1;
				}
				else
				{
					if(m_batCtrlor.battleInfo.FightType == 4){
						unit = UnityEngine.Object.Instantiate(this.m_aiTemplate) as BattleUnit;
						unit.type = 2;
					}
					else{
						unit = UnityEngine.Object.Instantiate(this.m_aiTemplate) as BattleUnit;
						unit.type = 3;
						enemyCount ++;
					}
				}
				
				unit.visible = true;
				this.addChild(unit);
				unit.setInfo(pair.Value);
				
				this.m_dicUnits.Add(k, unit);

				// Units already dead in the snapshot get their death clip at once; a ghost is also
				// requested when activeGhost is set, and _playDieMc adds it only for type 3 units.
				if(pair.Value.hp <= 0){
					if(pair.Value.activeGhost){
						this._playDieMc(unit.Horde, unit.Position, true);
					}else{
						this._playDieMc(unit.Horde, unit.Position, false);
					}
				}

			}
		}

		/**
		 * a round played, change the curr round to next round
		 */
		private void _playRound(StructRoundInfo sri)
		{
			// Once the index reaches totalRounds, only the log is refreshed and the round label is
			// left unchanged.
			if (m_batCtrlor.currentRoundIndex == m_batCtrlor.totalRounds)
			{
				BattleLogOutput logOut = mvcCharge.fetchCustomSingleton<BattleLogOutput>();
				this._showLog();
				
				return;
			}

			this._showStates();
		}

		/// <summary>
		/// Marks the unit dead, hides it and places a clone of the die template at its position,
		/// frozen on the last frame of its first clip. A second call for the same key throws in
		/// Add; _hitCallBack checks ContainsKey before calling, but the fight and snapshot paths do
		/// not.
		/// </summary>
		private void _playDieMc(int horde, int position, bool addGhost)
		{
			//"1_2"
			string k = (int)horde + "_" + position;
			BattleUnit unit = this.m_dicUnits[k];
			unit.isShowDead = true;
			WMovieClip mc = this.m_mcDieTemplate.clone();
			this.m_dicDieMcs.Add(k, mc);
			this.addChild(mc);
			mc.visible = true;
			mc.x = unit.x;
			mc.y = unit.y;
			if (mc.created)
			{
				mc.gotoAndStop(mc.clips[0].totalFrames);
			}
			else
			{
				mc.addCreatedListener(this._onDieCreated);
			}

			unit.visible = false;

			// Ghosts are made only for type 3 units, so player units and world-boss AI units never
			// drop one.
			if (addGhost && unit.type == 3)
			{
				this._creatGhostMC(horde, position);
			}
		}

		/**
		 * any two units's behavior logic, onHit, and maybe call _playDieMc and _createGhostMc
		 */
		private void _playFight(StructFightInfo fight)
		{
			BattleUnit unit = this.m_dicUnits[(int)fight.UserInfo.Horde + "_" + fight.UserInfo.Position];
			unit.setBuffs(fight.UserInfo.BuffList);
			unit.calcBuffsValue(fight.UserInfo.TiggerBuff);

			if (fight.UserInfo.RemainHp <= 0)
			{
				this._playDieMc(unit.Horde, unit.Position, true);

				//fail, no effect,just death
				return;
			}else{
			foreach (StructBattlefieldUserInfo targetUnit in fight.EffectGroup)
			{
				BattleUnit _unit = this.m_dicUnits[(int)targetUnit.Horde + "_" + targetUnit.Position];
				
				_unit.setBuffs(targetUnit.BuffList);
				_unit.calcBuffsValue(targetUnit.TiggerBuff);
			}
            }
			
			StructBattlefieldUserInfo bfui = fight.UserInfo;
			double skillId = bfui.SkillId;
			// SkillId is a double, floored and then cast, so 12.7 looks up skill 12; an unknown
			// skill stops here before any effect is played.
			game.modules.config.models.dbvo.CSkillVO skillVO = this.m_skillDB.getCSkillVO((int)Math.Floor(skillId));
			if (skillVO == null) return;
			string skillAtlasUrl = "Atlas/effects/skills/" + skillVO.skillEffectsName;

			WTimerCallBack startPhaseCallBack = new WTimerCallBack();
			startPhaseCallBack.onEnd = this._playFlyTimeline;
			startPhaseCallBack.onEndParam = fight;

			WTimer timer = new WTimer((uint)skillVO.nextPhaseDelay, 1, true, startPhaseCallBack);

			this._playStartEffect(skillAtlasUrl, skillVO, bfui);
		}

		/// <summary>
		/// Does nothing while the scene is inactive. Otherwise it syncs hp and mp, places the start
		/// effect on the attacker, and steps the unit 20 along x toward the opposite side while
		/// tilting 20 around y. Both tweens run for 0.2 and reverse through _onStartRotationEnd.
		/// Tween components are reused when already present.
		/// </summary>
		private void _playStartEffect(string atlasUrl, game.modules.config.models.dbvo.CSkillVO skillVO, StructBattlefieldUserInfo user)
		{
			if (!base.gameObject.activeInHierarchy){
				return;
			}

			SE.playSE("snd/attack");
			BattleUnit unit = this._refreshUnit(user);

			DynamicEffect se = DynamicEffect.GetEffect(atlasUrl, this, this._getSkillEffectClips, skillVO);
			se.x = unit.x;
			se.y = unit.y;

			TweenPosition tp = unit.gameObject.GetComponent<TweenPosition>();
			if (tp == null) tp = unit.gameObject.AddComponent<TweenPosition>();
			tp.from = new Vector3(unit.x, unit.y, 0f);
			Vector3 stepTo = tp.from;
			if (user.Horde == StructBattlefieldUserInfo.HordeType.MY)
			{
				stepTo.x += 20f;
			}
			else
			{
				stepTo.x -= 20f;
			}
			tp.to = stepTo;
			tp.delay = 0f;
			tp.duration = 0.2f;
			tp.method = UITweener.Method.Linear;
			tp.style = UITweener.Style.Once;
			EventDelegate.Add (tp.onFinished, this._onStartRotationEnd);
			tp.PlayForward ();

			TweenRotation tr = unit.gameObject.GetComponent<TweenRotation>();
			if (tr == null) tr = unit.gameObject.AddComponent<TweenRotation>();
			tr.from = Vector3.zero;
			Vector3 turnTo = tr.from;
			if (user.Horde == StructBattlefieldUserInfo.HordeType.MY)
			{
				turnTo.y -= 20f;
			}
			else
			{
				turnTo.y += 20f;
			}
			tr.to = turnTo;
			tr.duration = 0.2f;
			tr.method = UITweener.Method.Linear;
			tr.style = UITweener.Style.Once;
			EventDelegate.Add (tr.onFinished, this._onStartRotationEnd);
			tr.PlayForward ();

			DynamicEffect seffect = se;
			seffect.visible = true;
			// DynamicEffect.GetEffect may return an effect that is not yet built; the created
			// callback plays it later with the effect passed as the parameter.
			if (seffect.created)
			{
				_onStartEffectCreated(null, seffect);
			}
			else
			{
				seffect.addCreatedListener(_onStartEffectCreated, seffect);
			}
		}

		private void _onStartEffectCreated(WMovieClip mc, object objParams = null)
		{
			if (!base.gameObject.activeInHierarchy){
				return;
			}

			DynamicEffect se = (DynamicEffect)objParams;
			se.visible = true;
			se.playClip("start", true);
		}
		
		/// <summary>
		/// Playing the finished tween in reverse returns the unit to its from position or rotation.
		/// </summary>
		private void _onStartRotationEnd() {
			UITweener.current.PlayReverse ();
		}

		/**
		 * time to call fly animation after start effect played
		 */
		private void _playFlyTimeline(object objParam)
		{
			if(disposed){
				return ;
			}
			StructFightInfo fight = (StructFightInfo)objParam;
			double skillId = fight.UserInfo.SkillId;
			game.modules.config.models.dbvo.CSkillVO skillVO = this.m_skillDB.getCSkillVO((int)Math.Floor(skillId));
			string skillAtlasUrl = "Atlas/effects/skills/" + skillVO.skillEffectsName;
			if (skillVO.skillEffectsFly != "null")
			{
				//delay to show hit animation
				if (!base.gameObject.activeInHierarchy){
					WTimerManager.Instance.addTimeout(this._hitTargets, 200, objParam);
					return;
				}
				for (int i = 0; i < fight.EffectGroup.Count; i++)
				{
					DynamicEffect flyMc = DynamicEffect.GetEffect(skillAtlasUrl, this, this._getSkillEffectClips, skillVO);
					Dictionary<string, object> dicParams = new Dictionary<string, object>();
					dicParams.Add("StructFightInfo", fight);
					dicParams.Add("effect", flyMc);
					dicParams.Add("bfui", fight.EffectGroup[i]);
					// Effects are mirrored when the attacker is not on the MY side.
					flyMc.flip = !(fight.UserInfo.Horde == StructBattlefieldUserInfo.HordeType.MY);
					if (flyMc.created)
					{
						this._onPlayFly(null, dicParams);
					}
					else
					{
						flyMc.addCreatedListener(_onPlayFly, dicParams);
					}
				}
				WTimerManager.Instance.addTimeout(this._hitTargets, 200, objParam);
			}
			else
			{
				this._hitTargets(objParam);
			}
		}

		/// <summary>
		/// Sends one fly effect from the launcher to its target over 0.2, using a newly added
		/// TweenPosition.
		/// </summary>
		private void _onPlayFly(WMovieClip mc, object objParams = null)
		{
			Dictionary<string, object> dicParams = (Dictionary<string, object>)objParams;
			StructFightInfo fight = (StructFightInfo)dicParams["StructFightInfo"];
			DynamicEffect flyMc = (DynamicEffect)dicParams["effect"];
			BattleUnit unitLauncher = this.m_dicUnits[(int)fight.UserInfo.Horde + "_" + fight.UserInfo.Position];
			StructBattlefieldUserInfo bfui = (StructBattlefieldUserInfo)dicParams["bfui"];
			BattleUnit unitTarget = this.m_dicUnits[(int)bfui.Horde + "_" + bfui.Position];
			flyMc.x = unitLauncher.x;
			flyMc.y = unitLauncher.y;

			flyMc.playClip("fly", false);
			flyMc.visible = true;
			TweenPosition tween = flyMc.gameObject.AddComponent<TweenPosition>();
			tween.from = new Vector3(unitLauncher.x, unitLauncher.y);
			tween.to = new Vector3(unitTarget.x, unitTarget.y);
			// 57.29578 converts radians to degrees. A target straight to the right gives atan2(dx,
			// 0) = 90, so a MY attacker uses rotation 0 and the other side uses 180.
			float angle = Mathf.Atan2(unitTarget.x - unitLauncher.x, unitTarget.y - unitLauncher.y) * 57.29578f;
			if (fight.UserInfo.Horde == StructBattlefieldUserInfo.HordeType.MY)
			{
				flyMc.rotation = 90f - angle;
			}
			else
			{
				flyMc.rotation = 270f - angle;
			}
			tween.duration = 0.2f;
			tween.method = UITweener.Method.Linear;
			tween.style = UITweener.Style.Once;
			EventDelegate.Add(tween.onFinished, this._onFlyEnd);
			tween.PlayForward();
		}

		/// <summary>
		/// Returns the effect to its pool and destroys the fly tween, since _onPlayFly adds a fresh
		/// TweenPosition on each launch.
		/// </summary>
		void _onFlyEnd() {
			//recycle
			UITweener.current.gameObject.GetComponent<DynamicEffect>().recycle();
			UnityEngine.Object.Destroy(UITweener.current);
		}

		/**
		 * effects on target who be effected
		 */
		private void _hitTargets(object objParam)
		{
			if(disposed){
				return;
			}
			StructFightInfo fight = (StructFightInfo)objParam;
			double skillId = fight.UserInfo.SkillId;
			game.modules.config.models.dbvo.CSkillVO skillVO = this.m_skillDB.getCSkillVO((int)Math.Floor(skillId));
			string skillAtlasUrl = "Atlas/effects/skills/" + skillVO.skillEffectsName;

			WTimerManager.Instance.addTimeout(_onHitSelf, 60, fight);

			Dictionary <string, object> dicParams;
			foreach (StructBattlefieldUserInfo targetUnit in fight.EffectGroup)
			{
				DynamicEffect hitEffect = DynamicEffect.GetEffect(skillAtlasUrl, this, this._getSkillEffectClips, skillVO);
				dicParams = new Dictionary<string, object>();
				dicParams.Add("effect", hitEffect);
				dicParams.Add("delay", 0u);
				dicParams.Add("battlefieldUserInfo", targetUnit);
				dicParams.Add("StructFightInfo", fight);
				hitEffect.flip = !(fight.UserInfo.Horde == StructBattlefieldUserInfo.HordeType.MY);

				//hp change
				BattleUnit uTraget = this.m_dicUnits[(int)targetUnit.Horde + "_" + targetUnit.Position];
				WTimerManager.Instance.addTimeout(p=>{
					uTraget.onHit((StructBattlefieldUserInfo)p);
				}, 60, targetUnit);

				if (hitEffect.created)
				{
					this.playHitEffect(null, dicParams);
				}
				else
				{
					hitEffect.addCreatedListener(this.playHitEffect, dicParams);
				}
			}
		}

		/// <summary>
		/// Shows only positive HpChange and MpChange values; mp is then set from RemainMp, while hp
		/// is left to the unit's own onHit handling.
		/// </summary>
		private void _onHitSelf(object para) {
			if (disposed) {
				return ;
			}
			StructFightInfo vo = (StructFightInfo)para;
			
			BattleUnit unit = this.m_dicUnits[(int)vo.UserInfo.Horde + "_" + vo.UserInfo.Position];
			if (vo.UserInfo.HpChange > 0) {
				unit.onHit(vo.UserInfo.HpChange, false);
			}
			if (vo.UserInfo.MpChange > 0) {
				unit.onHit(vo.UserInfo.MpChange, true);
				unit.mp = vo.UserInfo.RemainMp;
			}
			
		}
		
		/// <summary>
		/// A zero delay runs the hit at once; a non-zero delay hands the same parameter dictionary
		/// to _hitCallBack through a one-shot WTimer.
		/// </summary>
		private void playHitEffect(WMovieClip mc, object objParams = null)
		{
			Dictionary<string, object> paramsDic = (Dictionary<string, object>)objParams;
			uint delay = (uint)paramsDic["delay"];
			if (delay == 0u)
			{
				this._hitCallBack(paramsDic);
				return;
			}
			WTimerCallBack wtime = new WTimerCallBack();
			wtime.onEnd = new WTimerCallBack.WTimerDelegate(_hitCallBack);
			wtime.onEndParam = paramsDic;
			
			StructFightInfo fight = (StructFightInfo)paramsDic["StructFightInfo"];
			StructBattlefieldUserInfo unit = (StructBattlefieldUserInfo)paramsDic["battlefieldUserInfo"];
			WTimer delayTimer = new WTimer(delay, 1, true, wtime);
		}
		
		/// <summary>
		/// With no target info the hit clip plays at the effect's current spot. Hit value 2 only
		/// recycles the effect. A target at 0 hp or below gets a death clip unless its key already
		/// has one, and then the hit clip plays on the target.
		/// </summary>
		private void _hitCallBack(object objParams)
		{
			if (disposed) {
				return ;
			}
			this._showLog();
			Dictionary<string, object> paramsDic = (Dictionary<string, object>)objParams;
			DynamicEffect hitEffect = (DynamicEffect)paramsDic["effect"];
			StructFightInfo fight = (StructFightInfo)paramsDic["StructFightInfo"];
			StructBattlefieldUserInfo bfui = (StructBattlefieldUserInfo)paramsDic["battlefieldUserInfo"];

			if (bfui == null)
			{
				hitEffect.playClip("hit", true);
				hitEffect.visible = true;
				return;
			}

			BattleUnit unit = this.m_dicUnits[(int)bfui.Horde + "_" + bfui.Position];
			double skillId = fight.UserInfo.SkillId;
			game.modules.config.models.dbvo.CSkillVO skillVO = this.m_skillDB.getCSkillVO((int)Math.Floor(skillId));
			if (bfui.Hit == 2)
			{
				hitEffect.recycle();
				return;
			}
			if (bfui.RemainHp <= 0)
			{
				string k = (int)bfui.Horde + "_" + bfui.Position;
				if (!this.m_dicDieMcs.ContainsKey(k))
				{
					this._playDieMc(unit.Horde, unit.Position, true);
				}
			}
			hitEffect.x = unit.x;
			hitEffect.y = unit.y;
			hitEffect.playClip("hit", true);
			hitEffect.visible = true;
		}

		/// <summary>
		/// The ghost forwards clicks to its unit through clickNotifyTarget and uses standaloneDepth
		/// 10; its "horde___pos" key keeps it apart from the die clip's key.
		/// </summary>
		private void _creatGhostMC(int horde, int pos)
		{
			WMovieClip mc = this.m_mcGhostTemplate.clone();
			mc.standaloneDepth = 10;
			string k = horde + "___" + pos;
			this.m_dicDieMcs.Add(k, mc);
			this.addChild(mc);
			BattleUnit bu = this.m_dicUnits[horde + "_" + pos];
			mc.clickNotifyTarget = bu;
			mc.visible = true;
			mc.x = bu.x;
			mc.y = bu.y;
			if (mc.created)
			{
				this._onGhostCreated(mc);
			}
			else
			{
				mc.addCreatedListener(_onGhostCreated);
			}
		}
		
		/// <summary>
		/// A 128 by 128 trigger collider makes the ghost clickable. It rises from y-20 to y+140
		/// while scaling from 0.1 to 1 over 0.3, then _onGhostUpEnd starts the idle bob.
		/// </summary>
		private void _onGhostCreated(WMovieClip mc, object objParams = null)
		{
			mc.playClip("run");
			BoxCollider bx = mc.gameObject.AddComponent<BoxCollider>();
			bx.isTrigger = true;
			bx.size = new Vector3(128, 128);
			TweenPosition tween = mc.gameObject.AddComponent<TweenPosition>();
			tween.from = new Vector3(mc.x, mc.y - 20, 0);
			tween.to = new Vector3(mc.x, mc.y + 140, 0);
			tween.duration = 0.3f;
			tween.method = UITweener.Method.Linear;
			tween.style = UITweener.Style.Once;
			EventDelegate.Add(tween.onFinished, this._onGhostUpEnd);
			tween.PlayForward();

			TweenScale sca = mc.gameObject.AddComponent<TweenScale>();
			sca.from = new Vector3 (0.1f, 0.1f, 0);
			sca.to = new Vector3 (1, 1, 0);
			sca.duration = 0.3f;
			sca.method = UITweener.Method.Linear;
			sca.style = UITweener.Style.Once;
			sca.PlayForward ();
		}
		
		private void _onGhostUpEnd()
		{
			TweenPosition ghostTween = UITweener.current as TweenPosition;
			// The handler removes itself before reusing the tween, so the endless bob below does
			// not re-enter this method.
			EventDelegate.Remove(ghostTween.onFinished, this._onGhostUpEnd);

			Vector3 pos = ghostTween.transform.localPosition;
			ghostTween.ResetToBeginning();
			ghostTween.from = new Vector3(pos.x, pos.y, 0);
			ghostTween.to = new Vector3(pos.x, pos.y - 30, 0);
			// Bobs 30 below the risen position and back, ping-ponging with a duration of 1.
			ghostTween.duration = 1;
			ghostTween.method = UITweener.Method.Linear;
			ghostTween.style = UITweener.Style.PingPong;
			ghostTween.PlayForward();
		}
		
		/// <summary>
		/// Replaces the bob tween with a new one that flies the ghost to (0, -775) in 0.4 and then
		/// credits the collection.
		/// </summary>
		public void onGhostClick(GameObject go)
		{
			TweenPosition tween = go.GetComponent<TweenPosition>();
			GameObject.Destroy(tween);
			
			tween = go.AddComponent<TweenPosition>();
			Vector3 pos = tween.transform.localPosition;
			tween.transform.localPosition = pos;
			tween.from = pos;
			tween.to = new Vector3(0, -775, 0);
			tween.duration = 0.4f;
			tween.style = UITweener.Style.Once;
			EventDelegate.Add(tween.onFinished, this._onGhostDownEnd);
			tween.PlayForward();
		}
		
		
		/// <summary>
		/// With one enemy the whole pool is credited. Otherwise each ghost gets the integer share
		/// and the last collected ghost gets the remainder. For example, ghostTotal 10 with 3
		/// enemies credits 3, 3, then 10 - 6 = 4.
		/// </summary>
		private void _onGhostDownEnd()
		{
			UITweener.current.gameObject.SetActive(false);

			//fly callback
			collectEnemyCount++;
			int curVal;
			if (enemyCount == 1) {
				curVal = ghostTotal;
			} else {
				
				if (collectEnemyCount == enemyCount) {
					curVal = ghostTotal - collectValue;
				} else {
					curVal = ghostTotal / enemyCount;
				}
			}

			collectValue += curVal;
			
			// Expects the parent object to carry a BattleWindow component.
			BattleWindow bw = this.parent.GetComponent<BattleWindow>();

			bw.playCollectionEffect();
			bw.updateEventState(curVal);
		}
		
		private void _onDieCreated(WMovieClip mc, object objParams = null)
		{
			mc.gotoAndStop(mc.clips[0].totalFrames);
		}
		/**
		 * create withered params array of skill animation
		 */
		private WClip[] _getSkillEffectClips(object objPara)
		{
			CSkillVO cskillVO = (CSkillVO)objPara;
			List<WClip> wclips = new List<WClip>();
			
			if (cskillVO.skillEffectsStart != "null")
			{
				wclips.Add(_createWclip(cskillVO.skillEffectsStart, "start", cskillVO.skillEffectsFPS, cskillVO.startEffectSize, cskillVO.startEffectOffset, WClip.PlayType.ONCE));
			}
			if (cskillVO.skillEffectsFly != "null")
			{
				wclips.Add(_createWclip(cskillVO.skillEffectsFly, "fly", cskillVO.skillEffectsFPS, cskillVO.flyEffectSize, cskillVO.flyEffectOffset, WClip.PlayType.LOOP));
			}
			if (cskillVO.skillEffectsHit != "null")
			{
				wclips.Add(_createWclip(cskillVO.skillEffectsHit, "hit", cskillVO.skillEffectsFPS, cskillVO.hitEffectSize, cskillVO.hitEffectOffset, WClip.PlayType.ONCE));
			}
			
			return wclips.ToArray();
		}
		
		/// <summary>
		/// Each setting is split at its first '|', so "120|80" gives width 120 and height 80. A
		/// value without '|' makes Substring throw, and a non-numeric part makes int.Parse throw.
		/// </summary>
		private WClip _createWclip(string url, string mcName, int fps, string size, string offset, WClip.PlayType playType = WClip.PlayType.LOOP)
		{
			int idx = url.IndexOf("|");// "X|Y"
			string packName = url.Substring(0, idx);
			string spriteName = url.Substring(idx + 1);
			
			int sizeDelimiterIndex = size.IndexOf("|");// "width|height"
			int sizeWidth = int.Parse(size.Substring(0, sizeDelimiterIndex));
			int sizeHeight = int.Parse(size.Substring(sizeDelimiterIndex + 1));
			
			int offsetDelimiterIndex = offset.IndexOf("|");// "x|y"
			int offsetX = int.Parse(offset.Substring(0, offsetDelimiterIndex));
			int offsetY = int.Parse(offset.Substring(offsetDelimiterIndex + 1));
			
			return WMovieClip.CreateWClip(packName, spriteName, mcName, playType, fps, sizeWidth, sizeHeight, offsetX, offsetY);
		}

		private int[] getRandomHitPosition() {
			int[] nums = new int[] {133, -155, 283, -155, 133, -328, 283, -328, 133, -491, 283, -491};
			int[] res = new int[12];
			for (int i = 0; i < 12; i++) {
				int jt = UnityEngine.Random.Range(0, 70);
				res[i] = nums[i] - 35 + jt;
			}
			return res;
		}

		/**
		 * by user info, set the unit's hp and mp as newvalue
		 */
		private BattleUnit _refreshUnit(StructBattlefieldUserInfo sif)
		{
			BattleUnit unit = this.m_dicUnits[(int)sif.Horde + "_" + sif.Position];
			unit.hp = sif.RemainHp;
			unit.mp = sif.RemainMp;
			return unit;
		}

		private BattleUnit _getUnit(string k)
		{
			BattleUnit bu = null;
			this.m_dicUnits.TryGetValue(k, out bu);
			return bu;
		}
		
		/// <summary>
		/// Unsubscribes all five controller events so no handler runs on a disposed component,
		/// disposes units and clips, and nulls the dictionaries so later clear calls return early.
		/// </summary>
		private void _clearAllonHide()
		{
			m_batCtrlor.removeStartBattleListener(_startBattle);
			m_batCtrlor.removeStartRoundListener(_startRound);
			m_batCtrlor.removeOverListener(_FightOver);
			m_batCtrlor.removeStartFightListener(_startFight);
			m_batCtrlor.removeCDListener(_countDown);

			m_playerTemplate = null;
			m_aiTemplate = null;
			m_mcDieTemplate = null;
			this.txtRounds = null;
			_clearUnits();
			_clearDieMcs();
			this.m_dicUnits = null;
			this.m_dicDieMcs = null;

			this.unregisterAsCustomSingleton();

			this.m_skillDB = null;
		}
		
		/// <summary>
		/// Disposes every unit and also clears all DynamicEffect instances through its static
		/// clearAll.
		/// </summary>
		private void _clearUnits()
		{
			if (this.m_dicUnits == null)
				return;

			foreach (KeyValuePair<string, BattleUnit> pair in this.m_dicUnits)
			{
				pair.Value.dispose();;
			}
			DynamicEffect.clearAll();
			this.m_dicUnits.Clear();
		}
		
		private void _clearDieMcs()
		{
			if (this.m_dicDieMcs == null)
				return;
			foreach (KeyValuePair<string, WMovieClip> pair in this.m_dicDieMcs)
			{
				pair.Value.dispose();
			}
			this.m_dicDieMcs.Clear();
		}

		/// <summary>
		/// Disposes the sibling BattleFightHertTextManager and this component's own content before
		/// the base dispose.
		/// </summary>
		public override void dispose ()
		{
			GetComponent<BattleFightHertTextManager>().dispose();
			_clearAllonHide();
			base.dispose ();
		}
	}
}
