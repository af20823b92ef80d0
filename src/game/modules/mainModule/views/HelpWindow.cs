/*
 * Help window added to the top layer rather than the default layer. show expects param to be a
 * boxed int help id. It looks up that help record and writes its description into the txtDesc
 * label, turning each "%n%" into a blank line. Any param that is not a boxed int, including the
 * default null, fails the cast.
 */
using System;
using teltabex.mvc;
using teltabex.display;
using teltabex.assistants.ui.layers;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.commands;
using game.modules.task.views;
namespace game.modules.mainModule.views
{
    public class HelpWindow:WWindow
    {

        public HelpWindow()
            : base()
        {

        }

        protected override void _addToDisplay()
        {
            TopLayer.Instance.add(this);
        }

        public override void show(object param = null)
        {
            base.show(param);
            CHelpVO vo = mvcCharge.fetchModel<CHelpDBModel>().getCHelpVO((int)param);
            string desc = vo.description.Replace("%n%","\n\n");
            getChildComponentByName<UILabel>("txtDesc").text = desc;
        }

    }
}
