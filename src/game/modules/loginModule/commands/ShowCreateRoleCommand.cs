/*
 * Shows the create-role window first, then disposes the login window, then runs base execution.
 */
using UnityEngine;
using teltabex.assistants.ui;
using teltabex.commands;
using teltabex.mvc;
using game.modules.mainModule.views.comp;
using game.modules.mainModule.views;
using teltabex.display;
using game.modules.loginModule.views;
/// <summary>
/// 类描述：显示创建角色界面命令
/// </summary>
namespace game.modules.loginModule.commands
{
	public class ShowCreateRoleCommand:WCommand
	{
		public ShowCreateRoleCommand()
		{
		}

        public override void execute(object param)
        {
            CreateRoleWindow window = mvcCharge.fetchView("CreateRoleWindow") as CreateRoleWindow;
            window.show(null); 
            LoginWindow loginView = mvcCharge.fetchView("LoginWindow") as LoginWindow;
            loginView.dispose();
            base.execute(param);
        }
    }
}
