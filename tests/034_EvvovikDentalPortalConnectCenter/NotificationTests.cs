/*
 * Hosts EventManagerNova on a free loopback port and posts raw SOAP messages to it over HTTP. It
 * checks that each start notification reaches the listener with its fields. The service calls the
 * listener on its own thread, so the received arguments pass through a blocking collection that
 * the test waits on with a timeout. The manager is started before any send and stopped in finally,
 * so the port is released even when an assert fails.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.NovaEventManager;
using Xunit;

namespace Evvovik.Tests.ConnectCenter
{
    public class NotificationTests
    {
        /// <summary>
        /// Stands in the place of UpdatesViewModel (the listener CompositionRoot gives), whose WPF
        /// dispatcher does not run here.
        /// </summary>
        private class RecordingListener : INovaEventListener
        {
            /// <summary>
            /// Thread-safe queue: TryTake with a timeout lets the test wait for a call made on the
            /// service's thread.
            /// </summary>
            public readonly BlockingCollection<INovaApplicationStartedEventArgs> Received = new BlockingCollection<INovaApplicationStartedEventArgs>();
            public void OnNovaApplicationStarted(INovaApplicationStartedEventArgs eventArgs) { Received.Add(eventArgs); }
        }

        // A one-way call of the contract IConnectCenterNotificationController (default namespace)
        // as BasicHttpBinding carries it: operation V1 is the one that 026 calls.
        private static void Send(string address, string operation, string parameters)
        {
            // The operation element sits in the contract's default namespace. Parameters are
            // inserted as raw XML, with no escaping.
            var body = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + operation +
                       " xmlns=\"http://tempuri.org/\">" + parameters + "</" + operation + "></s:Body></s:Envelope>";
            using (var client = new WebClient())
            {
                client.Headers.Add("Content-Type", "text/xml; charset=utf-8");
                // The quoted SOAPAction must be the contract namespace plus the interface and
                // operation names for the call to be dispatched.
                client.Headers.Add("SOAPAction", "\"http://tempuri.org/IConnectCenterNotificationController/" + operation + "\"");
                client.UploadString(address, body);
            }
        }

        [Fact]
        public void EventManagerHandsTheStartNotificationsToItsListener()
        {
            // Mono's service host leaves a completed TransactionScope on the thread that runs it,
            // and later SQLite connections on that thread refuse to open: it gets a thread of its own.
            System.Exception failure = null;
            // Any exception is captured in the closure and rethrown after Join.
            var thread = new System.Threading.Thread(() =>
            {
                try { HandsTheStartNotificationsToItsListener(); }
                catch (System.Exception e) { failure = e; }
            });
            thread.Start();
            thread.Join();
            // ExceptionDispatchInfo rethrows on the test thread and keeps the original stack
            // trace.
            if (failure != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
        }

        private static void HandsTheStartNotificationsToItsListener()
        {
            // Binding port 0 lets the system pick a free port. It is read and released for the
            // manager to take, leaving a short window in which another process could claim it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var recorder = new RecordingListener();
            // The base address plus the service name gives the endpoint address used below.
            var manager = new EventManagerNova(recorder, "http://127.0.0.1:" + port, "EvvovikConnectCenterAutoUpdateEventManager");
            manager.Start();
            try
            {
                var address = "http://127.0.0.1:" + port + "/EvvovikConnectCenterAutoUpdateEventManager";
                // The V1 call carries an empty cultureInfoName and no jsonPayload, so JsonPayload
                // must arrive null.
                Send(address, "NovaApplicationStarted",
                    "<productName>CEREC</productName><version>5.2.1</version><applicationBaseDirectory>/opt/cerec/</applicationBaseDirectory><cultureInfoName></cultureInfoName>");
                INovaApplicationStartedEventArgs first;
                // Waits up to 10000 ms; a false result fails the test instead of hanging it.
                Assert.True(recorder.Received.TryTake(out first, 10000));
                Assert.Equal("CEREC", first.ProductName);
                Assert.Equal("5.2.1", first.Version);
                Assert.Equal("/opt/cerec/", first.ApplicationBaseDirectory);
                Assert.Null(first.JsonPayload);

                // The V2 call adds a culture name and a JSON payload, and both must come through
                // unchanged.
                Send(address, "NovaApplicationStartedV2",
                    "<productName>inLab</productName><version>22.0</version><applicationBaseDirectory>/opt/inlab/</applicationBaseDirectory><cultureInfoName>de-DE</cultureInfoName><jsonPayload>{\"BlockDBVersion\":\"7\"}</jsonPayload>");
                INovaApplicationStartedEventArgs second;
                Assert.True(recorder.Received.TryTake(out second, 10000));
                Assert.Equal("de-DE", second.CultureInfoName);
                Assert.Equal("{\"BlockDBVersion\":\"7\"}", second.JsonPayload);
            }
            finally
            {
                manager.Stop();
            }
        }
    }
}
