// Stands for the product's logging library Evvovik.Connect.Logging (not in the code base): a logger per
// class, written from the calls in parts 033, 034 and 037, that hands every entry on to NLog.
using System;

namespace Evvovik.Connect.Logging.Interfaces
{
    /// <summary>The level methods that callers reach through IClassLogger.Log.</summary>
    public interface ILog
    {
        void Debug(string message);
        void DebugFormat(string format, params object[] args);
        void Info(string message);
        void InfoFormat(string format, params object[] args);
        void WarnFormat(string format, params object[] args);
        void Error(string message, Exception exception = null);
        void ErrorFormat(string format, params object[] args);
        void Fatal(string message);
    }

    /// <summary>Logger of one class.</summary>
    public interface IClassLogger
    {
        ILog Log { get; }
        void Error(string message);
        void ErrorFormat(string format, params object[] args);
    }
}

namespace Evvovik.Connect.Logging.Frontend.Library
{
    using Evvovik.Connect.Logging.Interfaces;

    public static class LoggerFactory
    {
        public static IClassLogger GetClassLogger(Type type)
        {
            return new NLogClassLogger(NLog.LogManager.GetLogger(type.FullName));
        }

        private sealed class NLogClassLogger : IClassLogger, ILog
        {
            private readonly NLog.Logger _logger;

            public NLogClassLogger(NLog.Logger logger)
            {
                _logger = logger;
            }

            public ILog Log { get { return this; } }

            public void Debug(string message) { _logger.Debug(message); }
            public void DebugFormat(string format, params object[] args) { _logger.Debug(format, args); }
            public void Info(string message) { _logger.Info(message); }
            public void InfoFormat(string format, params object[] args) { _logger.Info(format, args); }
            public void WarnFormat(string format, params object[] args) { _logger.Warn(format, args); }
            public void Error(string message) { _logger.Error(message); }
            public void Error(string message, Exception exception) { _logger.Error(exception, message); }
            public void ErrorFormat(string format, params object[] args) { _logger.Error(format, args); }
            public void Fatal(string message) { _logger.Fatal(message); }
        }
    }
}
