/*
 * Mail window that shows MailModel's list in a dynamic list and redraws it whenever the model
 * updates the "mMailList" binding.
 */
using System.Collections.Generic;
using game.common.vo;
using game.modules.mail.model;
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.mvc;
using game.service.data;
using teltabex.display;

namespace game.modules.mail.views
{
	public class MailWindow : WWindow
	{
		private MailModel mMailModel;
		private WDynamicList mWDynamicList;
		
		public MailWindow () : base ()
		{
		}
		
		protected override void Start ()
		{
			base.Start ();
			mMailModel = mvcCharge.fetchModel<MailModel> ();
			
			mWDynamicList = this.getChildComponentByName<WDynamicList> ("List");
			mWDynamicList.setArrangeMethod(-180, true);
			
			// Bound before the first manual Refresh, so later model updates also redraw the list.
			mMailModel.addDataBinding(Refresh, "mMailList");
			
			Refresh(mMailModel.mMailList);
		}
		
		public void Refresh (object param)
		{
			if (param is List<StructMail>)
			{
				List<StructMail> mMailList = param as List<StructMail>;
				// Passes a copied array, so the list view does not share the model's List.
				List<StructMail> TempMailList = new List<StructMail>(mMailList);
				mWDynamicList.setDataSource(TempMailList.ToArray());
			}
		}
		
		public override void onTargetClick (DisplayObject objTarget)
		{
			base.onTargetClick (objTarget);
			switch(objTarget.name)
			{
				case "quanbulingqu":
				{
				}
					break;
				case "quanbushanchu":
				{
					// Deletes every read mail through MailModel.DeleteAllMail.
					mMailModel.DeleteAllMail();
				}
					break;
			}
		}
		
		public override void dispose ()
		{
			base.dispose ();
			// Unbinding keeps the model from calling Refresh on a disposed window.
			mMailModel.removeDataBinding(Refresh, "mMailList");
		}
	}
}
