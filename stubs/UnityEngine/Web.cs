// Part of the Unity engine stand-in: WWW (file:// and http:// through HttpClient), WWWForm, asset bundles, Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// A download; yielded, it waits until done.
    /// </summary>
    public sealed class WWW
    {
        private static HttpClient client;
        private readonly Task<byte[]> task;
        private byte[] data;
        private string failure;

        /// <summary>
        /// Downloads started and not done yet (the host waits for them); one leaves the count only
        /// once isDone is true.
        /// </summary>
        public static int Pending;

        /// <summary>
        /// Unity's WWW also has constructors that post a WWWForm, or raw bytes with headers; here
        /// the only request is a GET by URL.
        /// </summary>
        public WWW(string url)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = url.Substring(7);
                bool found = File.Exists(path);
                failure = found ? null : "Couldn't open file " + path;
                task = Task.FromResult(found ? File.ReadAllBytes(path) : null);
                return;
            }
            if (client == null)
            {
                client = new HttpClient();
            }
            Interlocked.Increment(ref Pending);
            task = Fetch(url);
            task.ContinueWith(done => Interlocked.Decrement(ref Pending));
        }

        private async Task<byte[]> Fetch(string url)
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false);
                byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                return body;
            }
            catch (Exception e)
            {
                failure = e.Message;
                return null;
            }
        }

        public bool isDone { get { return task.IsCompleted; } }

        public string error { get { return isDone ? failure : null; } }

        public byte[] bytes
        {
            get
            {
                if (data == null && isDone)
                {
                    data = task.Result ?? new byte[0];
                }
                return data ?? new byte[0];
            }
        }

        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

        /// <summary>
        /// A new texture of the downloaded image (8x8 when it is no image).
        /// </summary>
        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(8, 8);
                LoadImageIntoTexture(tex);
                return tex;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            tex.LoadImage(bytes);
        }
    }

    /// <summary>
    /// Form fields; url-encoded, or multipart once it holds binary data.
    /// </summary>
    public sealed class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>>();
        private readonly string boundary = Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        /// <summary>
        /// Unity's AddBinaryData also takes an optional file name and MIME type; here neither can
        /// be given, so every part is named after its field and sent as application/octet-stream.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents)
        {
            files.Add(new KeyValuePair<string, byte[]>(fieldName, contents));
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + boundary + "\"";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                if (files.Count == 0)
                {
                    List<string> pairs = new List<string>();
                    foreach (KeyValuePair<string, string> f in fields)
                    {
                        pairs.Add(Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? ""));
                    }
                    return Encoding.UTF8.GetBytes(string.Join("&", pairs));
                }
                MemoryStream body = new MemoryStream();
                foreach (KeyValuePair<string, string> f in fields)
                {
                    Write(body, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n" + f.Value + "\r\n");
                }
                foreach (KeyValuePair<string, byte[]> f in files)
                {
                    Write(body, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"; filename=\"" + f.Key + ".dat\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                    body.Write(f.Value, 0, f.Value.Length);
                    Write(body, "\r\n");
                }
                Write(body, "--" + boundary + "--\r\n");
                return body.ToArray();
            }
        }

        private static void Write(MemoryStream stream, string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text);
            stream.Write(b, 0, b.Length);
        }
    }

    public sealed class AssetBundle : Object
    {
        private AssetBundle()
        {
        }

        /// <summary>
        /// A bundle from downloaded bytes (its objects come from Resources here).
        /// </summary>
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            // binary is never read, so any bytes, even empty ones, give a bundle; Unity parses the
            // data and leaves assetBundle null when it is no asset bundle.
            AssetBundleCreateRequest request = new AssetBundleCreateRequest();
            request.assetBundle = new AssetBundle();
            return request;
        }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public sealed class Caching
    {
        /// <summary>
        /// Nothing is deleted here and the answer is always true; Unity's CleanCache removes the
        /// cached asset bundles and gives false when it cannot.
        /// </summary>
        public static bool CleanCache()
        {
            return true;
        }
    }
}
