/*
 * The main skill panel, with four equip slots (Grid/item0 to item3) and a PVE/PK toggle deciding
 * which used-skill list is shown. Awake binds RoleModel's skillChange to refreshInfo. show
 * requests the role's skills and binds SkillPoint to the experience label. refreshInfo fills each
 * slot with a used skill, or with an empty entry whose type code depends on the player's level.
 * Clicking a slot whose type is not 4 opens SkillSelectWindow for the current toggle state, and
 * moveUp builds a reordered id list for RoleModel.
 */
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.loginModule.commands;
using game.modules.mainModule.model;
using game.modules.roleModule.model;
using game.modules.roleModule.model.vo;
using game.modules.skillModule.model;
using game.modules.skillModule.views.comp;
using game.service.data;
using System.Collections.Generic;
using UnityEngine;
using teltabex.commands;
using teltabex.display;
using teltabex.mvc;
using teltabex.vo;

namespace game.modules.skillModule.views {
    public class SkillWindow : WExclusionaryWindow {
        private RoleModel _roleModel;

        public SkillWindow() {

        }

        override protected void Awake() {
            base.Awake();

            _roleModel = mvcCharge.fetchModel<RoleModel>();
            // Bound once in Awake and removed in dispose.
            _roleModel.addDataBinding(_onSkillChange, "skillChange");
            
            addClickListener(getChildObjectByName("Grid/item0"), onClick);
            addClickListener(getChildObjectByName("Grid/item1"), onClick);
            addClickListener(getChildObjectByName("Grid/item2"), onClick);
            addClickListener(getChildObjectByName("Grid/item3"), onClick);

            UIToggle bn = getChildComponentByName<UIToggle>("bnPVE");
            // Either toggle state leads to the same refreshInfo, which reads the toggle value
            // itself.
            EventDelegate.Add(bn.onChange, _onTypeChange);
        }

        private void _onSkillChange(object objData) {
            refreshInfo();
        }

        private void _onTypeChange()
        {
            if (UIToggle.current.value)
            {
                refreshInfo();
            }
            else
            {
                refreshInfo();
            }
        }

        private void onClick(GameObject go) {
            // Clicks reported from the detail button are ignored here.
            if (go.name == "bnDetail")
                return;
            SkillItemViewForUse comp = go.GetComponent<SkillItemViewForUse>();
            if (comp != null && comp.getData().type != 4)
                showSelecteView();
        }

        override public void show(object param = null) {
            base.show(param);

            mvcCharge.fetchModel<RoleModel>().requestRoleSkills();
            mvcCharge.fetchModel<RoleModel>().addDataBinding(onSkillPointChange, "SkillPoint");
        }

        public void refreshInfo() {
            // Does nothing while the window is hidden or before the skill data has arrived.
            if (!visible) return;

            MsgSkillResult info = mvcCharge.fetchModel<RoleModel>().skillsInfo;
            if (info == null) return;

            onSkillPointChange(null);

            List<StructSkillInfo> skills;
            var pve = this.getChildComponentByName<UIToggle>("bnPVE").value;
            if(pve)
                skills = info.UsedSkils;
            else
                skills = info.UsedSkilsPk;
            CSkillDBModel db = mvcCharge.fetchModel<CSkillDBModel>();
            int level = mvcCharge.fetchModel<MainModel>().roleInfo.Level;
            if (skills != null)
            {
                int length = skills.Count;
                // i runs from 1 to 4, addresses Grid/item(i-1), and is also passed as the entry's
                // sort number.
                for (int i = 1; i < 5; i++)
                {
                    SkillItemViewForUse item = this.getChildComponentByName<SkillItemViewForUse>("Grid/item" + (i - 1));
                    SkillForPaneVO svo;
                    // Slots past the used count get an empty entry. At level 35 and above all are
                    // type 3; at 20-34 slot 4 is type 4; at 10-19 slots 3 and 4; at 5-9 slots 2 to
                    // 4; below 5 every slot is type 4. These thresholds match the caps in
                    // SkillSelectWindow.
                    if (i > length)
                    {
                        if (level >= 35)
                        {
                            svo = _roleModel.createSkillVO(null, 3, i);
                        }
                        else if (level >= 20)
                        {
                            if (i == 4)
                            {
                                svo = _roleModel.createSkillVO(null, 4, i);
                            }
                            else
                            {
                                svo = _roleModel.createSkillVO(null, 3, i);
                            }
                        }
                        else if (level >= 10)
                        {
                            if (i > 2)
                            {
                                svo = _roleModel.createSkillVO(null, 4, i);
                            }
                            else
                            {
                                svo = _roleModel.createSkillVO(null, 3, i);
                            }
                        }
                        else if (level >= 5)
                        {
                            if (i > 1)
                            {
                                svo = _roleModel.createSkillVO(null, 4, i);
                            }
                            else
                            {
                                svo = _roleModel.createSkillVO(null, 3, i);
                            }
                        }
                        else
                        {
                            svo = _roleModel.createSkillVO(null, 4, i);
                        }
                    }
                    else
                    {
                        // An equipped skill gets type 1, with its own server info.
                        svo = _roleModel.createSkillVO(skills[i - 1], 1, i);
                    }
                    item.data = svo;
                }
            }
        }

        /// <summary>
        /// Builds the id list with this item's skill moved one place earlier. Example: [A,B,C] with
        /// item B adds A, inserts B at index 0, then adds C, giving [B,A,C]. The first skill stays
        /// first. The item's data must carry non-null skill info.
        /// </summary>
        public void moveUp(SkillItemViewForUse item) {
            RoleModel roleModel = mvcCharge.fetchModel<RoleModel>();
            MsgSkillResult info = roleModel.skillsInfo;
            CSkillDBModel db = mvcCharge.fetchModel<CSkillDBModel>();
            List<StructSkillInfo> skills;
            var pve = this.getChildComponentByName<UIToggle>("bnPVE").value;
            if (pve)
                skills = info.UsedSkils;
            else
                skills = info.UsedSkilsPk;
            List<int> ids = new List<int>();
            for (int i = 0; i < skills.Count; i++)
            {
                if (item.getData().skill.SkillId == skills[i].SkillId)
                {
                    ids.Insert(i > 0 ? i - 1 : 0, skills[i].SkillId);
                    continue;
                }
                ids.Add(skills[i].SkillId);
            }
            roleModel.selectedSkillList = ids;
        }

        private void showDetail() {
        }

        private void showSelecteView() {
            SkillSelectWindow dlg = (SkillSelectWindow)mvcCharge.fetchView("SkillSelectWindow");
            var pve = this.getChildComponentByName<UIToggle>("bnPVE");
            // The toggle value is passed as the bool that SkillSelectWindow.show casts its param
            // to.
            dlg.show(pve.value);
        }

        private void onSkillPointChange(object objData) {
            getChildComponentByName<UILabel>("txtTotalExp").text = "技能经验值：" + mvcCharge.fetchModel<RoleModel>().SkillPoint;
        }

        override public void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);
            switch (objTarget.name)
            {
                case "bnHelp":
					sendCommand<ShowHelpWindowCommand>((object)10006);
                    break;
            }
        }
        
        override public void dispose() {
            // The SkillPoint binding is added on each show but removed only here.
            _roleModel.removeDataBinding(onSkillPointChange, "SkillPoint");
            _roleModel.removeDataBinding(_onSkillChange, "skillChange");
            base.dispose();
        }
    }
}
