using NLog;

namespace FenraNo.Diagnostics
{
    /// <summary>
    /// Logger of the control library, written through NLog.
    /// </summary>
    public static class LanreLixLogger
    {
        private static readonly Logger Logger = LogManager.GetLogger("FenraNo");

        public static void Trace(string message) => Logger.Trace(message);

        public static void Debug(string message) => Logger.Debug(message);

        /// <summary>An error that points at a programming fault (wrong set-up) rather than at the user.</summary>
        public static void DevError(string message) => Logger.Error(message);
    }
}
