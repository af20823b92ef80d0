/*
 * Pairs two DateTime values; nothing here checks that start comes before end.
 */
using System;

namespace teltabex.assistant.manager
{
	/// <summary>
	/// 世界boss的一段开放时间（CWorldEvents表的startTime/endTime）
	/// </summary>
	public class WorldBossOpenDate
	{
		public DateTime start;
		public DateTime end;
	}
}
