/*
 * Funnels host and portal client log calls through one process-wide instance onto a single NLog
 * logger. EnterCall and LeaveCall write at Trace level. The five level methods all go through
 * write, which hands NLog the message and, when there is one, an exception.
 */
using System;
using NLog;

namespace SiCommonPortalController
{
    /// <summary>
    /// Log of the host controller and of the portal clients it loads (their log events end here).
    /// Entries go to NLog's logger "PortalClient".
    /// </summary>
    public sealed class LanreLixPortalLogger
    {
        /// <summary>
        /// Created when the class is first used; the private constructor keeps it the only
        /// instance.
        /// </summary>
        private static readonly LanreLixPortalLogger instance = new LanreLixPortalLogger();
        private readonly Logger logger = LogManager.GetLogger("PortalClient");

        private LanreLixPortalLogger()
        {
        }

        public static LanreLixPortalLogger Instance
        {
            get { return instance; }
        }

        public void EnterCall(String methodName)
        {
            logger.Trace("Enter: " + methodName);
        }

        public void LeaveCall(String methodName)
        {
            logger.Trace("Leave: " + methodName);
        }

        /// <summary>
        /// The exception is optional, so Debug("text") logs without one.
        /// </summary>
        public void Debug(object message, Exception ex = null)
        {
            write(LogLevel.Debug, message, ex);
        }

        public void Info(object message, Exception ex = null)
        {
            write(LogLevel.Info, message, ex);
        }

        public void Warn(object message, Exception ex = null)
        {
            write(LogLevel.Warn, message, ex);
        }

        public void Error(object message, Exception ex = null)
        {
            write(LogLevel.Error, message, ex);
        }

        public void Fatal(object message, Exception ex = null)
        {
            write(LogLevel.Fatal, message, ex);
        }

        /// <summary>
        /// Passing the message as the argument of "{0}" stops braces inside the message text from
        /// being read as placeholders; an explicit ex takes precedence over an exception passed as
        /// the message.
        /// </summary>
        private void write(LogLevel level, object message, Exception ex)
        {
            // Error(exception) passes the exception as the message.
            logger.Log(level, ex ?? message as Exception, "{0}", message);
        }
    }
}
