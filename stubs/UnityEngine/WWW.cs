// Stand-in for UnityEngine's WWW and WWWForm: real HTTP through System.Net on a background thread; done at a frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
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
            ThreadPool.QueueUserWorkItem(_ => Fetch(post));
        }

        void Fetch(byte[] post)
        {
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(url);
                req.Proxy = null; req.Timeout = 20000;
                if (post != null)
                {
                    req.Method = "POST"; req.ContentType = "application/x-www-form-urlencoded";
                    using (var s = req.GetRequestStream()) s.Write(post, 0, post.Length);
                }
                using (var resp = req.GetResponse())
                using (var s = resp.GetResponseStream())
                using (var ms = new MemoryStream()) { s.CopyTo(ms); data = ms.ToArray(); }
            }
            catch (WebException e)
            {
                var r = e.Response as HttpWebResponse;
                err = r != null ? (int)r.StatusCode + " " + r.StatusDescription : e.Message;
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
