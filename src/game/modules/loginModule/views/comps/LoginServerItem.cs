/*
 * List row for one server Hashtable, showing its "name" entry and tinting the label while
 * selected.
 */
using System.Collections;
using UnityEngine;
using teltabex.assistants.ui.comps;

//login item
namespace game.modules.loginModule.views.comps
{
	public class LoginServerItem:WListItem
	{
		public UILabel txtName;
		
		public LoginServerItem () :base() {  }

		//selecte
		public override bool selected 
		{
			get { return base.selected;}
			set 
			{
				base.selected = value;
				//selecte item change txt'color
				if(value)
				{
					// Selected rows turn cyan (0,1,1); unselected rows return to white.
					txtName.color = new Color(0,1,1);
				}
				else
				{
					txtName.color = new Color(1,1,1);
				}
			}
		}
		
		//update Ui
		protected override void _updateUI (object objParam)
		{
			base._updateUI (objParam);
			Hashtable server = (Hashtable)objParam;
			txtName.text = server["name"]+string.Empty;
		}

	}

}
