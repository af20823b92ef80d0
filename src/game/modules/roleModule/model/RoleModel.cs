/*
 * Keeps the client-side state of the player's main role and of up to three fighting pets
 * ("ghosts"): their stats, worn equipment, skills, wing data and pet formation. Nearly every
 * public request method sends a socket message, and the matching private handler registered in
 * _initModel stores the reply, fires data bindings or a RefreshRoleInfoCommand, and often sends
 * follow-up requests. allRolesInfo is the shared roster: slot 0 holds the main role's RoleListVO
 * and slots 1 to 3 hold fighting pets by FightIndex. Equipment arrives first, then role
 * attributes, then skills, because each handler triggers the next request. Derived state such as
 * the better-equipment map, total power and the QiangHun level is rebuilt whenever that data
 * arrives.
 */
using System;
using System.Collections.Generic;
using teltabex.assistants.ui;
using UnityEngine;
using game.common.model;
using game.modules.bag.model.vo;
using game.modules.mainModule.model;
using game.service.socket;
using game.service.protocols;
using game.service.data;
using game.common.vo;
using game.common.utils;
using teltabex.commands;
using teltabex.vo;
using game.modules.bag.model;
using game.modules.config.models.dbvo;
using game.modules.config.models;
using game.modules.roleModule.commands;
using game.modules.roleModule.model.vo;
using game.modules.skillModule.model;
using game.modules.equip.model;
using game.modules.godMonster.model;

namespace game.modules.roleModule.model
{
    /// <summary>
    /// Model registered with mvcCharge; UI code reads its public fields and listens to the names
    /// passed to updateBinding.
    /// </summary>
    public class RoleModel : WGameModel
    {
        public MsgAttributeResult roleInfo = null;
        public MsgEquipmentResult roleEquipInfo = null;
        public MsgSkillResult skillsInfo = null;
        MainModel _mainModel = null;
        BagModel _bagModel = null;
        EquipModel m_equipModel = null;
        CSkillDBModel skDb = null;
        CSkillUpgradeDBModel skUpgradeDb = null;
        CEquipmentDBModel m_equipDB = null;
        CPetTemplateDBModel m_petDB = null;
        GodMonsterModel m_godMonsterModel = null;
        /// <summary>
        /// Better-equipment map: RoleId → (equip slot 0..5 → whether the bag holds something
        /// better). Rebuilt from scratch by checkBetterEquips and read by hasBetterOnCurrentRole
        /// and hasBetterOnRole.
        /// </summary>
        Dictionary<int, Dictionary<int, bool>> m_dicBetterEquips = null;
        /// <summary>
        /// Pet fight slots (1..3) with no fighting pet; _onGhostsList refills it as {1,2,3} and
        /// removes each occupied index.
        /// </summary>
        List<int> m_arUnoccupiedFightIndex = null;
        /// <summary>
        /// Last QiangHun level computed for the main role's own equipment; -1 means none has been
        /// computed yet, so the first computation shows no change popup.
        /// </summary>
        int QiangHunLevel = -1;

        /// <summary>
        /// Role the UI has selected; type 1 is the main role and type 2 is a pet, and several
        /// methods branch on that value. Methods that read its fields without a null check need it
        /// to be set first.
        /// </summary>
        public RoleListVO currentSelectedRole = null;
        public RoleListVO roleDetailVO = null;
        /// <summary>
        /// True when any role in allRolesInfo has at least one slot with a better bag item;
        /// published under the "hasBetterEquips" binding.
        /// </summary>
        public bool hasBetterEquips = false;

		/// <summary>
		/// 穿戴了的装备
		/// [null, null, null, null, null, null] --> [头盔, 武器, 腰带, 衣服, 鞋子, 首饰]
		/// 如果为null表示没有该装备
		/// </summary>
        public BagItemVO[] roleEquips = null;

        /// <summary>
        /// Drops every cached response, sibling model and config reference before the base class
        /// disposes. Afterwards the model must be re-initialised through _initModel before any
        /// request or handler can run again.
        /// </summary>
        public override void dispose()
        {
            roleInfo = null;
            roleEquipInfo = null;
            skillsInfo = null;

            _mainModel = null;
            _bagModel = null;
            m_equipModel = null;
            skDb = null;
            skUpgradeDb = null;
            m_equipDB = null;
            m_petDB = null;
            m_arUnoccupiedFightIndex = null;
            currentSelectedRole = null;

            roleDetailVO = null;
            roleEquips = null;

            mQianghun_addAttrGroups = null;
            selectedSkillList = null;
            SkillUpLevelResult = null;

            allGhostsOnPetID = null;
            WingInfo = null;

            GodPropertys = null;
            switchEquipOld = null;
            switchEquipNew = null;

            PetMatrix = null;

            allRolesInfo = null;
            allGhost = null;

            ghostsInfoInFighting = null;
            currentSelectedRole = null;

            base.dispose();
        }

        /// <summary>
        /// Config rows from CAddAttibuteGroupDBModel grouped by groupId; filled once in _initModel
        /// by initAddAttrGroups.
        /// </summary>
        private Dictionary<int, List<CAddAttibuteGroupVO>> mQianghun_addAttrGroups;
        public List<int> selectedSkillList = null;
        /// <summary>
        /// Never assigned here; it only serves as the binding name that _onSkillsInfo fires after
        /// skills are refreshed.
        /// </summary>
        public int skillChange;
        public MsgSkillUpLevelResult SkillUpLevelResult = null;
        public int SkillPoint;

        /// <summary>
        /// Every pet from the last ghost list keyed by PetId, including pets that are not fighting;
        /// _onGhostInfo and _onGhostSelectedForFightting look pets up here.
        /// </summary>
        public Dictionary<int, StructPetFightFlg> allGhostsOnPetID = null;
        public StructAllWingInfo WingInfo = null;
        public int WingTeaseInfo = 0;

        /// <summary>
        /// Skill unlock level thresholds. SKILL_OPEN_2 (10) is also used as the size of
        /// GodPropertys and as the modulus in _onUpgradeSkill.
        /// </summary>
        public const int SKILL_OPEN_1 = 5;
        public const int SKILL_OPEN_2 = 10;
        public const int SKILL_OPEN_3 = 20;
        public const int SKILL_OPEN_4 = 35;
        /// <summary>
        /// God property of each equipped item, indexed by equip position, and kept between
        /// equipment refreshes so that _onEquipsInfo can pop up what changed.
        /// </summary>
        public StructGodProperty[] GodPropertys = null;

        /// <summary>
        /// Set by code outside this model; this model only nulls these two fields in dispose.
        /// </summary>
        public BagItemVO switchEquipOld;
        public BagItemVO switchEquipNew;

        public MsgGetFightMatrixResult PetMatrix = null;

        /// <summary>
        /// Four-slot roster: index 0 is the main role and indices 1..3 hold fighting pets placed at
        /// their FightIndex; empty slots stay null.
        /// </summary>
        public RoleListVO[] allRolesInfo = null;
        /// <summary>
        /// Same list object as the last ghost-list reply, sorted in place by _sortGhost.
        /// </summary>
        public List<StructPetFightFlg>allGhost = null;
        /// <summary>
        /// Detailed info for every pet whose GET_GHOST_INFO reply has arrived since the last
        /// ghost-list refresh; the ghost-list handler recreates it empty.
        /// </summary>
        public Dictionary<int, MsgGetPetInfoResult> ghostsInfoInFighting = null;

        /// <summary>
        /// Groups the config first, caches sibling models, then registers every socket handler
        /// before sending the first requests, so that no reply can arrive without a handler. The
        /// roster array must exist before the equipment and ghost-list replies write into it.
        /// </summary>
        protected override void _initModel()
        {
            base._initModel ();

            initAddAttrGroups();

            m_arUnoccupiedFightIndex = new List<int> ();

            _bagModel = mvcCharge.fetchModel<BagModel> ();
            _mainModel = mvcCharge.fetchModel<MainModel> ();
            skUpgradeDb = mvcCharge.fetchModel<CSkillUpgradeDBModel> ();
            m_equipModel = mvcCharge.fetchModel<EquipModel>();
            skDb = mvcCharge.fetchModel<CSkillDBModel> ();
            m_equipDB = mvcCharge.fetchModel<CEquipmentDBModel>();
            m_petDB = mvcCharge.fetchModel<CPetTemplateDBModel> ();
            m_godMonsterModel = mvcCharge.fetchModel<GodMonsterModel> ();

            addSocketCallBack(SocketCommands.ROLE_INFO, _onRoleInfo);
            addSocketCallBack(SocketCommands.EUIPS_INFO, _onEquipsInfo);
            addSocketCallBack(SocketCommands.SKILLS_INFO, _onSkillsInfo);
            addSocketCallBack(SocketCommands.SET_SKILLLIST, _onSetSkillList);
            addSocketCallBack(SocketCommands.SKILL_UPGRADE, _onUpgradeSkill);
            addSocketCallBack(SocketCommands.UNDRESS_EQUIP, _onUndressEquip);

            addSocketCallBack(SocketCommands.WING_GET_INFO, _onGetedWingInfo);
            addSocketCallBack(SocketCommands.WING_TEASE, _onWingTeaseResult);
            addSocketCallBack(SocketCommands.WING_SET_SKIN, _onWingSetSkinResult);

            addSocketCallBack(SocketCommands.GET_GHOSTS_LIST, _onGhostsList);
            addSocketCallBack(SocketCommands.GET_GHOST_INFO, _onGhostInfo);
            addSocketCallBack(SocketCommands.GET_GHOST_MATRIX, _onGhostMatrix);
            addSocketCallBack(SocketCommands.SET_GHOST_MATRIX, _onSetGhostMatrix);
            addSocketCallBack(SocketCommands.SET_GHOST_FIGHT, _onSetGhostFighting);
            addSocketCallBack(SocketCommands.GHOST_RESOLVE, _onGhostResolve);

            // Re-runs _onGodBeastInfo whenever GodMonsterModel publishes "myGodMonsterInfo".
            m_godMonsterModel.addDataBinding(_onGodBeastInfo, "myGodMonsterInfo");

            allRolesInfo = new RoleListVO[4];
            // Starts the main-role chain (equipment, then attributes, then skills) and the pet
            // chain (list, then info per fighting pet).
            requestRoleEquips();
            requestGhostsList();
        }

        /// <summary>
        /// Copies the latest god beast info onto the main role's VO. It is skipped until the first
        /// equipment reply has created roleDetailVO; _onEquipsInfo copies the value itself when it
        /// rebuilds the VO.
        /// </summary>
        private void _onGodBeastInfo(object objData)
        {
            if(roleDetailVO != null)
            {
                roleDetailVO.godBeast = m_godMonsterModel.myGodMonsterInfo;
            }
        }

        /// <summary>
        /// A "FALSE" result only shows a failure popup. Any other result reloads the ghost list,
        /// which rebuilds the slots and requests info for each fighting pet.
        /// </summary>
        private void _onSetGhostFighting(SocketReceivedCommandCell cell)
        {
            MsgSetFightPetResult res=cell.getData<MsgSetFightPetResult>();
            if(res.Result=="FALSE")
            {
                PopUpTextManager.getInstance().add("出战失败");
            }
            else
            {
                requestGhostsList ();
            }
        }

        /// <summary>
        /// Stores or replaces the pet's detailed info, converts it to a RoleListVO and, if the pet
        /// is fighting, places it in its roster slot. It then broadcasts the refresh and recomputes
        /// total power and better equipment.
        /// </summary>
        private void _onGhostInfo(SocketReceivedCommandCell cell)
        {
			MsgGetPetInfoResult res = cell.getData<MsgGetPetInfoResult>();

			if (ghostsInfoInFighting.ContainsKey (res.PetId)) {
				ghostsInfoInFighting [res.PetId] = res;
			} else {
				ghostsInfoInFighting.Add (res.PetId, res);
			}

			// Indexing throws KeyNotFoundException if the pet is not in the last ghost list, so
			// the list reply must have been handled before any info reply for that pet.
			StructPetFightFlg spf = allGhostsOnPetID [res.PetId];

			RoleListVO rv = convertToRoleListVO (res, spf);

			// A pet that is not fighting still gets broadcast and cached, but it takes no roster
			// slot.
			if (spf.FightFlg == 1) {
				int idx = spf.FightIndex;
				allRolesInfo[idx] = rv;
			}

            //把刷新角色属性作为广播消息发出去
            sendCommand<RefreshRoleInfoCommand>(rv);

            _recalcAllPower();
            checkBetterEquips();
        }

        /// <summary>
        /// Builds a type-2 (pet) roster entry from the server's pet info and the list entry: stats
        /// are copied, while profession and quality come from the pet template config. RoleId holds
        /// the PetId, which is what the refresh and equip paths later pass back to the server.
        /// </summary>
        private RoleListVO convertToRoleListVO(MsgGetPetInfoResult res, StructPetFightFlg spf)
        {
            int idx = spf.FightIndex;
            RoleListVO rv = new RoleListVO ();
			rv.type = 2;
			rv.petTemplateId = spf.PetTemletId;
			CPetTemplateVO cpet=m_petDB.getCPetTemplateVO(spf.PetTemletId);
			rv.cpet = cpet;
			rv.FightIndex = idx;
            rv.AtkLuck = res.AtkLuck;
            rv.AttackDefMax = res.AttackDefMax;
            rv.AttackDefMin = res.AttackDefMin;
            rv.AttackMax = res.AttackMax;
            rv.AttackMin = res.AttackMin;
            rv.Cri = res.Cri;
            rv.CyLevel = res.CyLevel;
            rv.Dodge = res.Dodge;
            rv.FightPower = res.FightPower;
            rv.FightSpeed = res.FightSpeed;
            rv.Hit = res.Hit;
            rv.Hp = res.Hp;
            rv.Initiativeskills = res.Initiativeskills;
            rv.Level = res.Level;
            rv.McAttackDefMax = res.McAttackDefMax;
            rv.McAttackDefMin = res.McAttackDefMin;
            rv.McAttackMax = res.McAttackMax;
            rv.McAttackMin = res.McAttackMin;
            rv.Mp = res.Mp;
            rv.Passivityskills = res.Passivityskills;
            rv.RoleId = res.PetId;
            // Shows the CyLevel as a suffix, for example name "Foo" with CyLevel 3 becomes
            // "Foo(+3)"; with CyLevel 0 the name is kept as it is.
            rv.RoleName = res.CyLevel > 0 ? res.RoleName + "(+" + res.CyLevel + ")" : res.RoleName;
            rv.ScAttackMax = res.ScAttackMax;
            rv.ScAttackMin = res.ScAttackMin;
            rv.SkillPoints = res.SkillPoints;
            rv.Toughness = res.Toughness;
			rv.Profession = cpet.profession;
			rv.quality=cpet.quality;

            List<SturctItemInfo> infos = res.EquipmentInfo;
            int equipLen = infos.Count;

            // Six fixed slots indexed by the item's Position, so the server's Position values must
            // lie in 0..5 or the assignment throws IndexOutOfRangeException; slots with no item
            // stay null.
            BagItemVO[] equips = new BagItemVO[6];
            for (int j = 0; j < equipLen; j++)
            {
                SturctItemInfo itemInfo = infos[j];
                BagItemVO bItem = _createBagItem(itemInfo);
                // Overrides the ROLE type that _createBagItem sets, marking these items as worn by
                // a pet.
                bItem.dataType = BagItemVO.EquipDataType.PET;
                equips[itemInfo.Position] = bItem;
            }
            rv.roleEquips = equips;
            return rv;
        }

        /// <summary>
        /// Throws KeyNotFoundException if no info for that pet has arrived since the last list
        /// refresh.
        /// </summary>
        public MsgGetPetInfoResult getGhostInfo(int id)
        {
            return ghostsInfoInFighting[id];
        }

        /// <summary>
        /// Rebuilds all pet state from scratch: new lookup tables, a sorted list, slots 1..3
        /// cleared and marked free, and then a fresh info request for each fighting pet. Each
        /// roster slot is refilled later by _onGhostInfo as those replies arrive.
        /// </summary>
        private void _onGhostsList(SocketReceivedCommandCell cell)
        {
            MsgQueryPetFightFlgResult res=cell.getData<MsgQueryPetFightFlgResult>();
            allGhostsOnPetID = new Dictionary<int, StructPetFightFlg>();
            ghostsInfoInFighting = new Dictionary<int, MsgGetPetInfoResult>();
			allGhost = res.PetFightFlgs;

			// Sorts the reply's own list in place, so the foreach below also walks the pets in
			// sorted order.
			allGhost.Sort (_sortGhost);

            m_arUnoccupiedFightIndex = new List<int>() { 1, 2, 3 };

            // Starts at 1 so the main role in slot 0 survives a pet refresh.
            for (int i = 1; i < allRolesInfo.Length; i++)
            {
                allRolesInfo[i] = null;
            }
            // Runs while slots 1..3 are empty, so at this point only the main role is checked;
            // each _onGhostInfo reply runs the check again once its pet is back.
            checkBetterEquips();

            foreach (StructPetFightFlg a in res.PetFightFlgs)
            {
                // Dictionary.Add throws ArgumentException if the reply repeats a PetId.
                allGhostsOnPetID.Add(a.PetId, a);

                if (a.FightFlg == 1)
                {
                    requestGhostInfo(a.PetId);

                    if(m_arUnoccupiedFightIndex.Contains(a.FightIndex))
                    {
                        m_arUnoccupiedFightIndex.Remove(a.FightIndex);
                    }
                }
            }

            updateBinding("allGhost");
        }

        /// <summary>
        /// Ascending comparer: lower Quailty first, then lower PetTemletId, then lower CyLevel. For
        /// example, (quality 3, template 12, Cy 1) sorts before (quality 3, template 12, Cy 2),
        /// which sorts before (quality 4, any template).
        /// </summary>
        int _sortGhost(StructPetFightFlg x, StructPetFightFlg y)
        {
            if(x.Quailty>y.Quailty)
            {
                return 1;
            }
            else if(x.Quailty==y.Quailty)
            {
                if(x.PetTemletId>y.PetTemletId)
                {
                    return 1;
                }
                else if(x.PetTemletId==y.PetTemletId)
                {
                    if(x.CyLevel>y.CyLevel)
                    {
                        return 1;
                    }
                    else if(x.CyLevel==y.CyLevel)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }

        public void requestGhostsList()
        {
            MsgQueryPetFightFlgData data = new MsgQueryPetFightFlgData();
            data.CharacterId = _mainModel.roleId;
            sendSocket(SocketCommands.GET_GHOSTS_LIST, data);
        }

        public void requestGhostInfo(int id)
        {
            MsgGetPetInfoData data = new MsgGetPetInfoData();
            data.CharacterId = _mainModel.roleId;
            data.PetId = id;
            sendSocket(SocketCommands.GET_GHOST_INFO, data);
        }

        /// <summary>
        /// An empty list returns without contacting the server.
        /// </summary>
        public void requestGhostsResolve(List<int> petList)
        {
            if(petList.Count==0)
            {
                return;
            }

            MsgResolvePetData data = new MsgResolvePetData();
            data.CharacterId = _mainModel.roleId;
            data.PetList.AddRange(petList);
            sendSocket(SocketCommands.GHOST_RESOLVE, data);
        }

        /// <summary>
        /// On "TRUE" shows how many 魂玉 were gained and reloads the ghost list, so resolved pets
        /// drop out of allGhost; otherwise shows the server's message.
        /// </summary>
        private void _onGhostResolve(SocketReceivedCommandCell cell)
        {
            MsgResolvePetResult res=cell.getData<MsgResolvePetResult>();
            if(res.Result=="TRUE")
            {
                PopUpTextManager.getInstance().add("获得" + res.GetPetSoul + "魂玉");
                requestGhostsList();
            }
            else
            {
                PopUpTextManager.getInstance().add(res.ResultMsg);
            }
        }

        public void requestGhostMatrix()
        {
            MsgGetFightMatrixData data = new MsgGetFightMatrixData();
            data.CharacterId = _mainModel.roleId;
            sendSocket(SocketCommands.GET_GHOST_MATRIX, data);
        }

        /// <summary>
        /// Stores the whole formation reply and notifies "PetMatrix" listeners.
        /// </summary>
        private void _onGhostMatrix(SocketReceivedCommandCell cell)
        {
            PetMatrix=cell.getData<MsgGetFightMatrixResult>();
            updateBinding("PetMatrix");
        }

        /// <summary>
        /// Sends the formation entries exactly as given by the caller. On success the reply handler
        /// reloads the ghost list, because fight flags and indices may have changed.
        /// </summary>
        public void requestSetGhostMatrix(List<StructMatrix>list)
        {
            MsgSetFightMatrixData data = new MsgSetFightMatrixData();
            data.CharacterId = _mainModel.roleId;
            data.MatrixInfo.AddRange(list);
            sendSocket(SocketCommands.SET_GHOST_MATRIX, data);
        }
        
        private void _onSetGhostMatrix(SocketReceivedCommandCell cell)
        {
            MsgSetFightMatrixResult res=cell.getData<MsgSetFightMatrixResult>();
            if(res.Result=="FALSE")
            {
                PopUpTextManager.getInstance().add(res.ResultMsg);
            }
            else
            {
                requestGhostsList ();
            }
        }

        /** 脱下一件装备 */
        public void requestUnwearEquip(int positon, int type = 1, int PetId = -1)
        {
            MsgUnLoadEquipData data = new MsgUnLoadEquipData();
            data.CharacterId = _mainModel.roleId;
            data.EquipPosition = positon;
            data.EquipType = type;
            data.PetId = PetId;
            sendSocket (SocketCommands.UNDRESS_EQUIP, data);
        }

        /// <summary>
        /// A failed result is ignored silently. On success the bag and the currently selected role
        /// are both reloaded, since the item moved from one to the other.
        /// </summary>
        private void _onUndressEquip(SocketReceivedCommandCell cell)
        {
            MsgUnLoadEquipResult res=cell.getData<MsgUnLoadEquipResult>();
            if (res.Result == "TRUE")
            {
                _bagModel.requestBagInfo ();
                requestRefreshRoleInfoIfNeed();
            }
        }

        /// <summary>
        /// Writes RoleId and sex onto roleDetailVO before sending, so it needs _onEquipsInfo to
        /// have created that VO first. Because this runs inside _onEquipsInfo before
        /// checkBetterEquips, the main role's RoleId is set by the time the better-equipment map is
        /// built.
        /// </summary>
        public void requestRoleInfo()
        {
            MsgAttributeData data = new MsgAttributeData ();
			roleDetailVO.RoleId = _mainModel.roleInfo.CharacterId;
            data.CharacterId = _mainModel.roleInfo.CharacterId;
			roleDetailVO.sex = _mainModel.roleInfo.Sex;
			sendSocket(SocketCommands.ROLE_INFO, data);
        }

        public void requestRoleEquips()
        {
			MsgEquipmentData data = new MsgEquipmentData();
            data.CharacterId = _mainModel.roleInfo.CharacterId;
			sendSocket(SocketCommands.EUIPS_INFO, data);
        }

        public void requestRoleSkills()
        {
			MsgSkillData data = new MsgSkillData();
			data.CharacterId = _mainModel.roleInfo.CharacterId;
			sendSocket(SocketCommands.SKILLS_INFO, data);
        }

        /// <summary>
        /// On success stores the skill points and takes the first used skill as the main role's
        /// roleSkillId, or 0 when none is used; on failure shows the result with a red error popup.
        /// </summary>
        private void _onSkillsInfo(SocketReceivedCommandCell cell)
        {
            skillsInfo = cell.getData<MsgSkillResult>();
            if (skillsInfo.Result == "TRUE")
            {
				SkillPoint = skillsInfo.SkillPoints;
				int len = skillsInfo.CharacterSkills.Count;

				if (skillsInfo.UsedSkils.Count>0){
					roleDetailVO.roleSkillId = skillsInfo.UsedSkils[0].SkillId;
				}
				else{
					roleDetailVO.roleSkillId = 0;
				}

                updateBinding("skillChange");

            }
            else
            {
                PopUpTextManager.getInstance().add("[FF2F2F]" + skillsInfo.Result + "技能获取出错[-]");
            }
        }

        /** 服务器会下发所有角色的基本信息 */
        void _onEquipsInfo(SocketReceivedCommandCell cell)
        {
            roleEquipInfo = cell.getData<MsgEquipmentResult>();
			// FightIndex 0 matches the roster slot. Type 1 makes the refresh and equip paths treat
			// this entry as the main role, and quality 5 is the color used when checkWhoUseEquip
			// reports this role's name.
			roleDetailVO=new RoleListVO();
			roleDetailVO.FightIndex = 0;		// 必须的
			roleDetailVO.type = 1;				//必须要的
			roleDetailVO.quality = 5;	//必须
			allRolesInfo[0] = roleDetailVO;

            // The same array is shared by roleEquips and roleDetailVO.roleEquips, so the loop
            // below fills both.
            roleEquips = new BagItemVO[6] { null, null, null, null, null, null };
			roleDetailVO.roleEquips = roleEquips;
			roleDetailVO.Profession = _mainModel.roleInfo.Profession;
			roleDetailVO.godBeast = m_godMonsterModel.myGodMonsterInfo;

            ///转换
            foreach (SturctItemInfo it in roleEquipInfo.EquipmentInfo)
            {
                BagItemVO bItem = _createBagItem(it);
                bItem.dataType = BagItemVO.EquipDataType.ROLE;
                roleEquips[it.Position] = bItem;
            }

            // The first reply only records each worn item's god property without popups; later
            // replies compare against the stored values.
            if(GodPropertys==null)
            {
                GodPropertys=new StructGodProperty[SKILL_OPEN_2];
                foreach (BagItemVO a in roleEquips)
                {
                    if (a != null)
                    {
                        GodPropertys[a.info.Position] = a.info.Attribute.GodProperty;
                    }
                }
            }
            else
            {
                EquipModel em = mvcCharge.fetchModel<EquipModel>();
                // Walks slots 0..5. Because the loop above stores each item at its own Position,
                // index i and si.Position name the same slot.
                for (int i = 0; i < roleEquips.Length;i++)
                {
                    BagItemVO a = roleEquips[i];
                    if (a == null)
                    {
                        //他们原来的 == null
                        if(GodPropertys[i]!=null)
                        {
                            PopUpTextManager.getInstance().add("[FF0000]神属性 - " + em.getEquipGodProp(GodPropertys[i].Type, GodPropertys[i].Value));
                        }
                        GodPropertys[i]=null;
                    }
                    else
                    {
                        SturctItemInfo si = a.info;

                        if(GodPropertys[si.Position]!=null && si.ItemGodFlg==1)
                        {
                            // 两个都不是null
                            int deltaValue=si.Attribute.GodProperty.Value-GodPropertys[si.Position].Value;
                            if(deltaValue!=0)
                            {
                                if(deltaValue<0)
                                {
                                    PopUpTextManager.getInstance().add("[FF0000]神属性 - " + em.getEquipGodProp(si.Attribute.GodProperty.Type, deltaValue));
                                }
                                else
                                {
                                    PopUpTextManager.getInstance().add("[00FF00]神属性 + " + em.getEquipGodProp(si.Attribute.GodProperty.Type, deltaValue));
                                }
                            }
                        }
                        else if(GodPropertys[si.Position]==null && si.ItemGodFlg==1)
                        {
                            // 加神属性了
                            PopUpTextManager.getInstance().add("[00FF00]神属性 + " + em.getEquipGodProp(si.Attribute.GodProperty.Type, si.Attribute.GodProperty.Value));
                        }
                        else if(GodPropertys[si.Position]!=null && si.ItemGodFlg==0)
                        {
                            // 去掉神属性了
                            PopUpTextManager.getInstance().add("[FF0000]神属性 - " + em.getEquipGodProp(GodPropertys[si.Position].Type, GodPropertys[si.Position].Value));
                        }

                        // The new value is stored even when the item has no god flag, so the next
                        // reply compares against the current item.
                        GodPropertys[si.Position]=si.Attribute.GodProperty;
                    }
                }
            }

			// Starts the attribute request, whose handler then requests skills, and asks
			// GodMonsterModel for fresh god beast data.
			requestRoleInfo ();
			m_godMonsterModel.request_MsgGetGodBeastData ();

            updateBinding("roleEquips");
            checkBetterEquips();
            // Called for its side effect: recomputing the main role's QiangHun level and popping
            // up any change. The returned value is not used here.
            getQiangHunLevel();
        }

        /// <summary>
        /// Wraps a server item with its equipment config row and a main-property text built from
        /// the first base attribute. It marks the item as ROLE; pet callers change that afterwards.
        /// </summary>
        private BagItemVO _createBagItem(SturctItemInfo it)
        {
            CEquipmentVO cdata = m_equipDB.getCEquipmentVO(it.ItemTempletId);
            string strMainPropDesc = m_equipModel.getEquipMainProp(it.Attribute.BaseAttribute[0]);
            BagItemVO bItem = new BagItemVO();
            bItem.info = it;
            bItem.dataType = BagItemVO.EquipDataType.ROLE;
            bItem.position = it.Position;
            bItem.cdata = cdata;
            bItem.mainPropDesc = strMainPropDesc;
            return bItem;
        }

        /// <summary>
        /// Builds, for each non-null roster entry and each of its six slots, whether BagModel
        /// reports a better item; empty slots are checked with null. Every entry's roleEquips must
        /// hold at least six elements. Dictionary.Add throws ArgumentException if two entries share
        /// a RoleId.
        /// </summary>
        public void checkBetterEquips()
        {
            if(allRolesInfo == null)
            {
                return;
            }
            bool betterFound = false;

            int roleNum = allRolesInfo.Length;
            m_dicBetterEquips = new Dictionary <int,Dictionary<int,bool>>();

            for(int i = 0; i < roleNum; i++)
            {
                RoleListVO rl = allRolesInfo[i];
                if(rl == null)
                {
                    continue;
                }

                Dictionary <int, bool> rowEquips = new Dictionary<int,bool>();
                m_dicBetterEquips.Add(rl.RoleId, rowEquips);
                for(int j = 0; j < 6; j++)
                {
                    BagItemVO bItem=rl.roleEquips[j];
                    if(bItem==null)
                    {
                        if (_bagModel.hasBetterEquipThan(null, rl.Profession, j))
                        {
                            betterFound = true;
                            rowEquips.Add(j, true);
                        }
                        else
                        {
                            rowEquips.Add(j, false);
                        }
                    }
                    else
                    {

                        SturctItemInfo ei = bItem.info;

                        if (_bagModel.hasBetterEquipThan(bItem, rl.Profession, j))
                        {
                            betterFound = true;
                            rowEquips.Add(j, true);
                        }
                        else
                        {
                            rowEquips.Add(j, false);
                        }
                    }
                }

            }

            hasBetterEquips = betterFound;
            updateBinding("hasBetterEquips");
        }

        /// <summary>
        /// Copies the main role's attribute reply onto roleDetailVO, which _onEquipsInfo must
        /// already have created, and mirrors CyLevel into MainModel. It then requests skills,
        /// broadcasts the refreshed VO and recomputes total power now that roleInfo is set.
        /// </summary>
        void _onRoleInfo(SocketReceivedCommandCell cell)
        {
            MsgAttributeResult res = cell.getData<MsgAttributeResult>();
            roleInfo = res;

            roleDetailVO.AttackDefMax = res.AttackDefMax;
            roleDetailVO.AttackDefMin = res.AttackDefMin;
            roleDetailVO.AttackMax = res.AttackMax;
            roleDetailVO.AttackMin = res.AttackMin;
            roleDetailVO.Cri = res.Cri;
            roleDetailVO.Dodge = res.Dodge;
            roleDetailVO.Exp = res.Exp;
            roleDetailVO.FightPower = res.FightPower;
            roleDetailVO.FightSpeed = res.FightSpeed;
            roleDetailVO.Hit = res.Hit;
            roleDetailVO.Hp = res.Hp;
            roleDetailVO.Level = res.Level;
            roleDetailVO.McAttackDefMax = res.McAttackDefMax;
            roleDetailVO.McAttackDefMin = res.McAttackDefMin;
            roleDetailVO.McAttackMax = res.McAttackMax;
            roleDetailVO.McAttackMin = res.McAttackMin;
            roleDetailVO.Mp = res.Mp;
			roleDetailVO.CyLevel = res.CyLevel;
            int cylv = res.CyLevel;
            _mainModel.cyLevel = cylv;
			roleDetailVO.RoleName = cylv > 0 ? res.RoleName + "(+" + cylv + ")" : res.RoleName;
			roleDetailVO.ScAttackMax = res.ScAttackMax;
			roleDetailVO.ScAttackMin = res.ScAttackMin;
			roleDetailVO.Toughness = res.Toughness;
			roleDetailVO.VipLevel = res.VipLevel;
            requestRoleSkills ();

            sendCommand<RefreshRoleInfoCommand> (roleDetailVO);

            _recalcAllPower();
        }

        /// <summary>
        /// Sends the same skill id list twice, first with SkillType 0 and then with SkillType 1;
        /// each reply triggers a skill reload.
        /// </summary>
        public void requestSetSkillList(List<int> listSkill){
			MsgSetEquipSkillData data = new MsgSetEquipSkillData();
			data.SkillId.AddRange(listSkill);
            data.CharacterId = _mainModel.roleInfo.CharacterId;
			data.SkillType = 0;
			sendSocket(SocketCommands.SET_SKILLLIST, data);
			data.SkillType = 1;
			sendSocket(SocketCommands.SET_SKILLLIST, data);
		}

		/// <summary>
		/// The result is not checked: skills are reloaded whatever the server answered.
		/// </summary>
		private void _onSetSkillList(SocketReceivedCommandCell cell){
			MsgSetEquipSkillResult res=cell.getData<MsgSetEquipSkillResult>();
			string s=res.Result;
			requestRoleSkills ();
		}

        public void requeastUpgradeSkill(int skillId)
        {
            MsgSkillUpLevelData data = new MsgSkillUpLevelData ();
            data.CharacterId = _mainModel.roleInfo.CharacterId;
            data.SkillId = skillId;
			sendSocket(SocketCommands.SKILL_UPGRADE, data);
		}

        /// <summary>
        /// On success reloads the skill list, stores the remaining points and notifies listeners;
        /// on failure shows the message but still fires "SkillUpLevelResult" so the UI can react.
        /// </summary>
        private void _onUpgradeSkill(SocketReceivedCommandCell cell)
        {
            SkillUpLevelResult = cell.getData<MsgSkillUpLevelResult>();
            if (SkillUpLevelResult.Result == "TRUE")
            {
				requestRoleSkills();
                SkillPoint = SkillUpLevelResult.SkillPoints;

                // A SkillpropertyId that is a multiple of 10 triggers the unlock popup; for
                // example, 1020 % 10 = 0 shows it, while 1023 does not.
                int remainder = SkillUpLevelResult.UpSkillInfo.SkillpropertyId % SKILL_OPEN_2;
                if(remainder==0)
                {
                    PopUpTextManager.getInstance().add("有新的被动技能解锁");
                }

                updateBinding("SkillPoint");
                updateBinding("SkillUpLevelResult");
            }
            else
            {
                PopUpTextManager.getInstance().add("[FF2F2F]" + SkillUpLevelResult.ResultMsg + "[-]");
				updateBinding("SkillUpLevelResult");
            }
            return;
        }

        public void requestWingData()
        {
            MsgGetWingInfoData data = new MsgGetWingInfoData();
            data.CharacterId = _mainModel.roleInfo.CharacterId;
            sendSocket(SocketCommands.WING_GET_INFO, data);
        }

        private void _onGetedWingInfo(SocketReceivedCommandCell cell)
        {
            MsgGetWingInfoResult res = cell.getData<MsgGetWingInfoResult>();
            if (res.Result == "TRUE")
            {
                WingInfo = res.WingInfo;
                updateBinding("WingInfo");
            }
            else
            {
                PopUpTextManager.getInstance().add("[FF2F2F]" + res.ResultMsg + "[-]");
            }
        }

        /** 
            wing tease request 
            飞羽的升级请求
        */
        public void requestWingTease(int type)
        {
            MsgTeaseWingData data = new MsgTeaseWingData ();
            data.CharacterId = _mainModel.roleInfo.CharacterId;
            data.TeaseType = type;
            sendSocket(SocketCommands.WING_TEASE, data);
            _bagModel.requestBagInfo();
        }

        private void _onWingTeaseResult(SocketReceivedCommandCell cell)
        {
            MsgTeaseWingResult res = cell.getData<MsgTeaseWingResult>();
            if (res.Result == "TRUE")
            {
                // 升级后刷新服装信息以便显示飞翔光效
                if(WingInfo != null && WingInfo.WingLevel < res.WingInfo.WingLevel){
					requestRoleEquips();
				}
                WingInfo = res.WingInfo;
                // Notifies listeners bound to "WingTeaseInfo" after WingInfo has been replaced
                // with the reply's data.
                updateBinding("WingTeaseInfo");
            }
            else
            {
                PopUpTextManager.getInstance().add("[FF2F2F]" + res.ResultMsg + "[-]");
            }
        }

        public void requestWingSetSkin(int skinId)
        {
            MsgSetWingSkinData data = new MsgSetWingSkinData();
            data.CharacterId = _mainModel.roleInfo.CharacterId;
            data.WingSkinId = skinId;
            sendSocket(SocketCommands.WING_SET_SKIN, data);
        }

        /// <summary>
        /// On success writes the new skin into the stored WingInfo, so a wing info reply must have
        /// been received first. It also mirrors the skin into MainModel and re-requests equipment.
        /// </summary>
        private void _onWingSetSkinResult(SocketReceivedCommandCell cell)
        {
            MsgSetWingSkinResult res = cell.getData<MsgSetWingSkinResult> ();
            if (res.Result == "TRUE")
            {
                WingInfo.EquipWingSkinId = res.WingSkinId;
                _mainModel.wingSkinId = res.WingSkinId;
                mvcCharge.fetchModel<RoleModel>().requestRoleEquips();
                updateBinding("WingInfo");
            }
            else
            {
                PopUpTextManager.getInstance().add("[FF2F2F]" + res.ResultMsg + "[-]");
            }
        }

        /// <summary>
        /// With null skill info the result carries only sort and type. Otherwise the next level is
        /// read at SkillpropertyId + 1, for example 1005 then 1006; its value depends on what
        /// skUpgradeDb returns for that id.
        /// </summary>
        public SkillForPaneVO createSkillVO(StructSkillInfo structSkillInfo, int type, int sort)
        {
            SkillForPaneVO sfpVo = new SkillForPaneVO();
            sfpVo.sort = sort;
            sfpVo.type = type;
            if (structSkillInfo != null)
            {
                sfpVo.skill = structSkillInfo;
                sfpVo.cSkillVO = skDb.getCSkillVO(structSkillInfo.SkillId);
                sfpVo.cCurrentLevelVO = skUpgradeDb.getCSkillUpgradeVO(structSkillInfo.SkillpropertyId);
                sfpVo.cNextLevelVO = skUpgradeDb.getCSkillUpgradeVO(structSkillInfo.SkillpropertyId + 1);
            }
            
            return sfpVo;
        }

        /// <summary>
        /// Returns the SturctItemInfo worn in that position by the selected role, boxed as object,
        /// or null when the slot is empty; currentSelectedRole must be set.
        /// </summary>
        public object getEquipOnCurrentRole(int nPart)
        {
            foreach (BagItemVO a in currentSelectedRole.roleEquips)
            {
                if (a!=null && a.info.Position == nPart)
                {
                    return a.info;
                }
            }

            return null;
        }

		/// <summary>
		/// Returns the lowest ItemStreng across the given slots, capped at 100, or 0 as soon as any
		/// slot is empty. For example, strengths 5, 7, 3, 9, 6, 4 give 3. Without an argument it
		/// measures the main role's own equipment and also tracks and pops up changes.
		/// </summary>
		public int getQiangHunLevel(BagItemVO[] eqps=null){
			int lv = 100;
            bool hisPage = false;

            if (eqps == null)
            {
                eqps = roleEquips;
                hisPage = true;
            }
		
            foreach (BagItemVO a in eqps)
            {
                if (a==null)
                {
					lv = 0;
                    break;
                }
				
                if (a.info.ItemStreng < lv)
                {
					lv = a.info.ItemStreng;
                }
            }

			// Only the main role's own page updates QiangHunLevel. A change from 3 to 5 pops up
			// "+2"; the first computation, while the stored level is still -1, shows nothing.
			if(hisPage){
				if(QiangHunLevel!=-1 && QiangHunLevel!=lv){
					int deltaLevel = lv - QiangHunLevel;
					popupPropChange(deltaLevel, "强魂等级：");
				}
				
				QiangHunLevel = lv; // 记下来
			}
			
			return lv;
		}

		/// <summary>
		/// Positive values show green with an explicit "+"; negative values show red with their own
		/// minus sign, for example "desc -2"; zero shows nothing.
		/// </summary>
		public void popupPropChange(int value, string desc)
		{
			if(value>0){
				PopUpTextManager.getInstance().add(string.Format("[00FF00]{0} +{1}[-]", desc, value));
			}
			else if(value < 0){
				PopUpTextManager.getInstance().add(string.Format("[FF0000]{0} {1}[-]", desc, value));
			}
		}

        /// <summary>
        /// Groups every CAddAttibuteGroup config row by its groupId, creating each list the first
        /// time its group is seen.
        /// </summary>
        void initAddAttrGroups()
        {
            Dictionary<int, List<CAddAttibuteGroupVO>> tempDict = new Dictionary<int, List<CAddAttibuteGroupVO>>();
            CAddAttibuteGroupDBModel dbModel = mvcCharge.fetchModel<CAddAttibuteGroupDBModel>();
            Dictionary<int, ObjectVO> dicData = dbModel.getCollection();

            foreach (KeyValuePair<int, ObjectVO> kv in dicData)
            {
                CAddAttibuteGroupVO obj = (CAddAttibuteGroupVO)kv.Value;
                List<CAddAttibuteGroupVO> arTmp;
                tempDict.TryGetValue(obj.groupId, out arTmp);

                if (arTmp == null)
                {
                    arTmp = new List<CAddAttibuteGroupVO>();
                    tempDict.Add(obj.groupId, arTmp);
                }
                arTmp.Add(obj);
            }

            mQianghun_addAttrGroups = tempDict;
        }

        /// <summary>
        /// Returns null for a groupId with no rows.
        /// </summary>
        public List<CAddAttibuteGroupVO> GetAddAttibuteGroupList(int groupId)
        {
            List<CAddAttibuteGroupVO> vo;
            mQianghun_addAttrGroups.TryGetValue(groupId, out vo);

            return vo;
        }

        /// <summary>
        /// Returns the minLevel of the first QiangHun row met while enumerating the config
        /// collection whose groupId matches, or 0 when none does.
        /// </summary>
        public int GetNextJieMinLevel(int groupId)
        {
            CQiangHunDBModel dbModel = mvcCharge.fetchModel<CQiangHunDBModel>();
            Dictionary<int, ObjectVO> dicData = dbModel.getCollection();
			List<int> arGroupIds = new List<int>();
            foreach (KeyValuePair<int, ObjectVO> kv in dicData)
            {
                CQiangHunVO obj = kv.Value as CQiangHunVO;
				if (obj.groupId == groupId) {
					return obj.minLevel;
				}
            }

            return 0;
        }

        /// <summary>
        /// Does nothing with no selection; type 1 reloads the main role through the equipment
        /// chain, while any other type reloads that pet's info by its RoleId (PetId).
        /// </summary>
        public void requestRefreshRoleInfoIfNeed()
        {
            if(currentSelectedRole==null)
            {
                return;
            }

            if (currentSelectedRole.type == 1)
            {
                requestRoleEquips();
            }
            else
            {
                requestGhostInfo(currentSelectedRole.RoleId);
            }
        }

        /// <summary>
        /// Opens the pet picker window for a fight slot; the pick comes back through
        /// _onGhostSelectedForFightting.
        /// </summary>
        public void requestSetGhost(int nFightIndex)
        {
            RoleSelectedGhostDataVO data = new RoleSelectedGhostDataVO();
            data.index = nFightIndex;
            data.callBack = _onGhostSelectedForFightting;
            sendCommand<OpenWindowCommand>(new WindowVO("RoleSelectedGhostWindow", data));
        }

        /// <summary>
        /// Returns false to the picker without contacting the server when another roster pet with
        /// the same template is already fighting in a different slot. Otherwise it sends a fight
        /// request with FightFlg 1 at the chosen index and returns true. The pet must be in the
        /// last ghost list.
        /// </summary>
        bool _onGhostSelectedForFightting(int petID, int index)
        {
            StructPetFightFlg tmp = allGhostsOnPetID[petID];
            int a1 = tmp.PetTemletId;
            foreach(RoleListVO a in allRolesInfo)
            {
                // Skipping entries at the chosen pet's own FightIndex means a pet already fighting
                // does not block itself.
                if (a != null && a.type==2 && a.FightIndex!=tmp.FightIndex && a.petTemplateId==a1)
                {
                    PopUpTextManager.getInstance().add("[ff0000]同类型的元神已经上阵！[-]");
                    return false;
                }
            }

			MsgSetFightPetData data = new MsgSetFightPetData();
            data.CharacterId = _mainModel.roleId;
            data.FightFlg = 1;
            data.FightIndex = index;
            data.PetId = petID;
            sendSocket(SocketCommands.SET_GHOST_FIGHT, data);
            return true;
        }

        /// <summary>
        /// Returns the live list held by this model; it is replaced on every ghost-list refresh.
        /// </summary>
        public List<int> getUnoccupiedFightIndex()
        {
            return m_arUnoccupiedFightIndex;
        }

        /** 查询主神，除去excludeId, 不上阵的, 同一个cid的pet的个数 */
        public int getGhostsCountsAsMaterial(int cid, int excludeId)
        {
            int res = 0;
			foreach (StructPetFightFlg a in allGhost) {
                if (a.PetTemletId != cid || a.PetId == excludeId || a.FightFlg==1)
                {
                    continue;
                }

                res++;
			}

            return res;
        }

        /// <summary>
        /// The main role equips without a pet id; for a pet, its RoleId (the PetId) is passed so
        /// BagModel equips that pet.
        /// </summary>
        public void tryUseEquip(BagItemVO mData)
        {
            if (currentSelectedRole == null)
            {
                PopUpTextManager.getInstance().add("未选中要穿装备的角色");
            }
            else
            {
                if (currentSelectedRole.type == 1)
                {
                    _bagModel.requestUseItem(mData);
                }
                else
                {
                    _bagModel.requestUseItem(mData, currentSelectedRole.RoleId);
                }
            }
        }

        /// <summary>
        /// Total power is the main role's FightPower plus each cached pet info's FightPower, for
        /// example 1200 + 300 + 450 = 1950. It waits until both the role attributes and the pet
        /// table exist.
        /// </summary>
        void _recalcAllPower()
        {
            if(ghostsInfoInFighting==null || roleInfo==null)
            {
                return;
            }

            int n = roleInfo.FightPower;

            foreach (KeyValuePair<int, MsgGetPetInfoResult> kv in ghostsInfoInFighting)
            {
                n += kv.Value.FightPower;
            }

            _mainModel.allPower = n;
        }

        /// <summary>
        /// Compares against the selected role's profession; currentSelectedRole must be set.
        /// </summary>
        public bool isProfMatchCurrentRole(int p)
        {
            return currentSelectedRole.Profession == p;
        }

        /// <summary>
        /// Reads the map built by the last checkBetterEquips run; pos must be 0..5 for a role
        /// present in that map, or the lookup throws KeyNotFoundException.
        /// </summary>
        public bool hasBetterOnCurrentRole(int pos)
        {
            int roleId = currentSelectedRole.RoleId;
            if (m_dicBetterEquips.ContainsKey(roleId))
            {
                Dictionary<int, bool> rowEquip = m_dicBetterEquips[roleId];
                return rowEquip[pos];
            }
            return false;
        }

        /**
         * 查询有谁在穿某装备
         */
        public bool checkWhoUseEquip(SturctItemInfo info, out string strUserName)
        {
            foreach (RoleListVO rl in allRolesInfo)
            {
                if (rl == null)
                {
                    continue;
                }

                foreach (BagItemVO bi in rl.roleEquips)
                {
                    if (bi!=null && bi.info.ItemId == info.ItemId)
                    {
                        strUserName = Utils.getRichColorTextByQuality(rl.RoleName, rl.quality);
                        return true;
                    }
                }
            }

            strUserName = null;
            return false;
        }

        /**
         * 如果是角色: 重新请求角色信息
         * 如果是主神: 重新请求主神信息
         */
        public void refreshRoleInfoByEquip(int equipID)
        {
            foreach (RoleListVO rl in allRolesInfo)
            {
                if (rl == null)
                {
                    continue;
                }

                foreach (BagItemVO bi in rl.roleEquips)
                {
                    if (bi!=null && bi.info.ItemId == equipID)
                    {
                        if (rl.type == 1)
                        {
                            requestRoleEquips();
                        }
                        else
                        {
                            requestGhostInfo(rl.RoleId);
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Restarts both chains used at init, rebuilding the main role and all pet slots.
        /// </summary>
        public void requestAllRolesInfo()
        {
            requestRoleEquips ();
            requestGhostsList ();
        }

        /// <summary>
        /// True if any slot of that role was marked better by the last checkBetterEquips run; roles
        /// missing from the map give false.
        /// </summary>
        public bool hasBetterOnRole(RoleListVO rvo)
        {
            if (m_dicBetterEquips.ContainsKey(rvo.RoleId))
            {
                Dictionary<int, bool> rowEquip = m_dicBetterEquips[rvo.RoleId];
                foreach (KeyValuePair<int, bool> kv in rowEquip)
                {
                    if (kv.Value == true)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
