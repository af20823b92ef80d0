/*
 * Shows the guild ranking list: Start binds Refresh to the model's mGuildRankingList key and
 * requests the ranking data, and dispose removes the binding.
 */
using System.Collections.Generic;
using UnityEngine;
using teltabex.mvc;
using teltabex.display;
using game.modules.sociaty.model;
using teltabex.assistants.ui.comps;
using game.service.data;
using game.modules.sociaty.views.comps;
using game.modules.mainModule.model;
using teltabex.assistants.ui;
using teltabex.components;
using teltabex.assistants.ui.layers;
namespace game.modules.sociaty.views 
{
	public class SociatyListView : WWindow
	{
		SociatyModel mSociatyModel;
		WDynamicList mWDynamicList;

        protected override void Start()
        {
           base.Start();

			mWDynamicList = getChildComponentByName<WDynamicList>("SociatyList");
			mWDynamicList.setArrangeMethod(-180,true);

			mSociatyModel = mvcCharge.fetchModel<SociatyModel>();
            mSociatyModel.addDataBinding(Refresh,"mGuildRankingList");
            mSociatyModel.request_MsgGetGuildRankingData();


        }

		void Refresh(object param)
		{
            // The ranking arrives as the callback argument and is expected to be a
            // List<StructGuildInfo>; the list receives it as an array.
            List<StructGuildInfo> arr = param as List<StructGuildInfo> ;
			mWDynamicList.setDataSource(arr.ToArray());
		}

        public override void dispose()
        {
            base.dispose();
            mSociatyModel.removeDataBinding(Refresh, "mGuildRankingList");
        }
	}
}
