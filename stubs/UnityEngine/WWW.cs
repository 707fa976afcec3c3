// Stand-in for the Unity engine: a web request. It only reaches this machine: with http_proxy
// naming a server here, the GET goes through it; otherwise it fails at once, as on a phone that
// is offline.
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        Task<string> request;
        string url, failure;
        bool reported;

        public WWW(string url)
        {
            this.url = url;
            System.Uri proxy;
            string setting = System.Environment.GetEnvironmentVariable("http_proxy");
            if (!System.Uri.TryCreate(setting ?? "", System.UriKind.Absolute, out proxy) || !IsThisMachine(proxy.Host))
            {
                failure = "no network";
                return;
            }
            HttpClient client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(proxy), UseProxy = true });
            request = client.GetStringAsync(url);
        }

        static bool IsThisMachine(string host)
        {
            IPAddress address;
            return host == "localhost" || (IPAddress.TryParse(host.Trim('[', ']'), out address) && IPAddress.IsLoopback(address));
        }

        // The outcome is printed once, when the game first sees it.
        public bool isDone
        {
            get
            {
                bool done = request == null || request.IsCompleted;
                if (done && !reported) System.Console.WriteLine("www " + url + (error != null ? " failed: " + error : " answered: " + text));
                reported |= done;
                return done;
            }
        }

        public string error
        {
            get
            {
                if (request != null && request.IsFaulted) return request.Exception.GetBaseException().Message;
                return failure;
            }
        }

        public string text { get { return request != null && request.IsCompletedSuccessfully ? request.Result : ""; } }
    }
}
