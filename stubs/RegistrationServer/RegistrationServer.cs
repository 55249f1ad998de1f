// Stands for the registry server of the v2 registration protocol ({prefix}api/v2/RegistrationService/...),
// which is not in the code base. Written from the calls of 013's RegistrationClient and ServiceConsumer:
// RegisterService keeps the posted registration under a new id and answers the id; Heartbeat answers
// "Succeed" for a known id and "Unknown" for any other; UnregisterService forgets the id; ListServices[/term]
// lists the registrations (their data and UniqueId), filtered by service name. Registrations live in memory
// only, so a restarted server knows none. Answers of these actions carry the header that the client reads
// as "from the service's action"; other routes get a plain 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Evvovik.RegistrationServer.Stub
{
    /// <summary>One registered service: its id and the registration data as posted.</summary>
    public class Registration
    {
        public Guid UniqueId { get; }
        public JObject Data { get; }

        public Registration(Guid uniqueId, JObject data)
        {
            UniqueId = uniqueId;
            Data = data;
        }
    }

    public class RegistrationServer : IDisposable
    {
        private const string Api = "api/v2/RegistrationService/";
        // the header by which the client tells an answer of a service action from any other answer
        private const string FromServiceActionHeader = "X-Evvovik-Service-Action";

        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<Guid, Registration> _registrations = new Dictionary<Guid, Registration>();
        private readonly object _gate = new object();

        /// <summary>Receives one line per request: method, path, status.</summary>
        public TextWriter Log { get; set; } = TextWriter.Null;

        /// <param name="prefix">Base address with a trailing slash, e.g. http://127.0.0.1:11009/</param>
        public RegistrationServer(string prefix)
        {
            _listener.Prefixes.Add(prefix.EndsWith("/") ? prefix : prefix + "/");
        }

        public IReadOnlyList<Registration> Registrations
        {
            get { lock (_gate) return _registrations.Values.ToList(); }
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    Handle(context);
                }
                catch (Exception)
                {
                    // the client went away; the next request is served all the same
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            var path = context.Request.Url.AbsolutePath;
            var index = path.IndexOf(Api, StringComparison.OrdinalIgnoreCase);
            var route = index < 0 ? string.Empty : path.Substring(index + Api.Length);
            var action = route.Split('/')[0];
            var argument = route.Length > action.Length ? Uri.UnescapeDataString(route.Substring(action.Length + 1)) : null;

            int status;
            object answer;
            try
            {
                status = Answer(context.Request.HttpMethod, action, argument, body, out answer);
            }
            catch (JsonException)
            {
                status = 400;
                answer = "The request body is no valid JSON of the expected type.";
            }

            Log.WriteLine($"{context.Request.HttpMethod} {path} {status}");
            var response = context.Response;
            response.StatusCode = status;
            if (status != 404)
            {
                response.Headers.Add(FromServiceActionHeader, "true");
            }

            var bytes = Encoding.UTF8.GetBytes(answer == null ? string.Empty : JsonConvert.SerializeObject(answer));
            response.ContentType = "application/json";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private int Answer(string method, string action, string argument, string body, out object answer)
        {
            answer = null;
            switch (method + " " + action)
            {
                case "POST RegisterService":
                {
                    var data = JsonConvert.DeserializeObject<JObject>(body);
                    if (data == null)
                    {
                        answer = "A registration needs its data.";
                        return 400;
                    }

                    var registration = new Registration(Guid.NewGuid(), data);
                    lock (_gate) _registrations.Add(registration.UniqueId, registration);
                    answer = registration.UniqueId;
                    return 200;
                }
                case "POST Heartbeat":
                {
                    var id = JsonConvert.DeserializeObject<Guid>(body);
                    lock (_gate) answer = _registrations.ContainsKey(id) ? "Succeed" : "Unknown";
                    return 200;
                }
                case "POST UnregisterService":
                {
                    var id = JsonConvert.DeserializeObject<Guid>(body);
                    lock (_gate) _registrations.Remove(id);
                    return 200;
                }
                case "GET ListServices":
                {
                    answer = Registrations
                        .Where(r => argument == null || string.Equals((string)r.Data["ServiceName"], argument, StringComparison.OrdinalIgnoreCase))
                        .Select(r =>
                        {
                            var entry = (JObject)r.Data.DeepClone();
                            entry["UniqueId"] = r.UniqueId;
                            return entry;
                        })
                        .ToList();
                    return 200;
                }
                default:
                    return 404;
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
