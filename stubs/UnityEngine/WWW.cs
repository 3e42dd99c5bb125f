// Stand-in for the Unity engine: WWW, a download. "file://" (and Android's "jar:file://<package>!/<path>",
// whose package is read as a folder) is read at once from disk; "http://" and "https://" are real
// requests (GET, or POST when post data is given, with the given headers) that finish on a later frame.
// This machine has no network: an address that is not on this machine fails at once with an error.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_client = new HttpClient();

        readonly string m_url;
        volatile bool m_isDone;
        byte[] m_bytes = new byte[0];
        string m_error;
        AssetBundle m_assetBundle;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            m_url = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !uri.IsLoopback)
                {
                    m_error = "Cannot resolve destination host";
                    m_isDone = true;
                    return;
                }
                Task.Run(() => Request(postData, headers));
            }
            else
            {
                ReadFile();
            }
        }

        /// <summary>The file that a file:// or jar:file:// address names.</summary>
        internal static string LocalPath(string url)
        {
            string path = url;
            if (path.StartsWith("jar:", StringComparison.OrdinalIgnoreCase)) path = path.Substring(4);
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = path.Substring(7);
            // A query (the game's ?t= cache breaker) is not part of the file's name.
            int query = path.IndexOf('?');
            if (query >= 0) path = path.Substring(0, query);
            path = Uri.UnescapeDataString(path);
            int bang = path.IndexOf("!/");
            if (bang >= 0) path = Path.Combine(path.Substring(0, bang), path.Substring(bang + 2));
            if (Path.DirectorySeparatorChar == '/')
            {
                while (path.StartsWith("//")) path = path.Substring(1);
            }
            else if (path.Length > 2 && path[0] == '/' && path[2] == ':')
            {
                path = path.Substring(1);
            }
            return path;
        }

        void ReadFile()
        {
            string path = LocalPath(m_url);
            try
            {
                m_bytes = File.ReadAllBytes(path);
            }
            catch (Exception)
            {
                m_error = "Couldn't open file " + path;
            }
            m_isDone = true;
        }

        async Task Request(byte[] postData, Hashtable headers)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, m_url);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                if (headers != null)
                {
                    foreach (DictionaryEntry h in headers)
                    {
                        string key = h.Key.ToString(), value = h.Value == null ? "" : h.Value.ToString();
                        if (!request.Headers.TryAddWithoutValidation(key, value) && request.Content != null)
                        {
                            request.Content.Headers.Remove(key);
                            request.Content.Headers.TryAddWithoutValidation(key, value);
                        }
                    }
                }
                using (HttpResponseMessage response = await s_client.SendAsync(request))
                {
                    m_bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            m_isDone = true;
        }

        public string url { get { return m_url; } }
        public bool isDone { get { return m_isDone; } }
        public float progress { get { return m_isDone ? 1f : 0f; } }
        public string error { get { return m_error; } }
        public byte[] bytes { get { return m_bytes; } }
        public string text { get { return TextAsset.Decode(m_bytes); } }

        /// <summary>No images are decoded: a blank texture.</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.name = Path.GetFileNameWithoutExtension(m_url);
                return t;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_assetBundle == null && m_isDone && m_error == null) m_assetBundle = AssetBundle.FromBytes(m_bytes, Path.GetFileNameWithoutExtension(LocalPath(m_url)));
                return m_assetBundle;
            }
        }

        /// <summary>No sound is decoded: a blank clip.</summary>
        public AudioClip GetAudioClip(bool threeD)
        {
            AudioClip clip = new AudioClip();
            clip.name = Path.GetFileNameWithoutExtension(m_url);
            return clip;
        }

        public void Dispose() { }
    }
}
