namespace Evvovik.Framework.Application
{
    /// <summary>
    /// The registry server: server mode, hosted on the server's ip and port. The server always
    /// hosts its plugins, so framework hosting is on from the start.
    /// </summary>
    public class ServerApplication : FrameworkApplication
    {
        public ServerApplication(string productName, string hostingAddress, string version)
            : base(productName, hostingAddress, version, true)
        {
            StartInfo.FrameworkHosting = true;
        }

        public string AnotherServerIsRunning { get; set; }
        public string DatabaseError { get; set; }
        public string ExitingText { get; set; }
        public string RestartingText { get; set; }
        public string UnknownError { get; set; }

        /// <summary>
        /// Error when the framework did not start or its addresses are held (by another server);
        /// warning when a plugin could not load its configuration from its database; else the
        /// plugins are registered.
        /// </summary>
        public override bool? GetFrameworkResult(out string message)
        {
            if (!StartInfo.IsStartedFramework)
            {
                return GetStartError(UnknownError, out message);
            }
            if (!StartInfo.IsStartedAppdomainController || !StartInfo.IsStartedFrameworkController)
            {
                message = AnotherServerIsRunning;
                return null;
            }
            if (!StartInfo.IsRegisteredApiController)
            {
                message = DatabaseError;
                return false;
            }
            message = ServicesRegistered;
            return true;
        }
    }
}
