/*
 * Static helpers for display text and scroll panels: quality colours as hex strings and
 * colour-tagged text, panel scroll offsets, local seconds since 1970, a short number form and
 * time-duration strings.
 */
using System;
using UnityEngine;

namespace game.common.utils
{
	public class Utils
	{
        public Utils()
		{

		}


        /// <summary>
        /// Qualities 2 to 6 each map to a six-digit hex colour, with 5 and 6 sharing one; any other
        /// value falls back to the default.
        /// </summary>
        public static string getColorByQuality(int n)
        {
            string strColor;

            switch (n)
            {
                case 2:
                    strColor = "47e51c";
                    break;
                case 3:
                    strColor = "1c8ee5";
                    break;
                case 4:
                    strColor = "e51cd4";
                    break;
                case 5:
                case 6:
                    strColor = "e5761c";
                    break;
                default:
                    strColor = "ffffff";
                    break;
            }
            return strColor;
        }

        public static string getRichColorTextByQuality(string strSource, int qty)
        {
            string strColor = getColorByQuality(qty);
            // Wraps the text in [colour]...[-] tags so a rich-text label shows it in that colour.
            strColor = "[" + strColor + "]" + strSource + "[-]";
            return strColor;
        }

        /// <summary>
        /// Scrolls by moving the clip offset and shifting the transform the opposite way, so
        /// position plus offset stays fixed. For example, y 100, offset -20 and dPos -50 give
        /// offset -50 and y 130.
        /// </summary>
        public static void setScrollPanelPositon(UIPanel pan, float dPos, bool isV = true)
        {
            Vector2 newPos = pan.transform.localPosition;
            if (isV)
            {
                float yBase = newPos.y + pan.clipOffset.y;
                pan.clipOffset = new Vector2(pan.clipOffset.x, dPos);
                newPos.y = yBase - dPos;
                pan.transform.localPosition = newPos;
            }
            else
            {
                float xBase = newPos.x + pan.clipOffset.x;
                pan.clipOffset = new Vector2(dPos, pan.clipOffset.y);
                newPos.x = xBase - dPos;
                pan.transform.localPosition = newPos;
            }
        }

        public static float getScrollPanePosition(UIPanel pan, bool isV = true)
        {
            if (isV)
            {
                return pan.clipOffset.y;
            }
            return pan.clipOffset.x;
        }

        public static int ConvertDateTimeInt(System.DateTime time)
		{
			// The epoch is treated as UTC and converted to local time, so a local time minus it
			// gives seconds since the epoch; the int cast cuts off fractions.
			System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime ( new System.DateTime(1970, 1, 1)); 
			return (int)(time - startTime).TotalSeconds; 
		}

        /// <summary>
        /// prof 1 gets one label; every other value gets the other.
        /// </summary>
        public static string getAttackName(int prof)
        {
            if (prof == 1)
            {
                return "物攻";
            }
            return "魔攻";
        }

        public static string getShortNumber(int n)
        {
            string str;
            // Only values above 100000 are shortened, by dividing by 10000 with truncation: 123456
            // gives 12 followed by the unit character, while 100000 stays as it is.
            if (n > 100000)
            {
                n = n / 10000;
                str = n + "万";
            }
            else
            {
                str = n + "";
            }
            return str;
        }

        /// <summary>
        /// Zero-pads each part to two digits, and hours are not wrapped. For example, 3725 gives
        /// 01:02:05.
        /// </summary>
        public static string getTimeFormat(int t)
        {
            int h = t / 3600;
            int minTemp = (t - h * 3600);
            int m = minTemp / 60;
            int s = t % 60;

            string strH = h > 9 ? h + "" : "0" + h;
            string strM = m > 9 ? m + "" : "0" + m;
            string strS = s > 9 ? s + "" : "0" + s;

            return strH + ":" + strM + ":" + strS;
        }

        /// <summary>
        /// Days, hours within the day and minutes, without padding; seconds are dropped. For
        /// example, 90061 is 25 hours, giving 1 day and 1 hour, and the 61 s left give 1 minute.
        /// </summary>
        public static String getTimeDateFormat(int t)
        {
            //天
            int h = t / 3600;
            int d = h / 24;

            int minTemp = (t - h * 3600);
            int m = minTemp / 60;

            h = h % 24;

            String strDay = d + "天";
            String strH = h + "小时";
            String strM = m + "分钟";


            return strDay + strH + strM;
        }
    }
}
