// Stand-in for the SignalR 2 server side (not served here): serves the hubs of the loaded assemblies
// under "/signalr" over the long polling transport (negotiate, connect, start, send, poll, reconnect,
// ping, abort) that the SignalR 2 clients speak, calls hub methods and queues the calls that hubs
// make on clients until the client's next poll.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Microsoft.Owin;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.AspNet.SignalR
{
    internal static class HubDispatcher
    {
        private const string ProtocolVersion = "2.1";
        private static readonly TimeSpan PollTimeout = TimeSpan.FromSeconds(20);
        private static readonly ConcurrentDictionary<string, Connection> Connections = new ConcurrentDictionary<string, Connection>();

        internal static bool EnableDetailedErrors { get; set; }

        /// <summary>Queues a call of a client method for one connection; unknown connections are skipped.</summary>
        internal static Task Send(string connectionId, string hubName, string method, object[] args)
        {
            Connection connection;
            if (connectionId != null && Connections.TryGetValue(connectionId, out connection))
            {
                string clientHubName;
                connection.HubNames.TryGetValue(hubName, out clientHubName);
                connection.Enqueue(new JObject
                {
                    ["H"] = clientHubName ?? hubName,
                    ["M"] = method,
                    ["A"] = new JArray(args.Select(a => a == null ? JValue.CreateNull() : JToken.FromObject(a)))
                });
            }
            return Task.FromResult(0);
        }

        internal static async Task Process(IOwinContext context, string command)
        {
            var query = context.Request.QueryString;
            if (command == "negotiate")
            {
                foreach (var name in HubNames(query["connectionData"]))
                {
                    FindHub(name);
                }
                // The token is the bare connection id, where SignalR hands out a protected token
                // that it unprotects to find the id.
                var id = Guid.NewGuid().ToString();
                await Write(context, new JObject
                {
                    ["Url"] = context.PathBase + "/signalr",
                    ["ConnectionToken"] = id,
                    ["ConnectionId"] = id,
                    ["KeepAliveTimeout"] = 20.0,
                    ["DisconnectTimeout"] = 30.0,
                    ["ConnectionTimeout"] = PollTimeout.TotalSeconds,
                    ["TryWebSockets"] = false,
                    ["ProtocolVersion"] = ProtocolVersion,
                    ["TransportConnectTimeout"] = 5.0,
                    ["LongPollDelay"] = 0.0
                });
                return;
            }

            if (command == "ping")
            {
                await Write(context, new JObject { ["Response"] = "pong" });
                return;
            }

            // Only long polling is served; SignalR also offers WebSockets, server-sent events and
            // forever frames, and negotiate here tells the client not to try WebSockets.
            if (query["transport"] != "longPolling")
            {
                throw new HttpException(400, "Transport is not supported: " + query["transport"]);
            }
            var token = query["connectionToken"];
            if (string.IsNullOrEmpty(token))
            {
                throw new HttpException(400, "The connection token is missing.");
            }

            Connection connection;
            switch (command)
            {
                // No OnConnected or OnReconnected is called on the hubs here, as SignalR does on
                // connect and reconnect.
                case "connect":
                    connection = new Connection();
                    foreach (var name in HubNames(query["connectionData"]))
                    {
                        connection.HubNames[FindHub(name).Name] = name;
                    }
                    Connections[token] = connection;
                    await Write(context, new JObject { ["C"] = connection.Cursor, ["S"] = 1, ["M"] = new JArray() });
                    return;
                case "start":
                    GetConnection(token);
                    await Write(context, new JObject { ["Response"] = "started" });
                    return;
                case "poll":
                case "reconnect":
                    connection = GetConnection(token);
                    // The messageId the client sends is not read: a poll takes and drops the
                    // queued messages, while SignalR reads on from the client's cursor, so an
                    // answer that never reached the client is sent again there.
                    var messages = await connection.Take(PollTimeout).ConfigureAwait(false);
                    await Write(context, new JObject { ["C"] = connection.Cursor, ["M"] = new JArray(messages) });
                    return;
                case "send":
                    connection = GetConnection(token);
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = await reader.ReadToEndAsync().ConfigureAwait(false);
                    }
                    var data = HttpUtility.ParseQueryString(body)["data"];
                    await Write(context, await Invoke(token, connection, JObject.Parse(data)).ConfigureAwait(false));
                    return;
                // Only an abort removes a connection and calls OnDisconnected; a client that stops
                // polling is never timed out here, so OnDisconnected(false) does not come, as it
                // does in SignalR after the disconnect timeout.
                case "abort":
                    if (Connections.TryRemove(token, out connection))
                    {
                        connection.Close();
                        foreach (var hubName in connection.HubNames.Keys)
                        {
                            await NewHub(FindHub(hubName), token).OnDisconnected(true).ConfigureAwait(false);
                        }
                    }
                    return;
                default:
                    throw new HttpException(404, "Unknown SignalR request: " + command);
            }
        }

        private static Connection GetConnection(string token)
        {
            Connection connection;
            if (!Connections.TryGetValue(token, out connection))
            {
                throw new HttpException(403, "The connection is unknown or gone: " + token);
            }
            return connection;
        }

        /// <summary>Runs one hub method call ({"H","M","A","I"}) and gives its result message ({"I","R"} or {"I","E"}).</summary>
        private static async Task<JObject> Invoke(string connectionId, Connection connection, JObject call)
        {
            // Caller state ("S") is neither read nor sent back here, unlike SignalR.
            var result = new JObject { ["I"] = call.Value<string>("I") };
            var hubName = call.Value<string>("H");
            var methodName = call.Value<string>("M");
            var args = call["A"] as JArray ?? new JArray();
            try
            {
                var hubType = FindHub(hubName);
                var method = hubType.GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m =>
                    string.Equals(m.Name, methodName, StringComparison.OrdinalIgnoreCase)
                    && m.GetParameters().Length == args.Count
                    && typeof(Hub).IsAssignableFrom(m.GetBaseDefinition().DeclaringType)
                    && m.GetBaseDefinition().DeclaringType != typeof(Hub));
                if (method == null)
                {
                    throw new HubException($"'{methodName}' method could not be resolved on hub '{hubName}'.");
                }
                var parameters = method.GetParameters().Select((p, i) => args[i].ToObject(p.ParameterType)).ToArray();
                object value;
                using (var hub = NewHub(hubType, connectionId))
                {
                    try
                    {
                        value = method.Invoke(hub, parameters);
                    }
                    catch (TargetInvocationException e)
                    {
                        throw e.InnerException;
                    }
                    var task = value as Task;
                    if (task != null)
                    {
                        await task.ConfigureAwait(false);
                        value = method.ReturnType.IsGenericType ? method.ReturnType.GetProperty("Result").GetValue(task) : null;
                    }
                }
                if (method.ReturnType != typeof(void) && method.ReturnType != typeof(Task))
                {
                    result["R"] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                }
            }
            catch (HubException e)
            {
                result["E"] = e.Message;
                result["H"] = true;
                if (e.ErrorData != null)
                {
                    result["D"] = JToken.FromObject(e.ErrorData);
                }
            }
            catch (Exception e)
            {
                result["E"] = EnableDetailedErrors ? e.Message : $"There was an error invoking Hub method '{hubName}.{methodName}'.";
            }
            return result;
        }

        private static Hub NewHub(Type hubType, string connectionId)
        {
            var hub = (Hub)Activator.CreateInstance(hubType);
            hub.Context = new HubCallerContext(connectionId);
            hub.Clients = new HubCallerConnectionContext(hubType.Name);
            return hub;
        }

        /// <summary>The hub names that the client lists in connectionData ([{"Name":"x"}]).</summary>
        private static IEnumerable<string> HubNames(string connectionData)
        {
            if (string.IsNullOrEmpty(connectionData))
            {
                return Enumerable.Empty<string>();
            }
            return JArray.Parse(connectionData).OfType<JObject>()
                .Select(o => o.GetValue("Name", StringComparison.OrdinalIgnoreCase)?.ToString())
                .Where(n => !string.IsNullOrEmpty(n));
        }

        /// <summary>The hub class of that name (case ignored) among the assemblies loaded in this AppDomain.</summary>
        private static Type FindHub(string name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                catch (Exception)
                {
                    continue;
                }
                // Only the class name is matched; a HubName attribute, which SignalR uses for the
                // hub's name, is not read here.
                var hub = types.FirstOrDefault(t => typeof(Hub).IsAssignableFrom(t) && !t.IsAbstract
                    && string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
                if (hub != null)
                {
                    return hub;
                }
            }
            throw new HttpException(500, $"'{name}' Hub could not be resolved.");
        }

        private static async Task Write(IOwinContext context, JObject message)
        {
            var bytes = Encoding.UTF8.GetBytes(message.ToString(Formatting.None));
            context.Response.ContentType = "application/json; charset=UTF-8";
            context.Response.ContentLength64 = bytes.Length;
            await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length).ConfigureAwait(false);
        }

        /// <summary>One client connection: the client calls waiting for its next poll.</summary>
        private sealed class Connection
        {
            private readonly List<JObject> _pending = new List<JObject>();
            private TaskCompletionSource<bool> _signal = new TaskCompletionSource<bool>();
            private long _cursor;
            private bool _closed;

            public ConcurrentDictionary<string, string> HubNames { get; } = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public string Cursor => Interlocked.Read(ref _cursor).ToString();

            public void Enqueue(JObject message)
            {
                lock (_pending)
                {
                    _pending.Add(message);
                    Interlocked.Increment(ref _cursor);
                    _signal.TrySetResult(true);
                }
            }

            public void Close()
            {
                lock (_pending)
                {
                    _closed = true;
                    _signal.TrySetResult(true);
                }
            }

            /// <summary>Waits until a message is queued (or the timeout or close), then takes all queued messages.</summary>
            public async Task<JObject[]> Take(TimeSpan timeout)
            {
                Task wait;
                lock (_pending)
                {
                    if (_pending.Count == 0 && !_closed)
                    {
                        _signal = new TaskCompletionSource<bool>();
                    }
                    wait = _signal.Task;
                }
                await Task.WhenAny(wait, Task.Delay(timeout)).ConfigureAwait(false);
                lock (_pending)
                {
                    var messages = _pending.ToArray();
                    _pending.Clear();
                    return messages;
                }
            }
        }
    }
}
