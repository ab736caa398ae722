// Stand-in for UnityEngine.WWW, Caching and AssetBundle (Unity engine), written from the game's calls: requests run on System.Net.Http in the background.
// The game's clock is simulated and runs frames far faster than a reply can come: the first time a frame
// asks a pending request whether it is done, the request is waited for, at most a few seconds of real time.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        static readonly TimeSpan patience = TimeSpan.FromSeconds(5);
        readonly string url;
        readonly Task sending;
        bool waited;
        byte[] body = new byte[0];
        string failure;
        volatile bool done;
        Texture2D image;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            sending = Task.Run(() => Send(postData, headers));
        }

        WWW(string url, string error)
        {
            this.url = url;
            failure = error;
            done = true;
        }

        async Task Send(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (var h in headers)
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var response = await client.SendAsync(request))
                {
                    body = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url, "asset bundles are not available");
        }

        public bool isDone
        {
            get { Wait(); return done; }
        }

        public override bool keepWaiting
        {
            get { Wait(); return !done; }
        }

        void Wait()
        {
            if (waited || sending == null) return;
            waited = true;
            sending.Wait(patience);
        }

        public string error
        {
            get { return done ? failure : null; }
        }

        public string text
        {
            get { return done ? Encoding.UTF8.GetString(body) : ""; }
        }

        // A blank texture named after the address once the download succeeded (the image is not decoded).
        public Texture2D texture
        {
            get
            {
                if (!done || failure != null) return null;
                return image ?? (image = (Texture2D)Resources.Placeholder(typeof(Texture2D), url));
            }
        }

        public AssetBundle assetBundle
        {
            get { return null; }
        }

        public void Dispose()
        {
        }
    }

    public static class Caching
    {
        public static bool ready
        {
            get { return true; }
        }
    }

    public class AssetBundle : Object
    {
        public T LoadAsset<T>(string name) where T : Object
        {
            return null;
        }
    }
}
