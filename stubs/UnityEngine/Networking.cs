// Engine stand-in (not Unity): WWWForm and UnityWebRequest over real HTTP (System.Net.Http in the background, results on the loop thread).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<(string name, byte[] data, string file, string mime)> m_Fields = new List<(string, byte[], string, string)>();
        private bool m_Multipart;
        private readonly string m_Boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
        public void AddField(string fieldName, string value, Encoding e) { m_Fields.Add((fieldName, e.GetBytes(value ?? ""), null, null)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Multipart = true;
            m_Fields.Add((fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Content-Type", m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded" }
                };
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                if (!m_Multipart)
                {
                    for (int i = 0; i < m_Fields.Count; i++)
                    {
                        if (i > 0) ms.WriteByte((byte)'&');
                        byte[] k = Encoding.UTF8.GetBytes(Uri.EscapeDataString(m_Fields[i].name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(m_Fields[i].data)));
                        ms.Write(k, 0, k.Length);
                    }
                    return ms.ToArray();
                }
                foreach (var f in m_Fields)
                {
                    string head = "--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"" +
                        (f.file != null ? "; filename=\"" + f.file + "\"\r\nContent-Type: " + f.mime : "\r\nContent-Type: text/plain; charset=\"utf-8\"") + "\r\n\r\n";
                    byte[] h = Encoding.UTF8.GetBytes(head);
                    ms.Write(h, 0, h.Length);
                    ms.Write(f.data, 0, f.data.Length);
                    ms.Write(new byte[] { 13, 10 }, 0, 2);
                }
                byte[] end = Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n");
                ms.Write(end, 0, end.Length);
                return ms.ToArray();
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data => m_Data;
        public string contentType { get; set; }
        public void Dispose() { }
    }
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { m_Data = data; }
    }

    public class DownloadHandler : IDisposable
    {
        internal readonly MemoryStream m_Stream = new MemoryStream();
        internal bool m_Done;
        public bool isDone => m_Done;
        public string error { get; internal set; }
        public byte[] data => GetData();
        public string text => GetText();
        protected virtual byte[] GetData() { return m_Stream.ToArray(); }
        protected virtual string GetText() { byte[] d = GetData(); return d == null ? null : Encoding.UTF8.GetString(d); }
        protected virtual bool ReceiveData(byte[] data, int dataLength) { m_Stream.Write(data, 0, dataLength); return true; }
        protected virtual void ReceiveContentLengthHeader(ulong contentLength) { }
        protected virtual void CompleteContent() { }
        public virtual void Dispose() { }

        internal void Deliver(byte[] body, long length)
        {
            if (length >= 0) ReceiveContentLengthHeader((ulong)length);
            const int chunk = 65536;
            for (int i = 0; i < body.Length; i += chunk)
            {
                int n = Math.Min(chunk, body.Length - i);
                byte[] part = new byte[n];
                Buffer.BlockCopy(body, i, part, 0, n);
                if (!ReceiveData(part, n)) break;
            }
            m_Done = true;
            CompleteContent();
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class DownloadHandlerScript : DownloadHandler
    {
        public DownloadHandlerScript() { }
        /// <summary>
        /// The preallocated buffer is ignored: Deliver hands ReceiveData a new array of up to 65536
        /// bytes for each chunk, unlike Unity, which passes received bytes in the buffer given
        /// here.
        /// </summary>
        public DownloadHandlerScript(byte[] preallocatedBuffer) { }
        protected override byte[] GetData() { return null; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        private static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseCookies = false }) { Timeout = Timeout.InfiniteTimeSpan };
        private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, string> m_ResponseHeaders;
        private UnityWebRequestAsyncOperation m_Op;
        private CancellationTokenSource m_Cancel;

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }
        public ulong downloadedBytes { get; private set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null); }
        public static UnityWebRequest Put(string uri, byte[] bodyData) { return new UnityWebRequest(uri, "PUT", new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData)); }
        public static UnityWebRequest Put(string uri, string bodyData) { return Put(uri, Encoding.UTF8.GetBytes(bodyData)); }
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UnityWebRequest r = new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data));
            foreach (KeyValuePair<string, string> h in formData.headers) r.SetRequestHeader(h.Key, h.Value);
            return r;
        }
        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            UnityWebRequest r = new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData)));
            r.SetRequestHeader("Content-Type", contentType);
            return r;
        }

        public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }
        public string GetResponseHeader(string name) { return m_ResponseHeaders != null && m_ResponseHeaders.TryGetValue(name, out string v) ? v : null; }
        public Dictionary<string, string> GetResponseHeaders() { return m_ResponseHeaders; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Op != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its request cannot be sent again.");
            m_Op = new UnityWebRequestAsyncOperation { webRequest = this };
            m_Cancel = new CancellationTokenSource();
            if (timeout > 0) m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            HttpRequestMessage msg;
            try { msg = BuildMessage(); }
            catch (Exception e) { PlayerLoopStandIn.Post(() => Finish(Result.ConnectionError, 0, null, -1, e.Message)); return m_Op; }
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage resp = await s_Client.SendAsync(msg, m_Cancel.Token).ConfigureAwait(false))
                    {
                        byte[] body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        Dictionary<string, string> hs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        foreach (var h in resp.Headers) hs[h.Key] = string.Join(", ", h.Value);
                        foreach (var h in resp.Content.Headers) hs[h.Key] = string.Join(", ", h.Value);
                        int code = (int)resp.StatusCode;
                        long len = resp.Content.Headers.ContentLength ?? -1;
                        PlayerLoopStandIn.Post(() =>
                        {
                            m_ResponseHeaders = hs;
                            bool ok = code < 400;
                            Finish(ok ? Result.Success : Result.ProtocolError, code, body, len, ok ? null : "HTTP/1.1 " + code + " " + resp.ReasonPhrase);
                        });
                    }
                }
                catch (OperationCanceledException)
                {
                    PlayerLoopStandIn.Post(() => Finish(Result.ConnectionError, 0, null, -1, m_Aborted ? "Request aborted" : "Request timeout"));
                }
                catch (Exception e)
                {
                    string err = e is HttpRequestException ? "Cannot connect to destination host" : e.Message;
                    PlayerLoopStandIn.Post(() => Finish(Result.ConnectionError, 0, null, -1, err));
                }
            });
            return m_Op;
        }

        private bool m_Aborted;

        private HttpRequestMessage BuildMessage()
        {
            HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(method), url);
            byte[] body = uploadHandler != null ? uploadHandler.data : null;
            if (body != null)
            {
                msg.Content = new ByteArrayContent(body);
                string ct = uploadHandler.contentType ?? (m_Headers.ContainsKey("Content-Type") ? null : "application/octet-stream");
                if (ct != null) msg.Content.Headers.TryAddWithoutValidation("Content-Type", ct);
            }
            foreach (KeyValuePair<string, string> h in m_Headers)
            {
                if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                {
                    if (msg.Content == null) msg.Content = new ByteArrayContent(new byte[0]);
                    msg.Content.Headers.Remove(h.Key);
                    msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                else msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            return msg;
        }

        private void Finish(Result r, long code, byte[] body, long length, string err)
        {
            if (isDone) return;
            responseCode = code;
            error = err;
            result = r;
            if (body != null)
            {
                // The count is set only once the whole body has arrived, so it stays 0 while the
                // request runs, unlike Unity, where downloadedBytes grows as data comes in.
                downloadedBytes = (ulong)body.Length;
                if (downloadHandler != null)
                {
                    try { downloadHandler.Deliver(body, length); }
                    catch (Exception e) { Debug.LogException(e); result = Result.DataProcessingError; error = e.Message; }
                }
            }
            else if (downloadHandler != null) downloadHandler.error = err;
            isDone = true;
            m_Op.Complete();
        }

        public void Abort()
        {
            if (m_Op == null || isDone) return;
            m_Aborted = true;
            m_Cancel?.Cancel();
        }

        public void Dispose()
        {
            downloadHandler?.Dispose();
            uploadHandler?.Dispose();
            if (!isDone) Abort();
        }
    }
}
