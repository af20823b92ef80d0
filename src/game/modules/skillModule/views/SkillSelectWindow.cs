/*
 * A window for choosing which skills are equipped for either the PVE or the PK set, picked by the
 * bool passed to show. refreshInfo builds the list: learned skills first, ordered by config id,
 * then unlearned config skills of the player's profession in id order. It also seeds m_listSkillID
 * from the set currently in use. updateItems enables or disables each SkillItemViewForSwitch from
 * that selection and the level-based cap num, and updateItemState toggles one skill. hide hands
 * the selection to RoleModel.selectedSkillList. The SkillPoint binding is added in show and
 * removed in hide and dispose.
 */
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.mainModule.model;
using game.modules.roleModule.model;
using game.modules.skillModule.model;
using game.modules.skillModule.views.comp;
using game.service.data;
using System.Collections.Generic;
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.assistants.ui.layers;
using teltabex.mvc;
using game.common;
using teltabex.assistants.ui;
using game.common.vo;
using game.common.utils;

namespace game.modules.skillModule.views{
    public class SkillSelectWindow : WWindow{
        /// <summary>
        /// Created lazily on the first refreshInfo call.
        /// </summary>
        private WDynamicList m_list;
        /// <summary>
        /// Config ids of the skills currently chosen for the active set.
        /// </summary>
        private List<int> m_listSkillID;
        private bool isPVE;
        /// <summary>
        /// Maximum number of skills that may be chosen at the player's current level.
        /// </summary>
        private int num;

        public SkillSelectWindow() {
        }

        override protected void Awake() {
            base.Awake();
        }

        override protected void _addToDisplay() {
            TopLayer.Instance.add(this);
        }

        override public void show(object param = null)
        {           
            base.show(param);
            // param must be a boxed bool. Null or any other type throws here.
            isPVE = (bool)param;
            refreshInfo();
			RoleModel roleModel = mvcCharge.fetchModel<RoleModel> ();
			// Added on every show and removed in hide, so each show/hide pair stays balanced.
			roleModel.addDataBinding(onSkillPointChange, "SkillPoint");
        }

        private void onSkillPointChange(object objData) {
            getChildComponentByName<UILabel>("txtTotalExp").text = "技能经验值：" + mvcCharge.fetchModel<RoleModel>().SkillPoint;
            updateItems();
        }

        private void _setInitView() {
            m_list = getChildComponentByName<WDynamicList>("skillList");
            m_list.setArrangeMethod(-190, true);
        }
        public void refreshInfo() {
            if (m_list == null)
            {
                _setInitView();
            }
            int level = mvcCharge.fetchModel<MainModel>().roleInfo.Level;

            // Cap by level: 5 gives 1, 10 gives 2, 20 gives 3 and 35 gives 4. For example, level
            // 12 gives 2, and below level 5 no skill can be added.
            num = 0;
            if (level >= 35)
                num = 4;
            else if (level >= 20)
                num = 3;
            else if (level >= 10)
                num = 2;
            else if (level >= 5)
                num = 1;

            getChildComponentByName<UILabel>("BG/txtNum").text = "当前等级可以装备的技能数量："
                 + num + string.Empty;

            CSkillDBModel cSkillDBModel = mvcCharge.fetchModel<CSkillDBModel>();
            // Works on a copy of the config collection, so removing learned skills below does not
            // change the model's own dictionary.
            Dictionary<int, ObjectVO> dicCSkill = new Dictionary<int, ObjectVO>(cSkillDBModel.getCollection());

            RoleModel roleModel = mvcCharge.fetchModel<RoleModel>();
            List<StructSkillInfo> skills;
            if (isPVE)
                skills = roleModel.skillsInfo.UsedSkils;
            else
                skills = roleModel.skillsInfo.UsedSkilsPk;

            int size = skills.Count;
            m_listSkillID = new List<int>();
            for (int i = 0; i < size; i++)
                m_listSkillID.Add(skills[i].SkillId);

            MsgSkillResult info = mvcCharge.fetchModel<RoleModel>().skillsInfo;
            List<SkillForPaneVO> skillsVO = new List<SkillForPaneVO>();
            this.getChildComponentByName<UILabel>("txtTotalExp").text = "技能经验值：" + mvcCharge.fetchModel<RoleModel>().SkillPoint;

            List<StructSkillInfo> list = info.CharacterSkills;
            if (list != null)
            {
                int count = list.Count;
                for (int i = 1; i <= count; i++)
                {
                    SkillForPaneVO skillVO = roleModel.createSkillVO(list[i - 1], 2, i);
                    // Removing each learned skill from the copy leaves only unlearned skills for
                    // the second pass.
                    dicCSkill.Remove(skillVO.skill.SkillId);
                    skillsVO.Add(skillVO);
                }
            }

            // Orders the learned entries by ascending config skill id.
            skillsVO.Sort(delegate (SkillForPaneVO a, SkillForPaneVO b)
            {
                if (a.cSkillVO.id < b.cSkillVO.id)
                {
                    return -1;
                }
                return 1;
            });

            int playerProfession = mvcCharge.fetchModel<MainModel>().roleInfo.Profession;
            // Sort numbers for unlearned entries continue after the learned ones. For example,
            // with 3 learned skills the first unlearned entry gets 4.
            int index = skillsVO.Count + 1;

            List<int> listSortKeys = System.Linq.Enumerable.ToList<int>(dicCSkill.Keys);
            listSortKeys.Sort();

            for (int i = 0; i < listSortKeys.Count; i++)
            {
                ObjectVO value;
                if (dicCSkill.TryGetValue(listSortKeys[i], out value))
                {
                    CSkillVO cSkillVO = (CSkillVO)value;
                    // Only config skills of the player's own profession are offered.
                    if (cSkillVO.skillProfession == playerProfession)
                    {
                        SkillForPaneVO skillVO = roleModel.createSkillVO(null, 2, index);
                        skillVO.cSkillVO = cSkillVO;
                        index++;
                        skillsVO.Add(skillVO);
                    }
                }
            }

            m_list.setDataSource(skillsVO.ToArray());

            _callLater(_updateAllItem, null);
        }

        private void _updateAllItem(object objParam) {
            updateItems();
        }

        /// <summary>
        /// Rules per item: a chosen skill is enabled and marked selected. Once the selection has
        /// reached num, every other item is disabled. Below the cap, an item is enabled but
        /// unselected only if the player meets its active level and the skill appears in
        /// CharacterSkills. Example: with num 2 and two skills chosen, every other item is
        /// disabled.
        /// </summary>
        public void updateItems() {
            List<WListItem> listItem = m_list.items;
            int level = mvcCharge.fetchModel<MainModel>().roleInfo.Level;
            int count = listItem.Count;
            for (int i = 0; i < count; i++)
            {
                SkillItemViewForSwitch item = (SkillItemViewForSwitch)listItem[i];
                item.refreshBnUpgrade();
                if (m_listSkillID.Contains(item.getData().cSkillVO.id))
                {
                    item.disable = false;
                    item.setInitValue(true);
                }
                else if (m_listSkillID.Count >= num)
                {
                    item.disable = true;
                }
                else
                {
                    var vo = item.getData().cSkillVO;
                    if (vo.skillActiveLevel <= level && _skillIsOpen(vo.id))
                    {
                        item.disable = false;
                        item.setInitValue(false);
                    }
                    else
                    {
                        item.disable = true;
                    }
                }
            }
        }

        private bool _skillIsOpen(int skillID)
        {
            // Linear scan of the learned skills for a matching id.
            MsgSkillResult info = mvcCharge.fetchModel<RoleModel>().skillsInfo;
            List<StructSkillInfo> list = info.CharacterSkills;
            foreach (StructSkillInfo temp in list)
            {
                if (temp.SkillId == skillID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Toggles one skill: a chosen id is removed, an unchosen id is added only while below num
        /// and otherwise ignored, and then every item is re-evaluated.
        /// </summary>
        public void updateItemState(SkillItemViewForSwitch item)
        {
            SkillForPaneVO vo = item.getData();
            int id = vo.cSkillVO.id;
            if (m_listSkillID.Contains(id))
                m_listSkillID.Remove(id);
            else
            {
                if(m_listSkillID.Count < num)
                    m_listSkillID.Add(id);
            }
            updateItems();
        }

        private void _onBack(GameObject go) {
            
        }

        override public void hide()
        {
            RoleModel roleModel = mvcCharge.fetchModel<RoleModel>();
            // Closing the window is what publishes the final selection to RoleModel.
            roleModel.selectedSkillList = m_listSkillID;
			RoleModel role = mvcCharge.fetchModel<RoleModel> ();
			role.removeDataBinding(onSkillPointChange, "SkillPoint");
            base.hide();
        }

		override public void dispose () 
		{
            mvcCharge.removeCustomSingleton(this);
			m_listSkillID = null;
			if (m_list != null)
			{
				m_list.dispose ();
				m_list = null;
			}
			RoleModel model = mvcCharge.fetchModel<RoleModel> ();
			// The binding is also removed here, which covers a dispose that is not preceded by
			// hide.
			model.removeDataBinding(onSkillPointChange, "SkillPoint");
			base.dispose ();
		}
    }
}
