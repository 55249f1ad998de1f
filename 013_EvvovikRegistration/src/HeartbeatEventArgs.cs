/*
 * Event data for HeartbeatError, carrying a formatted description of the failed heartbeat and the
 * exception that caused it.
 */
using System;

namespace Evvovik.Registration
{
    public class HeartbeatEventArgs : EventArgs
    {
        public string Message { get; }
        public Exception Exception { get; }

        public HeartbeatEventArgs(string message, Exception exception)
        {
            Message = message;
            Exception = exception;
        }
    }
}
