/*
 * Checks the first screen: the server list and notice when the config server answers, and the
 * retry box when it can't be reached.
 */
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void TheStartShowsTheReleaseServersAndTheNotice()
		{
			using (GameRun run = new GameRun())
			{
				Assert.Contains("LoginWindow", run.screen);
				Assert.Contains("一区 龙腾四海", run.screen);
				Assert.Contains("二区 群雄逐鹿", run.screen);
				// Test servers must not be listed.
				Assert.DoesNotContain("测试服", run.screen);
				Assert.Contains("欢迎来到龙腾世界", run.screen);
				run.Do("click bnOK");
				Assert.DoesNotContain("SystemNoticeWindow", run.screen);
				Assert.Contains("LoginWindow", run.screen);
			}
		}

		[Fact]
		public void WithTheConfigServerDownTheRetryMessageBoxAppears()
		{
			// Nothing is expected to listen on loopback port 1, so the config fetch fails.
			using (GameRun run = new GameRun(configHost: "127.0.0.1:1"))
			{
				Assert.Contains("通信失败,是否重试？", run.screen);
				Assert.DoesNotContain("LoginWindow", run.screen);
			}
		}
	}
}
