/*
 * A Heartbeat that counts send failures and invokes MaximumErrorCountReached when failures keep
 * arriving close together. Each failure is first reported by the base class and then compared with
 * the time of the previous one.
 */
using System;
using Microsoft.Extensions.Logging;
using Evvovik.Threading;

namespace Evvovik.Registration
{
    class ErrorHandlingHeartbeat : Heartbeat
    {
        private readonly TimeSpan _errorTimeFrame;

        public int MaximumAllowedErrorCount { get; }
        public int ErrorCount { get; private set; }
        public DateTime LastFailure { get; private set; }
        public EventHandler MaximumErrorCountReached;

        public ErrorHandlingHeartbeat(ILogger logger, UrlBuilder urlBuilder, TimeSpan interval, IRegistrationClientFactory clientFactory, IPeriodicTaskFactory periodicTaskFactory, ErrorHandlingHeartbeatOptions options = null)
            : base(logger, urlBuilder, interval, clientFactory, periodicTaskFactory)
        {
            MaximumAllowedErrorCount = options?.MaximumAllowedErrorCount ?? 3;
            _errorTimeFrame = options?.ErrorTimeFrame ?? TimeSpan.FromSeconds(30);

            // MinValue puts the first failure outside the window, so that failure starts the count
            // at 1.
            LastFailure = DateTime.MinValue;
        }

        protected override void RaiseError(Exception ex)
        {
            base.RaiseError(ex);

            var lastFailure = LastFailure;
            var now = LastFailure = DateTime.UtcNow;

            // The window is measured from the previous failure, not the first. With the defaults
            // of 3 and 30s, failures at 0s, 10s, 20s and 35s give counts 1, 2, 3 and 4, and the
            // fourth fires the handler. Any later failure that comes within 30s fires it again,
            // and a gap over 30s resets the count to 1.
            if (lastFailure + _errorTimeFrame >= now)
            {
                if (++ErrorCount > MaximumAllowedErrorCount)
                {
                    MaximumErrorCountReached?.Invoke(this, EventArgs.Empty);
                }
            }
            else
            {
                ErrorCount = 1;
            }
        }
    }
}
