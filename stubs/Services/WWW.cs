// Stand-in for UnityEngine.WWW (no Unity here): a real GET, done synchronously in the constructor (a new HttpClient each, so
// the proxy setting of the moment applies: HttpClient.DefaultProxy, by default from http_proxy).
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        readonly string mUrl;
        readonly byte[] mBytes = new byte[0];
        readonly string mError;

        /// <summary>Fetches the url at once, so as a coroutine yield it is already done.</summary>
        public WWW(string url)
        {
            mUrl = url;
            try
            {
                using(HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
                using(HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, new Uri(url))))
                using(MemoryStream body = new MemoryStream())
                {
                    response.Content.ReadAsStream().CopyTo(body);
                    mBytes = body.ToArray();
                    if(!response.IsSuccessStatusCode)
                    {
                        mError = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch(Exception e)
            {
                mError = e.Message;
            }
        }

        public string url
        {
            get { return mUrl; }
        }

        /// <summary>Null on success, else what went wrong ("404 Not Found", or the connection's error).</summary>
        public string error
        {
            get { return mError; }
        }

        public byte[] bytes
        {
            get { return mBytes; }
        }

        /// <summary>The body as UTF-8 text, without a byte order mark.</summary>
        public string text
        {
            get { return Encoding.UTF8.GetString(mBytes).TrimStart('\uFEFF'); }
        }
    }
}
