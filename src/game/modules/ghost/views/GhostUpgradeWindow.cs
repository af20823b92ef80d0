/*
 * Shows the current grade of one ghost or of the player role, the unlock text of the next grade
 * and the costs of upgrading, and sends the upgrade request. show takes either a
 * StructPetFightFlg, which is always a pet, or a RoleListVO, which is a pet when its type is 2. It
 * copies id, template, grade, quality, profession and name into fields, sets the portrait, mirrors
 * it onto the success effect and calls _showInfo, which uses the pet or role grade tables
 * according to m_bPet. Changes to bag items or to the ghost list redraw the window on a later
 * call. upgradeBack redraws with the grade from the server reply, then plays the success effect.
 */
using System;
using UnityEngine;
using teltabex.components;
using teltabex.mvc;
using teltabex.display;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using game.common.utils;
using game.modules.config.models;
using game.modules.ghost.views.comps;
using game.modules.ghost.model.vo;
using game.modules.bag.model.vo;
using game.service.data;
using game.modules.config.models.dbvo;
using game.modules.roleModule.model.vo;
using game.modules.mainModule.model;
using game.modules.roleModule.model;
using game.modules.ghost.model;
using game.modules.bag.model;

namespace game.modules.ghost.views
{
	public class GhostUpgradeWindow : WWindow
	{
        public WButton bnUpgrade;
		public UILabel txtName;
		public UILabel txtCurrent;
		public UILabel txtNext;
		public UILabel txtUnlock;
		public UISprite icon;
		public UISprite profFlag;
		public UISprite stars;
		public GhostUpgradeEffect upgradeSuccess;
		public WList listCosts;
		
		private CPetTemplateDBModel m_petDB;
		private CEquipmentDBModel m_equipDB;
		private CPetCyDBModel m_petCyDB;
		private CUserCyDBModel m_roleCyDB;
        private CPetTemplateVO m_currentCPet;
		private MainModel m_mainModel;
        private RoleModel m_roleModel;
        private GhostModel m_ghostModel;
        private BagModel m_bagModel;
		/// <summary>
		/// Quality of the shown subject, used to colour the name.
		/// </summary>
		private int m_nQuality;
		
		private int petID;	
		private int PetTemletId;	
		private int CyLevel;
		/// <summary>
		/// Grade suffix last written into m_strRoleName, kept so a later grade change can swap it
		/// instead of adding a second suffix.
		/// </summary>
		private string m_strAddCy;

        /// <summary>
        /// Set when the grade table has no record for the next grade; an upgrade click then only
        /// shows a popup.
        /// </summary>
        private bool m_bFull;
        private int m_prof;
        private string m_strRoleName;
        /// <summary>
        /// True for a pet. It selects the pet grade table, the pet avatar atlas and the id sent
        /// with the upgrade request.
        /// </summary>
        private bool m_bPet;
		
		protected override void Awake()
		{
			base.Awake();
			
			m_petCyDB = mvcCharge.fetchModel<CPetCyDBModel>();
			m_roleCyDB = mvcCharge.fetchModel<CUserCyDBModel>();

			m_petDB = mvcCharge.fetchModel<CPetTemplateDBModel>();
			m_equipDB = mvcCharge.fetchModel<CEquipmentDBModel>();
			m_mainModel = mvcCharge.fetchModel<MainModel>();	
            m_roleModel = mvcCharge.fetchModel<RoleModel>();
            m_ghostModel = mvcCharge.fetchModel<GhostModel>();

            m_bagModel = mvcCharge.fetchModel<BagModel>();
            // Each binding only schedules a redraw; both are removed in dispose.
            m_bagModel.addDataBinding(_onAllItems, "allItems");
            m_roleModel.addDataBinding(_onAllGhosts, "allGhost");
		}
		
		public override void show(object param = null)
		{
			base.show(param);
			if (param is StructPetFightFlg) 
			{
				StructPetFightFlg vo = (StructPetFightFlg)param; 
				petID = vo.PetId;
				PetTemletId = vo.PetTemletId;
				CyLevel = vo.CyLevel;
				m_currentCPet = m_petDB.getCPetTemplateVO(PetTemletId);
				// The star strip is 31 pixels per quality point, e.g. quality 4 gives a width of
				// 124.
				stars.width = m_currentCPet.quality * 31;
				m_nQuality = m_currentCPet.quality;
                m_strRoleName = m_currentCPet.name;
                profFlag.spriteName = "prof_flag_" + m_currentCPet.profession;
                m_prof = m_currentCPet.profession;
                icon.spriteName = m_currentCPet.icon;
                m_bPet = true;
			}
			else
			{
				// Any parameter that is not a StructPetFightFlg must be a RoleListVO here, or the
				// cast throws.
				RoleListVO volist = (RoleListVO)param;				
				petID = volist.RoleId;
				PetTemletId = volist.petTemplateId;
				CyLevel = volist.CyLevel;
				m_currentCPet = volist.cpet;
				m_nQuality = volist.quality;
				stars.width = volist.quality * 31;
                profFlag.spriteName = "prof_flag_" + volist.Profession;
                // Type 2 marks a pet in the role list; every other type is shown as the player
                // role.
                m_bPet = volist.type == 2;
                m_prof = volist.Profession;
                m_strRoleName = volist.RoleName;
			}
			
			// Starting suffix, e.g. "(+2)" for grade 2; _showInfo appends it when the name does
			// not contain it yet.
			m_strAddCy = "(+" + CyLevel + ")";
		
			UIAtlas atlas;
			if (m_bPet)
			{

                atlas = Resources.Load<UIAtlas>("Atlas/avatar/" + m_currentCPet.pkg);
                icon.atlas = atlas;
                icon.spriteName = m_currentCPet.avatar;
			}
			else
            {
                // The role portrait follows the item in equipment slot 1. With the slot empty it
                // uses the shared atlas and a profession_sex sprite; otherwise it uses that item's
                // avatar atlas and sprite, with the sex appended.
                BagItemVO equip = m_roleModel.roleEquips[1];
                if (equip == null)
                {
                    atlas = Resources.Load<UIAtlas>("Atlas/avatar/shared");
                    icon.atlas = atlas;
                    icon.spriteName = m_mainModel.roleInfo.Profession + "_" + m_mainModel.roleInfo.Sex;
                }
                else
                {
                    CEquipmentVO cEquipmentVO = equip.cdata;
                    atlas = Resources.Load<UIAtlas>("Atlas/avatar/" + cEquipmentVO.avatarPkg);
                    icon.atlas = atlas;
                    icon.spriteName = cEquipmentVO.avatar + "_" + m_mainModel.roleInfo.Sex;
                }

                // Role portraits get a fixed size of 186 by 337; pet icons keep their own size.
                icon.width = 186;
				icon.height = 337;
			}
			
			// The success effect copies the portrait, stars and profession flag so it matches what
			// the window shows.
			upgradeSuccess.avatar.width = icon.width;
			upgradeSuccess.avatar.height = icon.height;
			upgradeSuccess.avatar.atlas = atlas;
			upgradeSuccess.avatar.spriteName = icon.spriteName;
			
			upgradeSuccess.stars.width = stars.width;
			upgradeSuccess.profFlag.spriteName = profFlag.spriteName;
			
			_showInfo();
		}
		
		private void _onAllGhosts(object objData)
		{
			// The redraw is deferred through _callLater, and _refreshInfo checks disposed because
			// the window may be gone when it runs.
			_callLater(_refreshInfo, null);
		}
		
		private void _onAllItems(object objData)
		{
			_callLater(_refreshInfo, null);
		}
		
		private void _refreshInfo(object objParam)
		{
			if (disposed) return;
			_showInfo ();
		}

        private void _showInfo()
        {
            txtCurrent.text = "当前品阶：" + CyLevel;
            // Swaps the old grade suffix for the new one, or appends one the first time. E.g. show
            // at grade 2 turns "X" into "X(+2)", and after an upgrade to 3 "(+2)" is replaced,
            // giving "X(+3)". At grade 0 nothing is added.
            if (m_strRoleName.IndexOf(m_strAddCy) > -1)
                m_strRoleName = m_strRoleName.Replace(m_strAddCy, "(+" + CyLevel + ")");
            else if (CyLevel > 0)
                m_strRoleName += "(+" + CyLevel + ")";
            // Records the suffix now in the name, for the next call.
            m_strAddCy = "(+" + CyLevel + ")";

            txtName.text = m_strRoleName.getRichColorTextByQuality(m_nQuality);

            if (m_bPet)
            {
                _showPetInfo();
            }
            else
            {
                _showRoleInfo();
            }
        }

        private void _showRoleInfo()
        {
            // The role grade record id is profession times 10000 plus the next grade, e.g.
            // profession 3 at grade 4 looks up 30005.
            int id = m_prof * 10000 + CyLevel + 1;
            CUserCyVO nextvo = m_roleCyDB.getCUserCyVO(id);
            // No record for the next grade means the top grade: the button is disabled, the costs
            // are cleared and m_bFull is set.
            if (nextvo == null)
            {
                txtNext.text = "到达最高阶";
                bnUpgrade.mouseEnabled = false;
                txtUnlock.text = "到达最高阶";
                listCosts.setDataSource(new object[0]);
                m_bFull = true;
            }
            else
            {
                bnUpgrade.mouseEnabled = true;
                txtNext.text = "下一品阶:" + (CyLevel + 1);
                txtUnlock.text = nextvo.upgradeDescription;
                // Costs are read from the current grade's record (id - 1), while the unlock text
                // comes from the next grade's record.
                var vo = m_roleCyDB.getCUserCyVO(id - 1);

                // There are three slots: coin first, then two items. An item slot stays null when
                // its id or count is 0.
                GhostUpgradeCostItemVO[] list = new GhostUpgradeCostItemVO[3];

                GhostUpgradeCostItemVO cost0 = new GhostUpgradeCostItemVO();
                cost0.name = "银币";
                cost0.icon = "500080";
                cost0.countsNeed = vo.cyUpNeedMoney;
                cost0.countsOwn = m_mainModel.coin;
                list[0] = cost0;

                list[1] = _getItem(vo.cyUpNeedItem1, vo.cyUpNeedItemCount1);
                list[2] = _getItem(vo.cyUpNeedItem2, vo.cyUpNeedItemCount2);
                listCosts.setDataSource(list);
            }
        }

        private void _showPetInfo()
        {
            // The pet grade record id is template id times 100 plus the next grade, e.g. template
            // 1203 at grade 2 looks up 120303.
            int id = PetTemletId * 100 + CyLevel + 1;
            CPetCyVO nextvo = m_petCyDB.getCPetCyVO(id);
            if (nextvo == null)
            {
                txtNext.text = "到达最高阶";
                bnUpgrade.mouseEnabled = false;
                txtUnlock.text = "无";
                listCosts.setDataSource(new object[0]);
                m_bFull = true;
            }
            else
            {
                bnUpgrade.mouseEnabled = true;
                txtNext.text = "下一品阶:" + (CyLevel + 1);
                txtUnlock.text = nextvo.upgradeDescription;
                var vo = m_petCyDB.getCPetCyVO(id - 1);

                GhostUpgradeCostItemVO[] list = new GhostUpgradeCostItemVO[3];

                GhostUpgradeCostItemVO cost0 = new GhostUpgradeCostItemVO();
                cost0.name = "银币";
                cost0.icon = "500080";
                cost0.countsNeed = vo.cyUpNeedMoney;
                cost0.countsOwn = m_mainModel.coin;
                list[0] = cost0;

                list[1] = _getItem(vo.cyUpNeedItem1, vo.cyUpNeedItemCount1);
                // For pets the third cost is copies of the same ghost template, counted by the
                // role model from the template id and this ghost's id.
                list[2] = _getPetItem(m_currentCPet.id, vo.cyUpNeedPetCount);
                listCosts.setDataSource(list);
            }
        }
		
		private GhostUpgradeCostItemVO _getPetItem(int cid, int cnt)
		{
			// Returns null when no copies are required, which leaves that cost slot empty.
			if (cid==0 || cnt == 0) return null;
			GhostUpgradeCostItemVO vo = new GhostUpgradeCostItemVO();
			vo.icon = m_currentCPet.icon;
			vo.name = m_currentCPet.name;
			vo.quality = m_currentCPet.quality;
			vo.countsNeed = cnt;
            vo.countsOwn = m_roleModel.getGhostsCountsAsMaterial(m_currentCPet.id, petID);
			return vo;
		}
		
		private GhostUpgradeCostItemVO _getItem(int itemId, int itemCount)
		{	
			// Returns null when no item is required; otherwise the owned count comes from the bag.
			if (itemId==0 || itemCount == 0) return null;
			GhostUpgradeCostItemVO vo = new GhostUpgradeCostItemVO();
			CEquipmentVO cvo = m_equipDB.getCEquipmentVO(itemId);
			vo.icon = cvo.icon;
			vo.name = cvo.name;
			vo.cdata = cvo;
			vo.quality = cvo.baseQuality;
			vo.countsNeed = itemCount;
			vo.countsOwn = m_bagModel.getItemCounts(itemId);
			return vo;
		}
		
		/// <summary>
		/// Builds multi-line bonus text: all flat bonuses first, then all percentage bonuses, with
		/// each line present only when its value is positive.
		/// </summary>
		private string _getCyUnlockDesc(CPetCyVO cyvo)
		{
			string str = string.Empty;
			str += _orgDesc(cyvo.addHp, "生命", false);
			str += _orgDesc(cyvo.addMp, "怒气", false);
			str += _orgDesc(cyvo.addAttack, "攻击", false);
			str += _orgDesc(cyvo.addAtkDef, "物防", false);
			str += _orgDesc(cyvo.addMcDef, "魔防", false);
			str += _orgDesc(cyvo.addCri, "暴击", false);
			str += _orgDesc(cyvo.addDodge, "闪避", false);
			str += _orgDesc(cyvo.addAtcLuck, "幸运", false);
			str += _orgDesc(cyvo.addHpPercent, "生命", true);
			str += _orgDesc(cyvo.addMpPercent, "怒气", true);
			str += _orgDesc(cyvo.addAttackPercent, "攻击", true);
			str += _orgDesc(cyvo.addAtkDefPercent, "物防", true);
			str += _orgDesc(cyvo.addMcDefPercent, "魔防", true);
			str += _orgDesc(cyvo.addCriPercent, "暴击", true);
			str += _orgDesc(cyvo.addDodgePercent, "闪避", true);
			str += _orgDesc(cyvo.addAtcLuckPercent, "幸运", true);
			return str;
		}
		
		private string _getCyUnlockDesc(CUserCyVO cyvo)
		{
			string str = string.Empty;
			str += _orgDesc(cyvo.addHp, "生命", false);
			str += _orgDesc(cyvo.addMp, "怒气", false);
			str += _orgDesc(cyvo.addAttack, "攻击", false);
			str += _orgDesc(cyvo.addAtkDef, "物防", false);
			str += _orgDesc(cyvo.addMcDef, "魔防", false);
			str += _orgDesc(cyvo.addCri, "暴击", false);
			str += _orgDesc(cyvo.addDodge, "闪避", false);
			str += _orgDesc(cyvo.addAtcLuck, "幸运", false);
			str += _orgDesc(cyvo.addHpPercent, "生命", true);
			str += _orgDesc(cyvo.addMpPercent, "怒气", true);
			str += _orgDesc(cyvo.addAttackPercent, "攻击", true);
			str += _orgDesc(cyvo.addAtkDefPercent, "物防", true);
			str += _orgDesc(cyvo.addMcDefPercent, "魔防", true);
			str += _orgDesc(cyvo.addCriPercent, "暴击", true);
			str += _orgDesc(cyvo.addDodgePercent, "闪避", true);
			str += _orgDesc(cyvo.addAtcLuckPercent, "幸运", true);
			return str;
		}
		
		/// <summary>
		/// Formats one bonus line, e.g. value 5 with bPercent gives the label, then "+5%" and a
		/// newline. Zero or negative values give an empty string.
		/// </summary>
		private string _orgDesc(int value , string str, bool bPercent)
		{
			if (value > 0)
			{
				if (bPercent)
					return str + "+" + value + "%\n";
				else
					return str + "+" + value + "\n";
			}
			return string.Empty;
		}
		
		public override void onTargetClick(DisplayObject objTarget)
		{
			base.onTargetClick(objTarget);
			switch (objTarget.name)
			{
			case "bnUpgrade":
				if (m_bFull)
				{
                    PopUpTextManager.getInstance().add("已经是最高品阶了");
                    return;
				}
                // A pet sends its own id; the player role sends 0.
                m_ghostModel.requestUpgradeGhost(m_bPet ? petID : 0);
				break;
			}
		}
		
		public void upgradeBack(object msg)
		{
            // Any reply that is not a role result is cast as a pet result; in both cases only
            // CyLevel is read.
            if (msg is MsgRoleCyUpResult)
            {
                CyLevel = ((MsgRoleCyUpResult)msg).CyLevel;
            }
            else
            {
                CyLevel = ((MsgPetCyUpResult)msg).CyLevel;
            }
            _showInfo();            
            // Runs after _showInfo so the effect shows the name with the new suffix.
            upgradeSuccess.show(m_strRoleName.getRichColorTextByQuality(m_nQuality));
		}
		
		public override void dispose()
		{		
			// Removes the bindings added in Awake so the models stop calling into this window.
			m_bagModel.removeDataBinding(_onAllItems, "allItems");
            m_roleModel.removeDataBinding(_onAllGhosts, "allGhost");
			
			m_petCyDB = null;
			m_roleCyDB = null;
			m_petDB = null;
			m_equipDB = null;
			m_mainModel = null;
            m_roleModel = null;
			m_ghostModel = null;
			m_bagModel = null;
			base.dispose();
		}
	}
}
