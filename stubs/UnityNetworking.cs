// Stand-in for Unity's web requests (Unity can't be had here and is not rebuilt): a form is sent as
// a real HTTP POST in the background, and the coroutine that yields the request waits until it is done.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        internal string Body => string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)));
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;
        public override bool isDone => task.IsCompleted;
    }

    public class UnityWebRequest
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        /// <summary>
        /// A request here gives up after 30 seconds and ends as a ConnectionError, while Unity's
        /// UnityWebRequest applies no timeout unless its timeout property is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
        static readonly List<Task> underWay = new List<Task>();
        string url, body;

        public string error { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string uri, WWWForm form) => new UnityWebRequest { url = uri, body = form.Body };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var task = Send();
            lock (underWay) underWay.Add(task);
            return new UnityWebRequestAsyncOperation { task = task };
        }

        async Task Send()
        {
            try
            {
                var content = new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded");
                using (var response = await client.PostAsync(url, content).ConfigureAwait(false))
                {
                    downloadHandler.text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (response.IsSuccessStatusCode) result = Result.Success;
                    else
                    {
                        error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                        result = Result.ProtocolError;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.InnerException?.Message ?? e.Message;
                result = Result.ConnectionError;
            }
        }

        /// <summary>For stepped runs: blocks until the requests under way are done.</summary>
        internal static void WaitForAll()
        {
            Task[] tasks;
            lock (underWay) { tasks = underWay.ToArray(); underWay.Clear(); }
            Task.WaitAll(tasks);
        }
    }
}
