/*
 * One beast cell in GodMonsterWindow's list. It shows the experience bar, level and attribute text
 * for its StructGodBeast. Clicking its icon opens GodMonsterDevourWindow with this cell's data.
 */
using System;

using UnityEngine;

using teltabex.mvc;
using teltabex.assistants.ui.comps;
using teltabex.commands;
using teltabex.display;
using teltabex.vo;

using game.common;
using game.common.components;
using game.modules;
using game.modules.loginModule.commands;
using game.service.data;
using game.modules.godMonster.model;
using game.modules.godMonster.views;
using game.modules.config.models;
using game.modules.config.models.dbvo;

namespace game.modules.godMonster.views.comp
{
	public class GodMonsterCell :WListItem
	{
		private FilledProgressBar mjingyantiao;
        /// <summary>
        /// 等级
        /// </summary>
		UILabel mLevel;
        /// <summary>
        /// 属性
        /// </summary>
        UILabel mAtt;
        /// <summary>
        /// 进阶按钮
        /// </summary>
        GameObject mobj;
		public GodMonsterCell()
		{			
		}
		protected override void Start ()
		{
			base.Start();
			mjingyantiao = getChildComponentByName<FilledProgressBar>("jingyantiao");
            mLevel = getChildComponentByName<UILabel>("level");
            mAtt = getChildComponentByName<UILabel>("Att");
			addClickListener(getChildObjectByName("icon"),_Click);
		}
		
		private void _Click(GameObject obj)
		{
			// data is this cell's StructGodBeast, which GodMonsterDevourWindow.show casts back.
			this.sendCommand<OpenWindowCommand>(new WindowVO("GodMonsterDevourWindow",data));
		}
		
		protected override void _updateUI (object objParam)
		{
			base._updateUI (objParam);
			StructGodBeast mdata = objParam as StructGodBeast;
            // When LevelExp is 0 the bar is left unchanged, so there is no division by zero.
            // Otherwise, e.g. Exp 50 of 200 gives 25.
            if (mdata.LevelExp != 0)
            {
                mjingyantiao.percent = (int)((float)(100 * mdata.Exp) / mdata.LevelExp);
            }
            //等级
            mLevel.text = "LV." + mdata.Level;
            //属性
            GodMonsterModel godMonsterModel = MVCCharge.Instance.fetchModel<GodMonsterModel>();

            // The attribute text is built by the same model call that GodMonsterDevourWindow uses
            // for its current-level line.
            mAtt.text = godMonsterModel.GetGodMonsterAtt(mdata.Attribute.Type, mdata.Attribute.HaveTwoValue, mdata.Attribute.MinValue, mdata.Attribute.MaxValue);
		}
	}
}
