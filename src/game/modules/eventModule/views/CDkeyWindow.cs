/*
 * Window where the player types a CD key: bnOK passes the non-empty text to
 * MainModel.exchangeCDKey, and closing the window reopens PromotionWindow.
 */
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.commands;
using teltabex.display;
using teltabex.mvc;
using teltabex.vo;
using game.common.components;
using game.modules.config.models;
using game.modules.mainModule.model;
using game.modules.config.models.dbvo;
using game.common.utils;
using game.service.data;
using game.modules.mainModule.commands;

namespace game.modules.eventModule.views
{
	//------------------------------------------------------------
	//<T>BaseWindow的实现类。</T>
	//------------------------------------------------------------
	public class CDkeyWindow : WWindow
	{
	
		public UILabel txtContent;
	  
		//------------------------------------------------------------
		//<T>目标单击处理函数。</T>
		//------------------------------------------------------------
		//------------------------------------------------------------
		//<T>添加目标事件。</T>
		//------------------------------------------------------------
		public override void onTargetClick( DisplayObject objTarget )
		{
		base.onTargetClick( objTarget );
			
			switch(objTarget.name)
			{
				case "bnOK":
					_doExchange();
				break;
	
			}
		}
	
		private void _doExchange()
		{
			string content = txtContent.text;
			// Empty input shows a prompt and sends no request.
			if(content.Length == 0)
			{
				teltabex.assistants.ui.PopUpTextManager.getInstance ().add ("请输入CDKey");
				return;
			}
			mvcCharge.fetchModel<MainModel>().exchangeCDKey (content);
		}
		
		public override void hide()
		{
		   	// PromotionWindow is reopened before base.hide, so leaving this window always returns
		   	// to the promotions hub.
		   	this.sendCommand<OpenWindowCommand>(new WindowVO("PromotionWindow"));
			base.hide();	
		}
	}
}
