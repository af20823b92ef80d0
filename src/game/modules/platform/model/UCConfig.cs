/*
 * Process-wide mutable settings. Every field is public and static, so any code can change them,
 * and each holds its initializer value until then.
 */
namespace game.modules.platform.model
{
    /// <summary>
    /// UC平台接入参数
    /// </summary>
    public static class UCConfig
    {
        public static bool debugMode = false;
        public static int logLevel = 0;
        public static int cpid = 0;
        public static int gameid = 0;
        public static int serverid = 0;
        public static string servername = string.Empty;
        public static bool enablePayHistory = true;
        public static bool enableLogout = true;
        public static bool logined = false;
    }
}
