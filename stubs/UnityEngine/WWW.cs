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
        string failure;

        public WWW(string url)
        {
            System.Uri proxy;
            string setting = System.Environment.GetEnvironmentVariable("http_proxy");
            if (!System.Uri.TryCreate(setting ?? "", System.UriKind.Absolute, out proxy) || !IsThisMachine(proxy.Host))
            {
                failure = "no network";
                System.Console.WriteLine("www " + url + " failed: " + failure);
                return;
            }
            HttpClient client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(proxy), UseProxy = true });
            request = client.GetStringAsync(url).ContinueWith(t =>
            {
                System.Console.WriteLine("www " + url + (t.IsFaulted ? " failed: " + t.Exception.GetBaseException().Message : " answered: " + t.Result));
                return t.Result;
            });
        }

        static bool IsThisMachine(string host)
        {
            IPAddress address;
            return host == "localhost" || (IPAddress.TryParse(host.Trim('[', ']'), out address) && IPAddress.IsLoopback(address));
        }

        public bool isDone { get { return request == null || request.IsCompleted; } }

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
