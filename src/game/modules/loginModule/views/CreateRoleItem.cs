/*
 * Role portrait whose UISprite shows the male sprite name for sex 1 and the female one for any
 * other value; CreateRoleWindow sets it on objects item0 to item2.
 */
using UnityEngine;
using teltabex.display;
using teltabex.mvc;
using teltabex.assistants.ui;
using game.modules.loginModule.models;

namespace game.modules.loginModule.views
{
	//create role item
	public class CreateRoleItem:DisplayObject
	{
		public string male;
		public string female;

		
		public CreateRoleItem ():base()  {  }

		//1,male;2,female
		public void setSex(int sex)
		{
			UISprite m_sprite = gameObject.GetComponent<UISprite>();
			if(sex == 1)
			{
				m_sprite.spriteName = male;
			}else{
				m_sprite.spriteName = female;
			}
		}
	}

}
