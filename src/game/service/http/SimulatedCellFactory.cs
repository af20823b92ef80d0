/*
 * Maps a command name to a simulated cell for HTTPSevice test mode. Only "UserLogin" is
 * recognised; any other command yields null.
 */
using game.service.http.testCell;

namespace game.service.http
{
    public class SimulatedCellFactory
    {
        
        public static BaseSimulatedCell create(string cmd, object param, HTTPSevice.HTTPCallBackDelegate funCallBack, string loadingType, uint nTestDelay)
        {
            switch (cmd)
            {
                case "UserLogin":
                    return new LoginTestCell(cmd, param, funCallBack, loadingType, nTestDelay);
                default:
                    return null;
            }
        }
    }
}
