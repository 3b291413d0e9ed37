// Stand-in for Unity's networking and scene modules (UnityEngine.Networking, UnityEngine.SceneManagement).
// UnityWebRequest does real HTTP; with WEB_STANDIN_URL set, each request goes there instead, its original host
// becoming the first path segment (http://google.com -> $WEB_STANDIN_URL/google.com/).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new();
        public void AddField(string fieldName, string value) => fields[fieldName] = value ?? "";
        public void AddField(string fieldName, int i) => fields[fieldName] = i.ToString();
    }

    public class DownloadHandler
    {
        public byte[] data = Array.Empty<byte>();
        public string text => Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>The downloaded PNG picture, its size read from its header.</summary>
        public static Texture2D GetContent(UnityWebRequest www) =>
            new Texture2D(BinaryPrimitives.ReadInt32BigEndian(www.downloadHandler.data.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(www.downloadHandler.data.AsSpan(20)));
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => UnityWebRequest.Get(uri);
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient http = new() { Timeout = TimeSpan.FromSeconds(10) };
        string url;
        WWWForm form;
        public DownloadHandler downloadHandler = new();
        public bool isNetworkError, isHttpError;
        public string error;

        public static UnityWebRequest Get(string uri) => new() { url = uri };
        public static UnityWebRequest Post(string uri, WWWForm form) => new() { url = uri, form = form };
        public static string EscapeURL(string s) => Uri.EscapeDataString(s);

        /// <summary>Done before it returns: a coroutine that yields it goes on in the next frame.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                var uri = new Uri(url);
                var standIn = Environment.GetEnvironmentVariable("WEB_STANDIN_URL");
                if (!string.IsNullOrEmpty(standIn)) uri = new Uri(standIn.TrimEnd('/') + "/" + uri.Host + uri.PathAndQuery);
                var response = (form == null ? http.GetAsync(uri) : http.PostAsync(uri, new FormUrlEncodedContent(form.fields))).Result;
                downloadHandler.data = response.Content.ReadAsByteArrayAsync().Result;
                isHttpError = !response.IsSuccessStatusCode;
                if (isHttpError) error = "HTTP/1.1 " + (int)response.StatusCode;
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.GetBaseException().Message;
            }
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        /// <summary>Releases the request and its download handler, which can't be read after.</summary>
        public void Dispose() => downloadHandler = null;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Loads in the next frame: the current scene's objects are destroyed and the host's builder for the index runs.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
    }
}
