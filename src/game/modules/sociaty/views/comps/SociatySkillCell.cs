/*
 * Displays one guild skill entry. Start looks up the name, description and state labels and the
 * ItemCell by child name. _updateUI copies a SociatySkillWindow.SociatySkillData into them and
 * sets the ItemCell icon from Skill_Icon.
 */
using UnityEngine;
using teltabex.mvc;
using game.service.protocols;
using game.service.data;
using teltabex.display;
using game.modules.sociaty.model;
using teltabex.vo;
using game.modules.task.views;
using game.modules.task.models.vo;
using game.common.components;

namespace game.modules.sociaty.views.comps
{
    public class SociatySkillCell : teltabex.assistants.ui.comps.WListItem
    {
        private UILabel mSkill_Name;
        private ItemCell mItemCell;
        private UILabel mSkill_Des;
        private UILabel mSkill_StateDes;

        protected override void Start()
        {
            base.Start();
            // These references are the ones _updateUI writes to, so they must be found before the
            // first update.
            mSkill_Name = getChildComponentByName<UILabel>("SkillName");
            mSkill_Des = getChildComponentByName<UILabel>("Des");
            mSkill_StateDes = getChildComponentByName<UILabel>("StateDes");
            mItemCell = getChildComponentByName<ItemCell>("ItemCell");

            transform.localRotation = new Quaternion(0, 0, -180, 0);
        }

        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            // A null parameter leaves the cell showing its previous contents.
            if (objParam != null)
            {
                // This is a direct cast, so a non-null parameter of any other type throws
                // InvalidCastException.
                SociatySkillWindow.SociatySkillData cellitem = (SociatySkillWindow.SociatySkillData)objParam;
                mSkill_Name.text = "[00baff]LV." + cellitem.Skill_Level + "  " + cellitem.Skill_Name + "[-]";
                mSkill_Des.text = cellitem.Skill_Des;
                mSkill_StateDes.text = cellitem.Skill_StateDes;
                mItemCell.setIcon(cellitem.Skill_Icon);
            }
        }
    }
}
