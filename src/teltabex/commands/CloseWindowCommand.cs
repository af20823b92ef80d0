/*
 * Hides the window registered under the prefab name passed as param, if one exists, then runs the
 * base execute.
 */
using teltabex.mvc;

namespace teltabex.commands
{
	public class CloseWindowCommand:WCommand
	{
		public CloseWindowCommand ()
		{
		}
		public override void execute (object param)
		{
			string prefabName=(string)param;
			if (mvcCharge.hasView (prefabName)) 
			{
				WWindow win=(WWindow)mvcCharge.fetchView(prefabName);
				win.hide ();
			}

			base.execute (param);
		}

	}
}
