/*
 * Optional settings for ErrorHandlingHeartbeat; a null value makes it fall back to its defaults of
 * 3 allowed errors and a 30-second window.
 */
using System;

namespace Evvovik.Registration
{
    public class ErrorHandlingHeartbeatOptions
    {
        public int? MaximumAllowedErrorCount { get; }

        public TimeSpan? ErrorTimeFrame { get; }

        public ErrorHandlingHeartbeatOptions(int? maximumAllowedErrorCount = null, TimeSpan? errorTimeFrame = null)
        {
            MaximumAllowedErrorCount = maximumAllowedErrorCount;
            ErrorTimeFrame = errorTimeFrame;
        }
    }
}
