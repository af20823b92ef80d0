// Stand-in for the game's servers on 127.0.0.1: the web server (config.json, total.bin, steupclient)
// and the game server speaking the client's TCP protocol (17-byte header, big-endian ints, protobuf
// body, the client's own protocol classes). State is in memory; every request gets the reply its
// callback reads, computed from that state and the request.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using game.service.http;
using game.service.socket;

namespace GameServer
{
	public partial class Server
	{
		public int HttpPort { get; private set; }
		public int TcpPort { get; private set; }
		/// <summary>config tables (data/total.json) as the client decodes them</summary>
		public readonly Hashtable tables;
		private readonly string m_root;
		private readonly Hashtable m_seed;
		private readonly Dictionary<int, Action<Session, MemoryStream>> m_handlers = new Dictionary<int, Action<Session, MemoryStream>>();
		private readonly List<Session> m_sessions = new List<Session>();
		private TcpListener m_http, m_tcp;
		private volatile bool m_bRunning;

		/// <param name="root">the project's root folder, holding data/ and stubs/GameServer/seed.json</param>
		public Server(string root)
		{
			m_root = root;
			tables = (Hashtable)WJson.jsonDecode(File.ReadAllText(Path.Combine(root, "data/total.json")));
			m_seed = (Hashtable)WJson.jsonDecode(File.ReadAllText(Path.Combine(root, "stubs/GameServer/seed.json")));
			foreach (System.Reflection.MethodInfo mi in GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
				if (mi.Name.StartsWith("_register")) mi.Invoke(this, null);
		}

		/// <summary>Starts listening on 127.0.0.1; a port of 0 takes a free one.</summary>
		public void Start(int httpPort, int tcpPort)
		{
			m_bRunning = true;
			m_http = new TcpListener(IPAddress.Loopback, httpPort);
			m_http.Start();
			HttpPort = ((IPEndPoint)m_http.LocalEndpoint).Port;
			m_tcp = new TcpListener(IPAddress.Loopback, tcpPort);
			m_tcp.Start();
			TcpPort = ((IPEndPoint)m_tcp.LocalEndpoint).Port;
			_thread(() => _accept(m_http, _serveHttp));
			_thread(() => _accept(m_tcp, c => new Session(this, c).run()));
		}

		public void Stop()
		{
			m_bRunning = false;
			m_http.Stop();
			m_tcp.Stop();
			lock (m_sessions)
				foreach (Session s in m_sessions.ToArray()) s.close();
		}

		private static void _thread(ThreadStart fun)
		{
			Thread t = new Thread(fun);
			t.IsBackground = true;
			t.Start();
		}

		private void _accept(TcpListener listener, Action<TcpClient> serve)
		{
			while (m_bRunning)
			{
				TcpClient client;
				try { client = listener.AcceptTcpClient(); }
				catch (SocketException) { return; }
				catch (ObjectDisposedException) { return; }
				_thread(() => serve(client));
			}
		}

		// ---- web server ----
		private void _serveHttp(TcpClient client)
		{
			using (client)
			{
				NetworkStream ns = client.GetStream();
				StreamReader reader = new StreamReader(ns, Encoding.ASCII);
				string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
				int length = 0;
				for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
					if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
				if (length > 0) reader.ReadBlock(new char[length], 0, length);
				string path = request.Length > 1 ? request[1].Split('?')[0] : "/";
				byte[] body;
				string status = "200 OK";
				if (path == "/config.json") body = Encoding.UTF8.GetBytes(_config());
				else if (path == "/total.bin") body = _zlib(File.ReadAllBytes(Path.Combine(m_root, "data/total.json")));
				else if (path == "/steupclient") body = Encoding.UTF8.GetBytes("ok");
				else { status = "404 Not Found"; body = Encoding.UTF8.GetBytes("not found"); }
				byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
				ns.Write(head, 0, head.Length);
				ns.Write(body, 0, body.Length);
			}
		}

		/// <summary>data/config.json with the servers on this machine pointed at the ports this server listens on</summary>
		private string _config()
		{
			Hashtable config = (Hashtable)WJson.jsonDecode(File.ReadAllText(Path.Combine(m_root, "data/config.json")));
			foreach (string list in new[] { "testServers", "releaseServers" })
				foreach (Hashtable server in (ArrayList)config[list])
					if (server["ip"].ToString() == "127.0.0.1")
					{
						server["port"] = TcpPort;
						server["web_port"] = HttpPort;
					}
			return WJson.jsonEncode(config);
		}

		/// <summary>zlib format: 2-byte header, deflate data, adler-32 of the data</summary>
		private static byte[] _zlib(byte[] data)
		{
			MemoryStream ms = new MemoryStream();
			ms.WriteByte(0x78);
			ms.WriteByte(0x9C);
			using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Compress, true))
				ds.Write(data, 0, data.Length);
			uint a = 1, b = 0;
			foreach (byte x in data) { a = (a + x) % 65521; b = (b + a) % 65521; }
			uint adler = (b << 16) | a;
			for (int i = 3; i >= 0; i--) ms.WriteByte((byte)(adler >> (8 * i)));
			return ms.ToArray();
		}

		// ---- game server ----
		/// <summary>Registers the handler of a request: its body is read as TReq.</summary>
		protected void on<TReq>(int cmd, Action<Session, TReq> handler)
		{
			m_handlers[cmd] = (s, body) => handler(s, (TReq)new GameProtocols().Deserialize(body, null, typeof(TReq)));
		}

		internal void dispatch(Session session, int cmd, MemoryStream body)
		{
			Action<Session, MemoryStream> handler;
			if (!m_handlers.TryGetValue(cmd, out handler))
			{
				Console.Error.WriteLine("GameServer: no handler for command " + cmd);
				return;
			}
			lock (this)
				handler(session, body);
		}

		internal void addSession(Session s) { lock (m_sessions) m_sessions.Add(s); }
		internal void removeSession(Session s) { lock (m_sessions) m_sessions.Remove(s); }

		/// <summary>The sessions whose role is in the game.</summary>
		public List<Session> online
		{
			get { lock (m_sessions) return m_sessions.FindAll(s => s.role != null); }
		}
	}

	/// <summary>One client connection.</summary>
	public class Session
	{
		private static readonly byte[] HEAD = { 0x4E, 0x25, 0x26, 0x30, 0x9 };
		private readonly Server m_server;
		private readonly TcpClient m_client;
		private readonly NetworkStream m_stream;
		public Account account;
		public Role role;

		public Session(Server server, TcpClient client)
		{
			m_server = server;
			m_client = client;
			m_stream = client.GetStream();
		}

		internal void run()
		{
			m_server.addSession(this);
			try
			{
				byte[] head = new byte[17];
				while (_read(head))
				{
					byte[] body = new byte[_int(head, 9) - 4];
					if (!_read(body)) break;
					m_server.dispatch(this, _int(head, 13), new MemoryStream(body));
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			finally
			{
				m_server.removeSession(this);
				m_client.Close();
			}
		}

		private bool _read(byte[] buffer)
		{
			for (int n = 0, r; n < buffer.Length; n += r)
				if ((r = m_stream.Read(buffer, n, buffer.Length - n)) <= 0) return false;
			return true;
		}

		private static int _int(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }

		/// <summary>Sends a message of command cmd to this client.</summary>
		public void send(int cmd, object msg)
		{
			MemoryStream ms = new MemoryStream();
			new GameProtocols().Serialize(ms, msg);
			byte[] body = ms.ToArray();
			byte[] packet = new byte[17 + body.Length];
			HEAD.CopyTo(packet, 0);
			_put(packet, 9, body.Length + 4);
			_put(packet, 13, cmd);
			body.CopyTo(packet, 17);
			lock (this)
			{
				try { m_stream.Write(packet, 0, packet.Length); }
				catch (IOException) { }
				catch (ObjectDisposedException) { }
			}
		}

		private static void _put(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

		public void close() { m_client.Close(); }
	}
}
