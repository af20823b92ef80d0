/*
 * Two commands pass their parameter to an arena window. The first sends ranking data to
 * "PalaistraListWindow" and the second sends arena info to "PalaistraWindow". Each skips its
 * window when hasView reports it absent.
 */
using teltabex.mvc;
using game.modules.palaistra.views;
namespace game.modules.palaistra.commands
{
	public class RefreshPaihangbangCommand : WCommand
	{
		public RefreshPaihangbangCommand ()
		{
		}
		public override void execute(object param)
		{
			if(mvcCharge.hasView("PalaistraListWindow"))
			{
				PalaistraListWindow listWindow = mvcCharge.fetchView("PalaistraListWindow") as PalaistraListWindow;
				listWindow.Refresh(param);
			}
			base.execute(param);
		}
	}
}

public class RefreshPalaistraWindowCommand : WCommand
{
	public RefreshPalaistraWindowCommand ()
	{
	}
	public override void execute (object param)
	{
		if(mvcCharge.hasView("PalaistraWindow"))
		{
			PalaistraWindow wd = mvcCharge.fetchView("PalaistraWindow") as PalaistraWindow;
			wd.Refresh(param);
		}		
		base.execute (param);
	}
}
