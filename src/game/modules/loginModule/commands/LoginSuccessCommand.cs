/*
 * Command run after a successful login: it disposes the login window, then shows the create-role
 * window. base.execute runs last.
 */
using teltabex.mvc;
using game.modules.mainModule.views.comp;
using teltabex.commands;
using game.service.data;
using teltabex.vo;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.common.utils;
using game.modules.loginModule.views;
using game.modules.mainModule.views;
using game.modules.mainModule.commands;
using teltabex.components;
using UnityEngine;
using game.modules.loginModule.models;
using teltabex.assistants.ui;
using game.modules.task.models;
using game.modules.task.models.vo;
/// <summary>
/// 类描述：首先关闭登陆界面，然后显示创建角色界面
/// </summary>
namespace game.modules.loginModule.commands
{
    public class LoginSuccessCommand : WCommand
    {
        public LoginSuccessCommand()
        {
        }

        public override void execute(object param)
        {
            // 关闭登陆界面
            LoginWindow loginView = mvcCharge.fetchView("LoginWindow") as LoginWindow;
            // The login view is disposed before the create-role view is shown.
            loginView.dispose();

            // 打开创建角色界面

            CreateRoleWindow window = mvcCharge.fetchView("CreateRoleWindow") as CreateRoleWindow;
            window.show(null); 

            base.execute(param);
        }
    }
}
