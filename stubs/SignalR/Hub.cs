// Stand-in for the SignalR 2 server side (not served here): the hub base class, its caller context,
// the client proxies that push calls to a connection, and HubException. Called members only.
using System;
using System.Dynamic;
using System.Threading.Tasks;

namespace Microsoft.AspNet.SignalR
{
    /// <summary>Base of the hubs: one instance per call; Context and Clients are set before the call.</summary>
    public abstract class Hub : IDisposable
    {
        public HubCallerContext Context { get; set; }

        public HubCallerConnectionContext Clients { get; set; }

        /// <summary>Called when a connection of this hub goes away (stopCalled: the client stopped it).</summary>
        public virtual Task OnDisconnected(bool stopCalled)
        {
            return Task.FromResult(0);
        }

        public void Dispose()
        {
        }
    }

    public class HubCallerContext
    {
        public HubCallerContext(string connectionId)
        {
            ConnectionId = connectionId;
        }

        public string ConnectionId { get; }
    }

    /// <summary>Reaches the clients of one hub: a method called on Client(id) runs on that client.</summary>
    public class HubCallerConnectionContext
    {
        private readonly string _hubName;

        internal HubCallerConnectionContext(string hubName)
        {
            _hubName = hubName;
        }

        public dynamic Client(string connectionId)
        {
            return new ClientProxy(_hubName, connectionId);
        }

        private sealed class ClientProxy : DynamicObject
        {
            private readonly string _hubName;
            private readonly string _connectionId;

            public ClientProxy(string hubName, string connectionId)
            {
                _hubName = hubName;
                _connectionId = connectionId;
            }

            public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
            {
                result = HubDispatcher.Send(_connectionId, _hubName, binder.Name, args);
                return true;
            }
        }
    }

    /// <summary>An error whose message (and data) the calling client gets even without detailed errors.</summary>
    [Serializable]
    public class HubException : Exception
    {
        public HubException()
        {
        }

        public HubException(string message) : base(message)
        {
        }

        public HubException(string message, object errorData) : base(message)
        {
            ErrorData = errorData;
        }

        public object ErrorData { get; }
    }
}
