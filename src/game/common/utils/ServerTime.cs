/*
 * Estimates server time in seconds from one sync: the synced server value plus local seconds
 * elapsed since then.
 */
using System;

 namespace game.common.utils
{
	public class ServerTime
	{
        static private int startServerTime;
        static private int startLocalTime;

        public static void setServerTime(int t)
        {
            startServerTime = t;
            startLocalTime = Utils.ConvertDateTimeInt(DateTime.Now);
        }

        /** 获取服务器时间 */
        public static int getServerTime()
        {
            int currLocalTime = Utils.ConvertDateTimeInt(DateTime.Now);
            // For example, a sync to 1000 at local 500 gives 1030 at local 530; before any sync it
            // returns local seconds.
            return startServerTime + currLocalTime - startLocalTime;
        }
	}
}
