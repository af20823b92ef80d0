/*
 * Shows the EquipModel.getEquipAddProp text for the row's StructAttribute in a UILabel on the
 * row's own GameObject, refreshed each time the list item receives data.
 */
using game.modules.equip.model;
using game.service.data;
using UnityEngine;
using teltabex.assistants.ui.comps;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.equip.view.comp
{
    //装备洗炼界面的属性
    public class EquipXilianPropTextItem : WListItem
    {
        public EquipXilianPropTextItem()
        {

        }

        protected override void _updateUI(object objParam)
        {
            //触发基类函数
            base._updateUI(objParam);

            //触发自身方法
            var m_equipModel = mvcCharge.fetchModel<EquipModel>();

            var property = this.data as StructAttribute;

            GetComponent<UILabel>().text = m_equipModel.getEquipAddProp(property);
        }
    }
}
