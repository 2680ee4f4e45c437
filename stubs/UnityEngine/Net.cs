// Stand-in for UnityEngine.WWW, WWWForm and JsonUtility: real HTTP (HttpClient) and real JSON (System.Text.Json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    // The request runs to completion in the constructor. Only this machine is reached: other hosts
    // answer with an error, as on a device with no route to them, and so does any host while the network is off.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        public string url { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public bool isDone { get; private set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            try
            {
                var uri = url.StartsWith("file://") ? null : new Uri(url);
                if (uri == null) bytes = File.ReadAllBytes("/" + url.Substring(7).TrimStart('/'));
                else if (!uri.IsLoopback) error = "Cannot resolve destination host";
                else if (Application.internetReachability == NetworkReachability.NotReachable) error = "Cannot connect to destination host";
                else
                {
                    var resp = form == null ? client.GetAsync(uri).Result : client.PostAsync(uri, new FormUrlEncodedContent(form.fields)).Result;
                    bytes = resp.Content.ReadAsByteArrayAsync().Result;
                    if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) { error = (e.InnerException ?? e).Message; }
            isDone = true;
        }

        public Texture2D textureNonReadable { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public void Dispose() { }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }
}
