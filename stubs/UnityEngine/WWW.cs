// Stand-in for UnityEngine's WWW and WWWForm: real HTTP (1.0, over a socket) on a background thread; done at a frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        internal volatile bool ready;
        bool done;
        byte[] data;
        string err;
        public string url { get; private set; }

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            var post = form == null ? null : form.data;
            lock (Engine.requests) Engine.requests.Add(this);
            new Thread(() => Fetch(post)) { IsBackground = true }.Start();
        }

        // HTTP/1.0 over a blocking socket on a thread of its own, not System.Net on the thread pool: in the tests' long runs
        // of game AppDomains a request on the pool at times never finished (the game stayed on its loading cover)
        void Fetch(byte[] post)
        {
            try
            {
                var uri = new Uri(url);
                using (var client = new TcpClient(uri.Host, uri.Port))
                {
                    client.ReceiveTimeout = client.SendTimeout = 20000;
                    var s = client.GetStream();
                    var head = Encoding.ASCII.GetBytes((post == null ? "GET " : "POST ") + uri.PathAndQuery + " HTTP/1.0\r\nHost: " + uri.Authority
                        + (post == null ? "" : "\r\nContent-Type: application/x-www-form-urlencoded\r\nContent-Length: " + post.Length) + "\r\n\r\n");
                    s.Write(head, 0, head.Length);
                    if (post != null) s.Write(post, 0, post.Length);
                    var ms = new MemoryStream();
                    s.CopyTo(ms);
                    var all = ms.ToArray();
                    int end = 0;
                    while (end + 3 < all.Length && !(all[end] == 13 && all[end + 1] == 10 && all[end + 2] == 13 && all[end + 3] == 10)) end++;
                    var status = Encoding.ASCII.GetString(all, 0, end).Split('\r')[0].Split(new[] { ' ' }, 2);
                    if (status.Length < 2 || !status[1].StartsWith("200")) err = status.Length < 2 ? "bad response" : status[1];
                    else data = all.Skip(end + 4).ToArray();
                }
            }
            catch (Exception e) { err = e.Message; }
            ready = true;
        }

        internal void Publish() { done = true; }
        public bool isDone { get { return done; } }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
        public string text
        {
            get
            {
                var b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        /// <summary>
        /// Dispose is empty, so the background thread keeps downloading; in Unity, disposing a WWW
        /// aborts the request and releases its data.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value)))); }
        }
    }
}
