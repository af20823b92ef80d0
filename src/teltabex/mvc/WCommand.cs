/*
 * Base command run by MVCCharge.sendCommand. Its execute removes the command from the charge's
 * list, so overrides should call base.execute. Its own sendCommand lets a command chain further
 * commands.
 */
using System;

namespace teltabex.mvc
{
    public class WCommand
    {
        public WCommand() {
        }

        public MVCCharge mvcCharge
        {
            get
            {
                return MVCCharge.Instance;
            }
        } 

        public virtual void execute(System.Object param)
        {
            MVCCharge.Instance.deleteCommand(this);
        }

        public void sendCommand<T>(System.Object objParam) where T : WCommand, new()
        {
            MVCCharge.Instance.sendCommand<T>(objParam);
        }
    }
}
