/*
 * Login module lifecycle. startUp shows the login window and opens the system notice window.
 * dispose disposes the login and create-role views and the login model only if each is still
 * registered, then runs base disposal.
 */
using game.common.model;
using game.modules.battle.model;
using game.modules.config.models;
using game.modules.loginModule.commands;
using game.modules.loginModule.models;
using game.modules.loginModule.views;
using game.modules.mainModule.commands;
using game.modules.mainModule.views;
using game.service.data;
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.commands;
using teltabex.mvc;
using teltabex.vo;

namespace game.modules.loginModule
{
    public class LoginModule : WModule
    {
        public LoginModule()
            : base()
        {
        }
        public override void startUp()
        {
            base.startUp();
            // The login view is fetched by name and shown with no argument before the notice
            // window opens.
            LoginWindow loginWindow = mvcCharge.fetchView("LoginWindow") as LoginWindow;
            loginWindow.show(null);
            sendCommand<OpenWindowCommand>(new WindowVO("SystemNoticeWindow"));
        }

        public override void dispose()
        {
            // Each has-check guards the fetch, since commands may already have disposed these
            // views.
            if ( mvcCharge.hasView ( "LoginWindow" ) )
            {
                mvcCharge.fetchView ( "LoginWindow" ).dispose ();
            }
            if (mvcCharge.hasView("CreateRoleWindow"))
            {
                mvcCharge.fetchView("CreateRoleWindow").dispose();
            }
            if (mvcCharge.hasModel<LoginModel>())
            {
                mvcCharge.fetchModel<LoginModel>().dispose();
            }
            base.dispose();
        }

 
    }
}
