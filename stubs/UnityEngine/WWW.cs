// Stand-in for the engine's WWW download: a real HTTP GET of the address, started at once and
// finished on a background task, through the proxy named by the http_proxy environment variable
// (none when it is unset). A coroutine waits on it while isDone is false.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        volatile bool done;
        string failure;
        byte[] body;

        public WWW(string url)
        {
            Task.Run(() => Get(url));
        }

        async Task Get(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            try
            {
                var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
                if (handler.UseProxy) handler.Proxy = new WebProxy(proxy.Contains("://") ? proxy : "http://" + proxy);
                using (var client = new HttpClient(handler))
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    body = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }

        public bool isDone { get { return done; } }

        /// <summary>Null when the download succeeded, else what went wrong.</summary>
        public string error { get { return done ? failure : null; } }

        public string text { get { return done && body != null ? Encoding.UTF8.GetString(body).TrimStart('\uFEFF') : ""; } }
    }
}
