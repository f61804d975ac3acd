/*
 * Exercises the game's HTTP client and cross-promotion ad manager against a small HTTP server that
 * each test starts on a loopback port. Host accepts connections on a background loop and records
 * each request it reads as method, target and body in Requests. It replies with whatever bytes its
 * answer delegate returns, or a 404 with an empty body when those are null or empty. Tests point
 * EngineHost.HttpProxy or the client's base url at Host.Url, then step engine frames through Until
 * until a callback or sprite appears. Dispose clears HttpProxy, so a later test is not routed to a
 * stopped listener.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Rooster;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Services
{
    public class NetTests : EngineTest
    {
        // HTTP on 127.0.0.1, one request a connection; answer("METHOD target body"), null: 404.
        sealed class Host : IDisposable
        {
            /// <summary>
            /// Port 0 lets the OS pick a free port, which Url reads back from LocalEndpoint, so
            /// several hosts can listen at once without clashing.
            /// </summary>
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// Serve tasks on pool threads add to this list while the test thread reads it, so
            /// writers lock on the list itself.
            /// </summary>
            public readonly List<string> Requests = new List<string>();

            public Host(Func<string, byte[]> answer)
            {
                listener.Start();
                // The accept loop runs until Dispose stops the listener, which makes the pending
                // accept fail and ends the task.
                Task.Run(async () =>
                {
                    while (true)
                    {
                        TcpClient c = await listener.AcceptTcpClientAsync();
                        // Serve is not awaited, so a slow client does not hold up the next accept.
                        _ = Serve(c, answer);
                    }
                });
            }

            public string Url => "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;

            async Task Serve(TcpClient c, Func<string, byte[]> answer)
            {
                using (c)
                {
                    NetworkStream s = c.GetStream();
                    StreamReader r = new StreamReader(s, Encoding.ASCII);
                    // The request line splits into method, target and version. Through a proxy the
                    // target is an absolute URL, which is why the cross-ads test sees a full
                    // address after "GET".
                    string[] line = (await r.ReadLineAsync()).Split(' ');
                    int length = 0;
                    // Headers are read up to the blank line that ends them, and only
                    // Content-Length is kept.
                    for (string h; (h = await r.ReadLineAsync()) != "";)
                    {
                        // 15 is the length of "Content-Length:", and int.Parse accepts the space
                        // that follows it.
                        if (h.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(h.Substring(15));
                    }
                    char[] body = new char[length];
                    // ReadAsync may return fewer chars than asked for, so the loop runs until the
                    // body is full. It counts chars while Content-Length counts bytes, and the two
                    // agree for ASCII bodies like the form data sent here.
                    for (int n = 0; n < length;) n += await r.ReadAsync(body, n, length - n);
                    // For a bodyless GET this gives "GET /items?a=1&b=2 " with a trailing space,
                    // which is the exact string the tests match.
                    string req = line[0] + " " + line[1] + " " + new string(body);
                    lock (Requests) Requests.Add(req);
                    byte[] data = answer(req) ?? new byte[0];
                    // Content-Length together with Connection: close tells the client where the
                    // reply ends, and the using block then closes the socket.
                    await s.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 " + (data.Length == 0 ? "404 Not Found" : "200 OK") +
                        "\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n"));
                    await s.WriteAsync(data);
                }
            }

            public void Dispose()
            {
                listener.Stop();
                EngineHost.HttpProxy = null;
            }
        }

        /// <summary>
        /// Polls up to 500 times, sleeping 10 ms and running one engine frame each time, so a test
        /// fails after about five seconds rather than hanging.
        /// </summary>
        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++)
            {
                Thread.Sleep(10);
                EngineHost.Frame();
            }
            Assert.True(done());
        }

        /// <summary>
        /// Width and height are each cast to a single byte, so only sizes up to 255 survive. The
        /// two sizes used here differ only so the loaded texture's width shows which icon is on
        /// screen.
        /// </summary>
        static byte[] Png(int w, int h)
        {
            return new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, (byte)w, 0, 0, 0, (byte)h, 8, 6, 0, 0, 0 };
        }

        [Fact]
        public void CrossAdsLoadRotateAndOpenLink()
        {
            // The config request gets the two-entry list, each icon request gets a different size,
            // and anything else gets a 404.
            byte[] list = Encoding.UTF8.GetBytes("{\"adsList\":[{\"adsUrl\":\"market://a\",\"adsIconUrl\":\"http://crossads.example/a.png\"}," +
                "{\"adsUrl\":\"market://b\",\"adsIconUrl\":\"http://crossads.example/b.png\"}]}");
            using Host host = new Host(r => r.Contains(".txt") ? list : r.Contains("/a.png") ? Png(16, 16) : r.Contains("/b.png") ? Png(32, 8) : null);
            // The manager requests absolute URLs, and the proxy setting sends them to the local
            // host.
            EngineHost.HttpProxy = host.Url;
            UICrossAdsManager ads = Scene.Make<UICrossAdsManager>("CrossAds", m => m.IconShow = Scene.Ui<Image>("Icon"));
            // A click before any ad has loaded opens nothing.
            ads.OnClickFloatAds();
            Assert.Empty(EngineHost.OpenedUrls);

            Until(() => ads.IconShow.sprite != null);
            // The trailing space in the expected string means the config request was a GET with an
            // empty body.
            Assert.Contains("GET http://crossads.example/CrossAdsConfigAndroid_jungleman.txt ", host.Requests);
            string first = ads.LinkStore;
            // The test does not fix which ad shows first, so the expected width comes from
            // LinkStore: 16 for the first entry, 32 for the second.
            Assert.Equal(first == "market://a" ? 16 : 32, ads.IconShow.sprite.texture.width);
            // At 4.9 s the ad has not rotated yet, and by 5.1 s it has, which places the switch at
            // about five seconds.
            EngineHost.Run(4.9f);
            Assert.Equal(first, ads.LinkStore);
            EngineHost.Run(0.2f);
            Assert.NotEqual(first, ads.LinkStore);
            Assert.Equal(ads.LinkStore == "market://a" ? 16 : 32, ads.IconShow.sprite.texture.width);
            ads.OnClickFloatAds();
            // The second click opens exactly the link now on screen, and only that one.
            Assert.Equal(new[] { ads.LinkStore }, EngineHost.OpenedUrls);
            NoErrors();
        }

        [Fact]
        public void HttpGetAndPostWithBaseUrlAndQuery()
        {
            using Host host = new Host(r => Encoding.UTF8.GetBytes("echo " + r));
            // With no proxy, requests go straight to host.Url, which is set as the client's base
            // url.
            EngineHost.HttpProxy = null;
            Scene.Make<HTTPClientMain>("Http", h => h.url = host.Url + "/");
            List<string> got = new List<string>();
            // CreateData pairs keys with values by position, and GET appends them as "?a=1&b=2" to
            // base plus route.
            HTTPClientMain.Instance.GET("items", HTTPData.CreateData(new[] { "a", "b" }, new[] { "1", "2" }), r => got.Add(r.json));
            // The route constant resolves to /users/fblogin, and the dictionary is sent as the
            // form body "id=7".
            HTTPClientMain.Instance.POST(HTTPRoutes.GET_FRIEND_LIST, new Dictionary<string, string> { { "id", "7" } }, r => got.Add(r.json));
            Until(() => got.Count == 2);
            Assert.Contains("echo GET /items?a=1&b=2 ", got);
            Assert.Contains("echo POST /users/fblogin id=7", got);
            NoErrors();
        }

        [Fact]
        public void HttpFailureStillCallsBackAndHttpDataRules()
        {
            using Host host = new Host(r => null);
            EngineHost.HttpProxy = null;
            HTTPClientMain http = Scene.Make<HTTPClientMain>("Http", h => h.url = "unused/");
            string json = null;
            // The host answers 404, but the callback must still run, with an empty json string.
            http.GETFullUrl(host.Url + "/missing", r => json = r.json);
            Until(() => json != null);
            Assert.Equal("", json);
            bool failed = false;
            // The cross-ads manager reports a failed config load through this log message rather
            // than through a callback.
            Application.LogCallback seen = (c, s, t) => failed |= c == "LoadData Failed";
            Application.logMessageReceived += seen;
            EngineHost.HttpProxy = host.Url;
            Scene.Make<UICrossAdsManager>("CrossAds", m => m.IconShow = Scene.Ui<Image>("Icon"));
            Until(() => failed);
            Application.logMessageReceived -= seen;
            // Key and value arrays of different lengths yield an empty result instead of throwing.
            Assert.Empty(HTTPData.CreateData(new[] { "a", "b" }, new[] { "1" }));
            Assert.Equal("?", HTTPData.GenerateURL(new Dictionary<string, string>()));
            // Keys and values are escaped separately: & becomes %26, = becomes %3D, space becomes
            // %20 and # becomes %23.
            Assert.Equal("?a=1%26b%3D2&c%20d=%23", HTTPData.GenerateURL(HTTPData.CreateData(new[] { "a", "c d" }, new[] { "1&b=2", "#" })));
            // A repeated key throws, as adding the same key twice to a dictionary does.
            Assert.Throws<ArgumentException>(() => HTTPData.CreateData(new[] { "a", "a" }, new[] { "1", "2" }));
            NoErrors();
        }
    }
}
