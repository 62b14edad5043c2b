// Stand-in for UnityEngine.Networking and WWW (Unity engine): every request is handed in process to the backend stand-in (BackendServer); no sockets.
using System;
using System.Net;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public abstract class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data); } }
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone { get { return webRequest.isDone; } }
    }

    public class UnityWebRequest : IDisposable
    {
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        /// <summary>
        /// Headers are dropped in this stub, whereas Unity adds each one to the outgoing request.
        /// </summary>
        public void SetRequestHeader(string name, string value) { }

        // The backend answers at once, so a coroutine that yields the operation resumes on the next frame.
        public UnityWebRequestAsyncOperation Send()
        {
            if (isDone) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin a request more than once");
            long code;
            string body = BackendServer.Handle(method, url, uploadHandler != null ? uploadHandler.data : null, out code);
            responseCode = code;
            error = code == 0 ? Web.Error(code) : null; // Unity 5.6: only system errors; an HTTP error status is in responseCode
            if (downloadHandler != null) downloadHandler.data = body == null ? new byte[0] : Encoding.UTF8.GetBytes(body);
            // isDone is already true when Send returns here, while in Unity it stays false until
            // the request finishes on a later frame.
            isDone = true;
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }
        public void Abort() { if (!isDone) { isDone = true; error = "Request aborted"; } }
        public void Dispose() { }
    }

    static class Web
    {
        internal static string Error(long code) { return code == 0 ? "Cannot resolve destination host" : code >= 400 ? "HTTP/1.1 " + code : null; }
    }
}

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly StringBuilder m_Data = new StringBuilder();
        public void AddField(string fieldName, string value)
        {
            m_Data.Append(m_Data.Length == 0 ? "" : "&").Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value ?? ""));
        }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(m_Data.ToString()); } }
    }

    // Done when constructed: the backend stand-in answers in process.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            long code;
            string body = BackendServer.Handle("GET", url, null, out code);
            error = Networking.Web.Error(code);
            bytes = body == null ? new byte[0] : Encoding.UTF8.GetBytes(body);
        }
        public string url { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return !isDone; } }
        // A new texture each time, sized from PNG data; other data gives Unity's 8x8 stand-in picture.
        public Texture2D texture { get { var t = new Texture2D(8, 8); t.LoadImage(bytes); t.name = url; return t; } }
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
        public void Dispose() { }
    }
}
