// Stands for the update service ({DataServiceUri}/api/v1.0/Updates/...), which is not in the code base.
// Written from the calls of 037's DataManager and 033's DownloadManager: it logs workstations in, lists the
// updates of its catalog that are newer than the asked product version, hands out download addresses of
// the files it serves itself, and records installation starts. Unknown sessions get 400, unknown updates 410.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer;
using Newtonsoft.Json;

namespace AutoUpdateServer
{
    public class UpdateServer : IDisposable
    {
        private const string Api = "api/v1.0/Updates/";
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _prefix;
        private readonly DirectoryInfo _filesDirectory;
        private readonly HashSet<Guid> _sessions = new HashSet<Guid>();
        private readonly object _gate = new object();

        /// <param name="prefix">Base address, the client's DataServiceUri with a trailing slash, e.g. http://127.0.0.1:5123/SCC/AutoUpdate/</param>
        /// <param name="filesDirectory">Folder of the update files served under {prefix}files/</param>
        public UpdateServer(string prefix, string filesDirectory)
        {
            _prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
            _filesDirectory = new DirectoryInfo(filesDirectory);
            Updates = new List<WsSoftwareUpdate>();
            InstallationsStarted = new List<Guid>();
            Logins = new List<WsWorkstationLoginData>();
            Searches = new List<WsSoftwareProduct>();
            _listener.Prefixes.Add(_prefix);
        }

        /// <summary>The catalog. An entry without checksum or size gets them from its file when added by AddFile.</summary>
        public List<WsSoftwareUpdate> Updates { get; private set; }
        public List<Guid> InstallationsStarted { get; private set; }
        public List<WsWorkstationLoginData> Logins { get; private set; }
        public List<WsSoftwareProduct> Searches { get; private set; }

        /// <summary>Adds an update for a file of the files folder, with the file's SHA1 and size.</summary>
        public WsSoftwareUpdate AddFile(WsSoftwareUpdate update)
        {
            var file = new FileInfo(Path.Combine(_filesDirectory.FullName, update.FileName));
            if (string.IsNullOrEmpty(update.ChecksumSha1))
            {
                using (var sha1 = SHA1.Create())
                using (var stream = file.OpenRead())
                {
                    update.ChecksumSha1 = BitConverter.ToString(sha1.ComputeHash(stream)).Replace("-", "");
                }
            }
            if (update.FileSize == 0) update.FileSize = file.Length;
            if (update.Uid == Guid.Empty) update.Uid = Guid.NewGuid();
            lock (_gate) Updates.Add(update);
            return update;
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "AutoUpdateServer" }.Start();
        }

        public void Dispose()
        {
            try { _listener.Stop(); _listener.Close(); } catch (ObjectDisposedException) { }
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                catch (InvalidOperationException) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var path = context.Request.Url.AbsolutePath.Substring(new Uri(_prefix).AbsolutePath.Length);
                if (path.StartsWith("files/", StringComparison.OrdinalIgnoreCase))
                {
                    ServeFile(path.Substring("files/".Length), context);
                    return;
                }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                switch (path)
                {
                    case Api + "WorkstationLogin":
                        Reply(response, 200, Login(JsonConvert.DeserializeObject<WsWorkstationLoginData>(body)));
                        return;
                    case Api + "GetUpdates":
                        var getUpdates = JsonConvert.DeserializeObject<WsRequestGetUpdates>(body);
                        if (!KnownSession(getUpdates)) { BadRequest(response); return; }
                        lock (_gate) Searches.Add(getUpdates.SoftwareProduct);
                        Reply(response, 200, new WsGetUpdateResult { SoftwareUpdates = NewerUpdates(getUpdates.SoftwareProduct) });
                        return;
                    case Api + "GetDownloadUrl":
                        var getUrl = JsonConvert.DeserializeObject<WsRequestGetDownloadUrl>(body);
                        if (!KnownSession(getUrl)) { BadRequest(response); return; }
                        var update = Find(getUrl.UpdateUid);
                        if (update == null) { Reply(response, 410, new WsGetDownloadUrlResult()); return; }
                        Reply(response, 200, new WsGetDownloadUrlResult { DownloadUri = _prefix + "files/" + Uri.EscapeDataString(update.FileName) });
                        return;
                    case Api + "InstallationStarted":
                        var started = JsonConvert.DeserializeObject<WsRequestInstallationStarted>(body);
                        if (!KnownSession(started)) { BadRequest(response); return; }
                        if (Find(started.SoftwareUpdateUid) == null) { Reply(response, 410, null); return; }
                        lock (_gate) InstallationsStarted.Add(started.SoftwareUpdateUid);
                        Reply(response, 200, new object());
                        return;
                }
                Reply(response, 404, null);
            }
            catch (JsonException)
            {
                BadRequest(response);
            }
            catch (Exception)
            {
                // The client went away (a cancelled download), the server stopped, or the request was broken.
                try { response.Abort(); } catch (ObjectDisposedException) { }
            }
        }

        private WorkstationLoginResult Login(WsWorkstationLoginData data)
        {
            if (data == null) return null;
            var session = Guid.NewGuid();
            lock (_gate)
            {
                _sessions.Add(session);
                Logins.Add(data);
            }
            return new WorkstationLoginResult { SessionId = session };
        }

        private bool KnownSession(AbstractWsRequest request)
        {
            lock (_gate) return request != null && _sessions.Contains(request.SessionUid);
        }

        private WsSoftwareUpdate Find(Guid uid)
        {
            lock (_gate) return Updates.FirstOrDefault(u => u.Uid == uid);
        }

        /// <summary>The catalog's updates of the product (name compared without spaces and case) above its version.</summary>
        private List<WsSoftwareUpdate> NewerUpdates(WsSoftwareProduct product)
        {
            Version asked;
            if (product == null || !Version.TryParse(product.Version, out asked)) return new List<WsSoftwareUpdate>();
            Func<string, string> key = s => (s ?? "").Replace(" ", "").ToUpperInvariant();
            lock (_gate)
            {
                return Updates.Where(u => key(u.Product) == key(product.Name) && new Version(u.GetVersionString()) > asked).ToList();
            }
        }

        private void ServeFile(string name, HttpListenerContext context)
        {
            var file = new FileInfo(Path.Combine(_filesDirectory.FullName, Uri.UnescapeDataString(name)));
            if (file.Directory == null || file.Directory.FullName != _filesDirectory.FullName || !file.Exists)
            {
                Reply(context.Response, 404, null);
                return;
            }
            var response = context.Response;
            response.StatusCode = 200;
            response.ContentType = "application/octet-stream";
            response.ContentLength64 = file.Length;
            if (context.Request.HttpMethod != "HEAD")
            {
                using (var stream = file.OpenRead()) stream.CopyTo(response.OutputStream);
            }
            response.Close();
        }

        /// <summary>400 with an error body, as a web API answers a request it refuses.</summary>
        private static void BadRequest(HttpListenerResponse response)
        {
            Reply(response, 400, new { Message = "The request is invalid." });
        }

        private static void Reply(HttpListenerResponse response, int status, object body)
        {
            response.StatusCode = status;
            var bytes = body == null ? new byte[0] : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
            response.ContentType = "application/json";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
