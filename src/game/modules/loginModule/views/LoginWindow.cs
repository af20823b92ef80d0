/*
 * Login screen that prefills the last saved account and password. It shows either the release or
 * the test server list, depending on whether a platform is active, and passes the typed
 * credentials with the selected server row to LoginModel.requestLogin.
 */
using System.Collections;
using UnityEngine;
using teltabex.mvc;
using teltabex.display;
using teltabex.assistants.ui.comps;
using teltabex.assistants.ui;
using teltabex.components;
using game.modules.loginModule.models;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.platform.model;
using game.service.protocols;

namespace game.modules.loginModule.views
{
	//login window
	public class LoginWindow:WWindow
	{
		
		//selecteServer
		public WDynamicList listServers;
		//model
		private LoginModel loginModel;

		//input name
		public UILabel txtName;
		//input passwords
		public UIInput txtPass;

		//平台显隐
		public UISprite spTest;
		public UISprite spPublish;

	
		public WButton bnOK;


		public LoginWindow ():base()  {  }

		protected override void Awake ()
		{
			base.Awake ();

			//get cache uinfo
			txtName.text = PlayerPrefs.GetString("userName");
			// LoginModel writes these keys after a successful account login; before that,
			// PlayerPrefs returns empty strings.
			txtPass.value = PlayerPrefs.GetString ("passwords");

			//assession lise'sdata
			listServers.setArrangeMethod(180,false);

			loginModel = mvcCharge.fetchModel<LoginModel> ();


		}
		
		public override void show (object param = null)
		{
			base.show (param);
			ConfigModel cModel = mvcCharge.fetchModel<ConfigModel>();
			PlatformModel platModel = mvcCharge.fetchModel<PlatformModel>();

			// With a platform, the publish sprite and release servers are shown; without one, the
			// test sprite and the full server list, shifted left by 100.
			if(platModel.getCurrentPlatform () != null)
			{
				spPublish.gameObject.SetActive(true);
				spTest.gameObject.SetActive(false);
				listServers.setDataSource(cModel.releaseServers);
			}
			else
			{
				spPublish.gameObject.SetActive(false);
				spTest.gameObject.SetActive (true);
				listServers.x = -100;
				listServers.setDataSource(cModel.serverList);
			}
			// Preselects the first server, whose Hashtable row bnOK passes on to requestLogin.
			listServers.selectedIndex = 0;
		}
		
		public override void onTargetClick (DisplayObject objTarget)
		{
			base.onTargetClick (objTarget);
			switch(objTarget.name)
			{
			case "bnOK":
				loginModel.requestLogin(txtName.text,txtPass.value,(Hashtable)listServers.selection.data);
				break;
				
				//click servers
				case "bnSelectServer":
					//			选择服务器
				PopUpTextManager.getInstance().add("暂无更多服务器");
				break;
			}
		}
		
		public override void dispose ()
		{
			loginModel = null;
			base.dispose ();
		}
	}

}
