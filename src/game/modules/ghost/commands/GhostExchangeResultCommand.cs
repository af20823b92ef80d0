/*
 * When GhostExchangeWindow is open, reports the exchanged template id to it. It then opens
 * GhostRecruitResultWindow with a single result built from that pet template's config. When the
 * window is not open, only base.execute runs.
 */
using UnityEngine;
using teltabex.mvc;
using teltabex.display;
using teltabex.assistants.ui.comps;
using teltabex.vo;
using teltabex.commands;

using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.common.components;
using game.common;
using game.service.data;
using game.common.utils;
using game.modules.mainModule.model;
using game.service.socket;

using game.modules.ghost.model.vo;
using game.modules.ghost.views;

namespace game.modules.ghost.commands
{
	public class GhostExchangeResultCommand:WCommand
	{
		public GhostExchangeResultCommand()
		{
		}
		
		public override void execute(object param)
		{
			if(mvcCharge.hasView("GhostExchangeWindow"))
			{
				// The result window takes an array, so a single exchange is wrapped as a
				// one-element array.
				GhostRecruitResultVO[] resultDatas = new GhostRecruitResultVO[1];
				
				GhostExchangeWindow win = (GhostExchangeWindow)mvcCharge.fetchView("GhostExchangeWindow");
				// param must be a boxed int template id.
				int templetID = (int)param;
				// The exchange window is updated before the result window opens.
				win.onGhostExchanged(templetID);
				
				CPetTemplateVO petTempletVO = mvcCharge.fetchModel<CPetTemplateDBModel>().getCPetTemplateVO(templetID);

				GhostRecruitResultVO resultData = new GhostRecruitResultVO();
				resultData.name = petTempletVO.name;
				resultData.type = 1;
				resultData.avatarSprite = petTempletVO.avatar;
				resultData.avatarAtlas = petTempletVO.pkg;
				resultData.quality = petTempletVO.quality;
				
				resultDatas[0] = resultData;
				this.sendCommand<OpenWindowCommand>(new WindowVO("GhostRecruitResultWindow", resultDatas));
			}
	
			base.execute(param);
		}
	}
}
