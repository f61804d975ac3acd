// Stand-in for the engine's web requests (UnityEngine.WWW, WWWForm): real HTTP GET and POST on a background task.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    // Done when the response has been read; text is "" and error set when the request fails.
    public class WWW : CustomYieldInstruction
    {
        private static readonly object gate = new object();
        private static HttpClient client;
        private static string clientProxy;

        private volatile bool done;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            HttpClient http = Client;
            Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage response = form == null
                        ? await http.GetAsync(url)
                        : await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    if (response.IsSuccessStatusCode)
                    {
                        bytes = body;
                        text = Encoding.UTF8.GetString(body);
                    }
                    else
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                done = true;
            });
        }

        // One client, made again when EngineHost.HttpProxy has changed.
        private static HttpClient Client
        {
            get
            {
                lock (gate)
                {
                    string proxy = EngineHost.HttpProxy;
                    if (client == null || clientProxy != proxy)
                    {
                        var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
                        if (handler.UseProxy)
                        {
                            handler.Proxy = new WebProxy(proxy);
                        }
                        client = new HttpClient(handler);
                        clientProxy = proxy;
                    }
                    return client;
                }
            }
        }

        public string url { get; }
        public bool isDone => done;
        public override bool keepWaiting => !done;
        public string text { get; private set; } = "";
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }

        // A texture sized from the PNG header of the body, or null when the body is not a PNG.
        public Texture2D texture
        {
            // Only a PNG gives a texture, sized from its header and holding no pixels; Unity also
            // decodes JPG and, for data that is not an image, gives a small question-mark texture
            // rather than null.
            get
            {
                byte[] b = bytes;
                byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
                if (!done || b.Length < 24 || Encoding.ASCII.GetString(b, 12, 4) != "IHDR")
                {
                    return null;
                }
                for (int i = 0; i < sig.Length; i++)
                {
                    if (b[i] != sig[i])
                    {
                        return null;
                    }
                }
                return new Texture2D(BigEndian(b, 16), BigEndian(b, 20));
            }
        }

        private static int BigEndian(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
    }
}
