/*
 * Sends a periodic heartbeat for one registered service through an IRegistrationClient and reports
 * the outcome through events. The constructor wires SendHeartbeatAsync into a periodic task. Start
 * stores the service identity and starts that task, and Stop, or disposing the handle Start
 * returns, halts it. Start and Stop are serialized by one lock, and each tick reads the fields set
 * in Start. An unknown-service response raises RegistrationRequired, while exceptions go through
 * the overridable RaiseError.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Evvovik.Threading;

namespace Evvovik.Registration
{
    public class Heartbeat
    {
        private readonly ILogger _logger;
        private readonly IPeriodicTask _periodicTask;
        private readonly object _lock;
        private Uri _heartbeatUrl;
        private Guid _serviceId;
        private string _serviceName;
        private readonly IRegistrationClient _client;

        public UrlBuilder UrlBuilder { get; }

        public bool IsActive { get; private set; }

        public Guid ServiceId => _serviceId;

        public event EventHandler RegistrationRequired;

        public event EventHandler<HeartbeatEventArgs> HeartbeatError;

        public Heartbeat(
            ILogger logger,
            UrlBuilder urlBuilder,
            TimeSpan interval,
            IRegistrationClientFactory clientFactory,
            IPeriodicTaskFactory periodicTaskFactory)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            UrlBuilder = urlBuilder ?? throw new ArgumentNullException(nameof(urlBuilder));
            // The client is created once here from the URL builder and reused by every tick.
            _client = clientFactory.CreateClient(UrlBuilder);

            _lock = new object();

            // The factory is given the interval and SendHeartbeatAsync as the callback, and the
            // task is started only by Start.
            _periodicTask = periodicTaskFactory?.Create(interval, SendHeartbeatAsync)
                ?? throw new ArgumentNullException(nameof(periodicTaskFactory));
        }

        public IDisposable Start(Guid serviceId, string serviceName)
        {
            lock (_lock)
            {
                if (IsActive)
                {
                    throw new InvalidOperationException("Heartbeat has been started already.");
                }

                // The URL resolved here is used only in log messages and event text; the client
                // posts to the URL it resolved from the same builder when it was created.
                _heartbeatUrl = UrlBuilder.GetHeartbeatUrl();

                // The identity is stored before the task starts so the first tick already sends
                // the right service id.
                _serviceId = serviceId;
                _serviceName = serviceName;

                _periodicTask.Start();

                IsActive = true;
                _logger.LogInformation("Heartbeat sender of {ServiceName} started. ServiceId: {ServiceId}, Url: {HeartbeatUrl}", serviceName, serviceId, _heartbeatUrl);

                // Disposing the returned handle just calls Stop, after which Start may run again
                // with a new identity.
                return new Disposable(this);
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                if (IsActive)
                {
                    // This waits at most 5 seconds for the task to stop while holding the lock,
                    // and marks the heartbeat inactive even if that wait times out.
                    _periodicTask.Stop().Wait(TimeSpan.FromSeconds(5));
                    IsActive = false;
                    _logger.LogInformation("Heartbeat sender of {ServiceName} stopped. Url: {HeartbeatUrl}", _serviceName, _heartbeatUrl);
                }
            }
        }

        private async Task SendHeartbeatAsync(CancellationToken cancellationToken)
        {
            try
            {
                var result = await _client.SendHeartbeat(_serviceId, cancellationToken);
                switch (result)
                {
                    case HeartbeatResult.Succeed:
                        _logger.LogDebug("Heartbeat of {ServiceName} sent successfully. Service Id: {ServiceId}, server url: {ServiceUrl}", _serviceName, _serviceId, _heartbeatUrl);
                        break;
                    // Unknown means the server does not know this service id, and
                    // RegistrationRequired lets subscribers register again.
                    case HeartbeatResult.Unknown:
                        _logger.LogWarning("Heartbeat of {ServiceName} failed, the service is not registered on the server. Service Id: {ServiceId}, server url: {HeartbeatUrl}", _serviceName, _serviceId, _heartbeatUrl);
                        RegistrationRequired?.Invoke(this, EventArgs.Empty);
                        break;
                    default:
                        _logger.LogError("Heartbeat of {ServiceName} failed, the server responded with an unknown result. Service Id: {ServiceUrl}, server url: {HeartbeatUrl}", _serviceName, _serviceId, _heartbeatUrl);
                        break;
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is only logged at debug level and is not passed to RaiseError, so
                // it never counts as a failure.
                _logger.LogDebug(default, ex, "Heartbeat of {ServiceName} has been stopped. Service Id: {ServiceId}, server url: {HeartbeatUrl}", _serviceName, _serviceId, _heartbeatUrl);
            }
            catch (Exception ex)
            {
                _logger.LogError(default, ex, "Error during sending a heartbeat of {ServiceName}. Service Id: {ServiceId}, server url: {HeartbeatUrl}", _serviceName, _serviceId, _heartbeatUrl);
                RaiseError(ex);
            }
        }

        /// <summary>
        /// ErrorHandlingHeartbeat overrides this; it calls this first and then counts the failure.
        /// </summary>
        protected virtual void RaiseError(Exception ex)
        {
            HeartbeatError?.Invoke(this, new HeartbeatEventArgs($"Error during sending a heartbeat of {_serviceName}. Service Id: {_serviceId}, server url: {_heartbeatUrl}", ex));
        }

        private class Disposable : IDisposable
        {
            private readonly Heartbeat _heartbeat;

            public Disposable(Heartbeat heartbeat)
            {
                _heartbeat = heartbeat;
            }

            public void Dispose()
            {
                _heartbeat.Stop();
            }
        }
    }
}
