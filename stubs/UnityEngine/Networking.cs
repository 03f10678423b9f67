// Stand-in for UnityEngine.Networking: requests complete at once, reading local files or asking LocalServer for localhost URLs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
        public bool isDone { get; internal set; }
        public void Dispose() { }
    }
    public class DownloadHandlerBuffer : DownloadHandler { }
    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType;
        public void Dispose() { }
    }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { this.data = data; } }
    public class UnityWebRequestAsyncOperation : AsyncOperation { public UnityWebRequest webRequest { get; internal set; } }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST";
        public string url, method;
        public int timeout;
        public DownloadHandler downloadHandler;
        public UploadHandler uploadHandler;
        public Dictionary<string, string> headers = new Dictionary<string, string>();
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; }
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }
        public float downloadProgress { get { return isDone ? 1 : 0; } }
        public UnityWebRequest() : this(null, kHttpVerbGET) { }
        public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }
        /// <summary>
        /// Every constructor here attaches a buffer download handler. In Unity only the Get and
        /// Post helpers do, and new UnityWebRequest(url) has none.
        /// </summary>
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; downloadHandler = new DownloadHandlerBuffer(); }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET); }
        public static UnityWebRequest Post(string uri, string postData) { return Body(uri, postData); }
        public static UnityWebRequest Post(string uri, WWWForm formData) { return Body(uri, formData.Encoded()); }
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields) { return Body(uri, WWWForm.Encode(formFields)); }
        static UnityWebRequest Body(string uri, string body)
        {
            return new UnityWebRequest(uri, kHttpVerbPOST) { uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body ?? "")) };
        }
        public void SetRequestHeader(string name, string value) { headers[name] = value; }
        /// <summary>
        /// Always gives null, whereas Unity returns the named header from the response.
        /// </summary>
        public string GetResponseHeader(string name) { return null; }
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string body = uploadHandler?.data == null ? null : Encoding.UTF8.GetString(uploadHandler.data);
            byte[] data = null;
            if (url != null && url.StartsWith("http://localhost"))
            {
                string r = LocalServer.Handle(url, body);
                if (r == null) Fail(Result.ConnectionError, 0, "Cannot connect to destination host");
                else data = Encoding.UTF8.GetBytes(r);
            }
            else if (url == null || url.Contains("://") && !url.StartsWith("file://")) Fail(Result.ConnectionError, 0, "Cannot resolve destination host");
            else
            {
                string path = url.StartsWith("file://") ? Uri.UnescapeDataString(url.Substring(7)) : url;
                if (File.Exists(path)) data = File.ReadAllBytes(path);
                else Fail(Result.ProtocolError, 404, "HTTP/1.1 404 Not Found");
            }
            if (data != null) { responseCode = 200; result = Result.Success; }
            if (downloadHandler != null) { downloadHandler.data = data ?? new byte[0]; downloadHandler.isDone = true; }
            isDone = true;
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.Finish();
            return op;
        }
        void Fail(Result r, long code, string e) { result = r; responseCode = code; error = e; }
        /// <summary>
        /// Does nothing, unlike Unity, which cancels a request that is still running.
        /// </summary>
        public void Abort() { }
        public void Dispose() { }
        /// <summary>
        /// A space becomes %20 here, while Unity's EscapeURL writes it as a plus sign.
        /// </summary>
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) { fields[fieldName] = value; }
        public void AddField(string fieldName, int i) { fields[fieldName] = i.ToString(); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(Encoded()); } }
        internal string Encoded() { return Encode(fields); }
        internal static string Encode(Dictionary<string, string> f)
        {
            return string.Join("&", f.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value ?? "")));
        }
    }
}
