/*
 * Covers the path from login to the main city: creating a role, logging in again, refused
 * passwords and names, a second login taking over the account, and reconnecting after a dropped
 * connection. Tests that need several clients share one Server started by hand and stopped in a
 * finally block. The others let GameRun make its own server.
 */
using GameServer;
using Xunit;

namespace Tests
{
	public class LoginTests
	{
		[Fact]
		public void ANewPlayerCreatesARoleWithARandomNameAndEntersTheMainCity()
		{
			using (GameRun run = new GameRun())
			{
				run.Login("newbie");
				Assert.Contains("CreateRoleWindow", run.screen);
				// Choosing sex2 and then randomizing shows the female warrior portrait; the
				// created Role's sex must then be 2.
				run.Do("click sex2", "click BnRandom");
				Assert.Contains("sprite item0: zhanshi_nv", run.screen);
				run.Do("click BnStart");
				Role role = run.server.accounts["newbie"].role;
				Assert.Equal(2, role.sex);
				Assert.Contains("MainView", run.screen);
				Assert.Contains("label txtName: " + role.nickName, run.screen);
				Assert.Contains("label txtLevel: LV." + role.level, run.screen);
			}
		}

		[Fact]
		public void AReturningPlayerLandsInTheMainCityAndAWrongPasswordIsRefused()
		{
			// One server outlives several GameRun clients, so the role made by the first client is
			// there for the later logins.
			Server server = new Server(GameRun.Root);
			server.Start(0, 0);
			try
			{
				// The empty using creates the account and its role, then disposes the client,
				// leaving only the server state.
				using (GameRun.InMainCity("returner", "归来者", server)) { }
				using (GameRun run = new GameRun(server))
				{
					// The second argument is the password, and "wrong" must be refused.
					run.Login("returner", "wrong");
					Assert.Contains("登录失败！", run.screen);
					Assert.Contains("密码错误", run.screen);
				}
				using (GameRun run = new GameRun(server))
				{
					run.Login("returner");
					Assert.Contains("MainView", run.screen);
					Assert.Contains("label txtName: 归来者", run.screen);
				}
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void AnEmptyOrTakenRoleNameIsRefused()
		{
			using (GameRun run = new GameRun())
			{
				// A role with this nickname is made directly on the server, so the name is taken.
				run.server.newRole("占用者", 1, 1, 1000001);
				run.Login("namer");
				// Starting with the name field empty is refused first. That message box is closed
				// before the taken name is typed.
				run.Do("click BnStart");
				Assert.Contains("角色名不能为空", run.screen);
				run.Do("click bnOK", "type CreateRoleWindow/txtName 占用者", "click BnStart");
				Assert.Contains("角色名已存在", run.screen);
				// Neither attempt may leave a role on the account.
				Assert.Null(run.server.accounts["namer"].role);
			}
		}

		[Fact]
		public void LoggingInElsewhereClosesTheOldConnectionWithTheNoticeAndTheOldClientLogsInAgain()
		{
			Server server = new Server(GameRun.Root);
			server.Start(0, 0);
			try
			{
				using (GameRun first = GameRun.InMainCity("twice", "双开者", server))
				using (GameRun second = new GameRun(server))
				{
					second.Login("twice");
					Assert.Contains("MainView", second.screen);
					// frames 10 lets the first client receive the notice sent when the second
					// client logs in.
					first.Do("frames 10");
					Assert.Contains("您的账号在别处登录", first.screen);
					Assert.Contains("label lblOK: 重新登录", first.screen);
					// Pressing re-login on the old client takes the account back and dismisses the
					// notice.
					first.Do("click bnOK");
					Assert.DoesNotContain("您的账号在别处登录", first.screen);
					Assert.Contains("MainView", first.screen);
					// Find returns only the first online session that has a role; that session
					// must belong to this account.
					Assert.Equal(server.accounts["twice"], server.online.Find(s => s.role != null).account);
				}
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void AfterTheConnectionDropsThePlayerReconnectsAndThePendingRequestIsSent()
		{
			using (GameRun run = GameRun.InMainCity("dropped"))
			{
				// Closes the server side of the session while the client still holds it open.
				run.server.online.Find(s => s.account.name == "dropped").close();
				// Two add-coin attempts, separated by frames 30, bring up the reconnect box.
				run.Do("click bnAddCoins", "click bnOK", "frames 30", "click bnAddCoins", "click bnOK");
				Assert.Contains("网络连接失败，请重新连接", run.screen);
				Assert.Contains("label lblOK: 重  连", run.screen);
				// Coins are read before reconnecting, so a rise afterwards shows the pending
				// request was sent.
				int coin = run.server.accounts["dropped"].role.coin;
				run.Do("click bnOK");
				Assert.Contains("MainView", run.screen);
				Assert.NotNull(run.server.online.Find(s => s.account.name == "dropped"));
				Assert.True(run.server.accounts["dropped"].role.coin > coin);
			}
		}

		[Fact]
		public void TheLoginGoesThroughUcSignInAndEscapeAsksTheSdkToExit()
		{
			using (GameRun run = GameRun.InMainCity("ucplayer"))
			{
				// The client's login id carries the uc- prefix from the sign-in path.
				Assert.StartsWith("uc-", run.Model("game.modules.platform.model.PlatformModel", "platUserLoginId"));
				Assert.Equal("False", run.Static("game.modules.platform.model.UCGameSdk", "exitRequested"));
				run.Do("key Escape");
				// Escape sets the static exitRequested flag, which is read in its string form.
				Assert.Equal("True", run.Static("game.modules.platform.model.UCGameSdk", "exitRequested"));
			}
		}
	}
}
