using System;
using System.IO;
using System.Reflection;
using GameServer;
using Xunit;

// each game run spins the client's receiving thread: runs one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// One run of the game as the host starts it, in an AppDomain of its own (the game keeps its singletons in
	/// statics), against a stand-in server started in-process on free ports.
	/// </summary>
	public sealed class GameRun : IDisposable
	{
		public static readonly string Root = _root();
		public readonly Server server;
		private readonly AppDomain m_domain;
		private readonly GameDriver m_driver;
		private readonly bool m_bOwnServer;
		public string screen;
		/// <summary>The account last logged in.</summary>
		public string account;

		/// <param name="shared">a running server to play on; a new one (stopped with this run) by default</param>
		/// <param name="configHost">the config address the game is pointed at; the server's by default</param>
		public GameRun(Server shared = null, string configHost = null)
		{
			// Only a server this run made is started here and stopped in Dispose; a shared one is
			// left as it is.
			m_bOwnServer = shared == null;
			server = shared ?? new Server(Root);
			// Ports 0 let the server take free ones; HttpPort is read after the start.
			if (m_bOwnServer) server.Start(0, 0);
			// The same setup information lets the new domain load the game's assemblies from the
			// same base directory.
			m_domain = AppDomain.CreateDomain("game", null, AppDomain.CurrentDomain.SetupInformation);
			// GameDriver derives from MarshalByRefObject, so this is a proxy and every call runs
			// in the game's domain.
			m_driver = (GameDriver)m_domain.CreateInstanceAndUnwrap(typeof(GameDriver).Assembly.FullName, typeof(GameDriver).FullName);
			screen = m_driver.boot(configHost ?? "127.0.0.1:" + server.HttpPort, Root);
		}

		/// <summary>Types a host line (click, type, key, frames) and returns the screen after it.</summary>
		public string Do(string line)
		{
			// The screen is kept after every line for the assertions that follow.
			return screen = m_driver.execute(line);
		}

		/// <summary>Types the lines one after another.</summary>
		public string Do(params string[] lines)
		{
			foreach (string line in lines) Do(line);
			return screen;
		}

		/// <summary>A public field or property of a model, read through mvcCharge.fetchModel, as text.</summary>
		public string Model(string modelClass, string member)
		{
			return m_driver.model(modelClass, member);
		}

		/// <summary>A static field or property of a game class, as text.</summary>
		public string Static(string typeName, string member)
		{
			return m_driver.staticMember(typeName, member);
		}

		/// <summary>Runs frames until the screen shows text (a busy machine may be slow to answer), at most 3000 as BattleTests.Until.</summary>
		public string WaitFor(string text)
		{
			// Counts frames in steps of 100, so at most 30 calls; it returns even when the text
			// never comes.
			for (int n = 0; n < 3000 && !screen.Contains(text); n += 100) Do("frames 100");
			return screen;
		}

		/// <summary>A new T made in the game's domain, to call into the game there.</summary>
		public T In<T>() where T : MarshalByRefObject
		{
			// Each call makes a new instance.
			return (T)m_domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);
		}

		/// <summary>Closes the notice and logs in from the login window.</summary>
		public string Login(string account, string password = "pw123")
		{
			this.account = account;
			// The first bnOK closes the notice; the login window's own bnOK is named by its path.
			return Do("click bnOK", "type txtName " + account, "type txtPass " + password, "click LoginWindow/bnOK");
		}

		/// <summary>A new account's role in the main city.</summary>
		public static GameRun InMainCity(string account = "tester", string roleName = null, Server shared = null)
		{
			GameRun run = new GameRun(shared);
			run.Login(account);
			run.WaitFor("CreateRoleWindow");
			run.Do("type CreateRoleWindow/txtName " + (roleName ?? account + "角色"), "click BnStart");
			run.WaitFor("MainView");
			// WaitFor returns even on timeout, so the arrival is asserted here.
			Assert.Contains("MainView", run.screen);
			return run;
		}

		public void Dispose()
		{
			// Unloading the domain drops the game's statics, so the next run starts from nothing.
			AppDomain.Unload(m_domain);
			if (m_bOwnServer) server.Stop();
		}

		private static string _root()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "data/total.json"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			return dir;
		}
	}

	/// <summary>Lives in the game's AppDomain and drives the host there.</summary>
	public class GameDriver : MarshalByRefObject
	{
		public string boot(string configHost, string root)
		{
			// The environment and host settings are set before Boot so the game reads them at
			// start.
			Environment.SetEnvironmentVariable("GAME_CONFIG_HOST", configHost);
			Environment.SetEnvironmentVariable("GAME_RESOURCES", Path.Combine(root, "Resources"));
			Host.Program.FrameMs = 10;
			Host.Program.MaxSettle = 20;
			Host.Program.Boot();
			return Host.Program.Screen();
		}

		public string execute(string line)
		{
			string result = Host.Program.Execute(line);
			// Only a "no such object" result is kept, in front of the screen, so a missing target
			// shows in the assertions; other results are dropped.
			return (result.StartsWith("no such object") ? result : string.Empty) + Host.Program.Screen();
		}

		public string model(string modelClass, string member)
		{
			object model = teltabex.mvc.MVCCharge.Instance.fetchModel(modelClass);
			Type type = model.GetType();
			FieldInfo fi = type.GetField(member);
			// A field is tried first, then a property; a member that is neither throws.
			return Convert.ToString(fi != null ? fi.GetValue(model) : type.GetProperty(member).GetValue(model, null));
		}

		public string staticMember(string typeName, string member)
		{
			// Looks in the game's assembly first, then UnityEngine's.
			Type type = typeof(teltabex.mvc.MVCCharge).Assembly.GetType(typeName) ?? typeof(UnityEngine.Engine).Assembly.GetType(typeName);
			FieldInfo fi = type.GetField(member);
			return Convert.ToString(fi != null ? fi.GetValue(null) : type.GetProperty(member).GetValue(null, null));
		}

		/// <summary>
		/// An endless lease, as in GameCalls.
		/// </summary>
		public override object InitializeLifetimeService() { return null; }
	}
}
