// Stand-in for the Unity engine: WWW and WWWForm as real HTTP (HttpClient). The setting GAME_SERVER
// (e.g. http://127.0.0.1:8085) replaces scheme, host and port of every URL; path and query are kept.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW
    {
        /// <summary>
        /// Requests fail after five seconds, whether connecting or in all, and any system proxy is
        /// ignored; Unity's WWW sets no time limit of its own.
        /// </summary>
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler
        {
            UseProxy = false,
            ConnectTimeout = TimeSpan.FromSeconds(5)
        }) { Timeout = TimeSpan.FromSeconds(5) };

        readonly Task request;
        string responseText = "";
        string responseError;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = Redirect(url);
            request = Run(this.url, form);
        }

        internal string url { get; private set; }
        public bool isDone { get { return request.IsCompleted; } }
        public string error { get { return isDone ? responseError : null; } }
        public string text { get { return isDone ? responseText : ""; } }

        async Task Run(string target, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = form == null
                    ? await client.GetAsync(target).ConfigureAwait(false)
                    : await client.PostAsync(target, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (response.IsSuccessStatusCode) responseText = body;
                else responseError = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                responseError = e is TaskCanceledException ? "timed out" : e.Message;
            }
        }

        static string Redirect(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            Uri target, host;
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out target)
                || !Uri.TryCreate(server, UriKind.Absolute, out host)) return url;
            UriBuilder b = new UriBuilder(target) { Scheme = host.Scheme, Host = host.Host, Port = host.Port };
            return b.Uri.AbsoluteUri;
        }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }
    }
}
