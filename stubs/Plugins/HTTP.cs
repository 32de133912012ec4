// Stands in for the HTTP library (HTTP.Request / HTTP.Response) and its JsonSerializer, over HttpClient and System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
    /// <summary>
    /// One HTTP request, sent on a background task with a shared HttpClient (which honours
    /// http_proxy); the callback runs on the main thread during a frame.
    /// </summary>
    public class Request
    {
        private static readonly HttpClient client = new HttpClient(
            new HttpClientHandler { AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate })
        { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        private static RequestRunner runner;

        private readonly string method;
        private readonly string uri;

        public Dictionary<string, string> headers = new Dictionary<string, string>();
        public byte[] Bytes;
        public float timeout = 30f;
        public bool useCache;
        public bool acceptGzip = true;
        public bool enableCookies = true;
        public int maximumRedirects = 10;

        public float Progress { get; private set; }
        public Response response { get; private set; }
        public Exception exception { get; set; }

        public Request(string method, string uri)
        {
            this.method = method;
            this.uri = uri;
        }

        public Request(string uri, WWWForm form) : this("POST", uri)
        {
            Bytes = form.data;
            foreach (KeyValuePair<string, string> header in form.headers)
            {
                headers[header.Key] = header.Value;
            }
        }

        /// <summary>
        /// Requests sent and not answered yet (the host waits for them).
        /// </summary>
        public static int Pending;

        public Coroutine Send(Action<Request> callback)
        {
            Interlocked.Increment(ref Pending);
            Task task = Task.Run(Run);
            if (runner == null)
            {
                GameObject go = new GameObject("HTTP.Request");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<RequestRunner>();
            }
            return runner.StartCoroutine(Finish(task, callback));
        }

        private IEnumerator Finish(Task task, Action<Request> callback)
        {
            while (!task.IsCompleted)
            {
                yield return null;
            }
            if (callback != null)
            {
                callback(this);
            }
        }

        private async Task Run()
        {
            try
            {
                using (CancellationTokenSource cancel = new CancellationTokenSource(TimeSpan.FromSeconds(timeout)))
                using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), uri))
                {
                    if (Bytes != null)
                    {
                        message.Content = new ByteArrayContent(Bytes);
                    }
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                        {
                            message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                    using (HttpResponseMessage answer = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                    using (Stream stream = await answer.Content.ReadAsStreamAsync(cancel.Token))
                    {
                        long total = answer.Content.Headers.ContentLength ?? 0;
                        MemoryStream body = new MemoryStream();
                        byte[] buffer = new byte[8192];
                        int read;
                        while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0)
                        {
                            body.Write(buffer, 0, read);
                            if (total > 0)
                            {
                                Progress = (float)body.Length / total;
                            }
                        }
                        response = new Response((int)answer.StatusCode, body.ToArray());
                    }
                }
            }
            catch (Exception e)
            {
                exception = e;
            }
            Progress = 1f;
            Interlocked.Decrement(ref Pending);
        }
    }

    /// <summary>
    /// Hidden object whose coroutines wait for the requests.
    /// </summary>
    internal sealed class RequestRunner : MonoBehaviour
    {
    }

    public class Response
    {
        public int status;
        private readonly byte[] bytes;

        internal Response(int status, byte[] bytes)
        {
            this.status = status;
            this.bytes = bytes;
        }

        public string Text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public UnityEngine.AssetBundleCreateRequest AssetBundleCreateRequest()
        {
            return UnityEngine.AssetBundle.LoadFromMemoryAsync(bytes);
        }
    }

    /// <summary>
    /// JSON text to and from objects; Decode&lt;Hashtable&gt; gives Hashtable / ArrayList trees of
    /// long, double, string, bool and null, or null when the text is not JSON.
    /// </summary>
    public static class JsonSerializer
    {
        public static string Encode(object obj)
        {
            return System.Text.Json.JsonSerializer.Serialize(obj);
        }

        public static T Decode<T>(string json)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    object value = ToObject(document.RootElement);
                    return value is T ? (T)value : default(T);
                }
            }
            catch (JsonException)
            {
                return default(T);
            }
        }

        private static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Hashtable table = new Hashtable();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        table[property.Name] = ToObject(property.Value);
                    }
                    return table;
                case JsonValueKind.Array:
                    ArrayList list = new ArrayList();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long number;
                    return element.TryGetInt64(out number) ? (object)number : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
