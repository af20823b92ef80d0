/*
 * Command-name constants passed as cmd to HTTPSevice.send; requestLogin matches the simulated
 * UserLogin cell.
 */
namespace game.service.protocols
{
    public class HTTPCommands
    {
        // debug 测试心跳用的.
        public const string heartbeat = "Heartbeat";
        public const string requestLogin = "UserLogin";
        //渠道登录接口
        public const string platformLogin = "PlatformLogin";
    }
}
