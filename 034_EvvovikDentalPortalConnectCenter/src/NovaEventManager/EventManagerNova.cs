/*
 * Hosts this object as a one-way WCF endpoint and passes each application start report on to one
 * listener. Start wraps this very instance in a ServiceHost, choosing the binding by the URI
 * scheme, and Stop closes that host, aborting it when closing throws. The four-argument
 * notification forwards to the five-argument one, which packs its values into
 * NovaApplicationStartedEventArgs, calls the listener and logs any exception instead of rethrowing
 * it. With a single instance and multiple concurrency, the listener may be called from several WCF
 * threads at once.
 */
using System;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Evvovik.Connect.Logging.Frontend.Library;
using Evvovik.Connect.Logging.Interfaces;
using Evvovik.ConnectCenter.AutoUpdate.InterfacesNova;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;

namespace Evvovik.DentalPortal.ConnectCenter.NovaEventManager
{
    /// <summary>
    /// Receives the start notifications of the applications (one-way WCF service at
    /// {serviceUri}/{serviceName}, by default net.pipe://localhost/EvvovikConnectCenterAutoUpdateEventManager)
    /// and hands each one to the listener, the UpdatesViewModel.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class EventManagerNova : IConnectCenterNotificationController
    {
        private static readonly IClassLogger Log = LoggerFactory.GetClassLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly INovaEventListener _listener;
        private readonly string _serviceUri;
        private readonly string _serviceName;
        /// <summary>
        /// Null before Start and after Stop; set by Start even when opening the host fails.
        /// </summary>
        private ServiceHost _host;

        public EventManagerNova(INovaEventListener listener, string serviceUri, string serviceName)
        {
            _listener = listener;
            _serviceUri = serviceUri;
            _serviceName = serviceName;
        }

        public void NovaApplicationStarted(string productName, string version, string applicationBaseDirectory, string cultureInfoName)
        {
            // Callers of the four-argument operation reach the listener with JsonPayload set to
            // null.
            NovaApplicationStarted(productName, version, applicationBaseDirectory, cultureInfoName, null);
        }

        public void NovaApplicationStarted(string productName, string version, string applicationBaseDirectory, string cultureInfoName, string jsonPayload)
        {
            Log.Log.InfoFormat("Application started: {0} {1} in {2}", productName, version, applicationBaseDirectory);
            try
            {
                // The listener runs on the WCF thread that carries the call, and anything it
                // throws is caught below.
                _listener.OnNovaApplicationStarted(new NovaApplicationStartedEventArgs(productName, version)
                {
                    ApplicationBaseDirectory = applicationBaseDirectory,
                    CultureInfoName = cultureInfoName,
                    JsonPayload = jsonPayload
                });
            }
            catch (Exception ex)
            {
                // One-way call: the caller never sees a fault, so it is logged here.
                Log.Log.Error("Handling the start notification failed", ex);
            }
        }

        /// <summary>
        /// Opens the service; a net.pipe address gets the named pipe binding, any other address
        /// (http) the basic HTTP binding.
        /// </summary>
        public void Start()
        {
            var baseUri = new Uri(_serviceUri);
            Binding binding = baseUri.Scheme == Uri.UriSchemeNetPipe ? new NetNamedPipeBinding() : new BasicHttpBinding();
            // Handing an instance to ServiceHost requires InstanceContextMode.Single, which the
            // attribute on the class sets.
            _host = new ServiceHost(this, baseUri);
            _host.AddServiceEndpoint(typeof(IConnectCenterNotificationController), binding, _serviceName);
            try
            {
                _host.Open();
            }
            catch (Exception ex)
            {
                // A failed Open is only logged, so the program runs on without notifications;
                // _host stays set, so Stop still closes or aborts it.
                Log.Log.Error("Could not open the notification service at " + _serviceUri + "/" + _serviceName, ex);
            }
        }

        public void Stop()
        {
            if (_host == null)
            {
                return;
            }
            try
            {
                // Close throws on a faulted host, and Abort then tears the host down without
                // waiting.
                _host.Close();
            }
            catch (Exception)
            {
                _host.Abort();
            }
            _host = null;
        }
    }
}
