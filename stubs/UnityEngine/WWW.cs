// Stand-in for the game engine's web requests (UnityEngine.WWW and WWWForm): a real HTTP request
// made with .NET's HttpClient; the coroutine that yields it goes on once it has ended.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        public readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<string> request;

        public WWW(string url)
        {
            request = Send(client.GetAsync(url));
        }

        public WWW(string url, WWWForm form)
        {
            request = Send(client.PostAsync(url, new FormUrlEncodedContent(form.fields)));
        }

        static async Task<string> Send(Task<HttpResponseMessage> sending)
        {
            HttpResponseMessage response = await sending;
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        public bool isDone { get { return request.IsCompleted; } }
        public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
        public string error { get { return request.IsFaulted ? request.Exception.InnerException.Message : null; } }
    }
}
