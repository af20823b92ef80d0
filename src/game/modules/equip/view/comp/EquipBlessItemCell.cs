/*
 * Defines a list item that adds no behaviour to WListItem: its constructor is empty and _updateUI
 * only calls the base version, so any display of its data comes from WListItem and the prefab it
 * sits on.
 */
using Assets.Games.Scripts.teltabex.components;
using game.common.components;
using game.@enum;
using game.modules.bag.model;
using game.modules.bag.model.vo;
using game.modules.config;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.equip.model;
using game.modules.equip.view.comps;
using game.service.data;
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.display;
using teltabex.mvc;
using teltabex.vo;

namespace game.modules.equip.view.comp
{
    //装备进阶 显示物品 
    public class EquipBlessItemCell : WListItem
    {
        public EquipBlessItemCell()
        {
        }

        protected override void _updateUI(object objParam)
        {
            //触发基类函数
            base._updateUI(objParam);
        }
    }
}
