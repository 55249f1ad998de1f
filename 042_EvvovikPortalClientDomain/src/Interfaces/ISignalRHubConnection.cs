/*
 * Abstracts a SignalR client hub connection: create hub proxies, start asynchronously, stop
 * synchronously, and observe closing.
 */
using Microsoft.AspNet.SignalR.Client;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.Domain.Interfaces
{
    public interface ISignalRHubConnection
    {
        event ConnectionClosedEventHandler ClosedEvent;

        IHubProxy CreateHubProxy(string hubName);

        Task Start();

        void Stop();
    }
}
