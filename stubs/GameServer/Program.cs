// Starts the stand-in game server: mono stubs/GameServer/bin/GameServer.exe [httpPort tcpPort]
using System;
using System.IO;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "data/total.json"))) root = Path.GetDirectoryName(root.TrimEnd('/', '\\'));
			Server server = new Server(root);
			server.Start(args.Length > 0 ? int.Parse(args[0]) : 8080, args.Length > 1 ? int.Parse(args[1]) : 8081);
			Console.WriteLine("GameServer: http on 127.0.0.1:" + server.HttpPort + ", game on 127.0.0.1:" + server.TcpPort + "; Ctrl+C stops it");
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}
	}
}
