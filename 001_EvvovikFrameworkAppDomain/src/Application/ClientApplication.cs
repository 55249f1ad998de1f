namespace Evvovik.Framework.Application
{
    /// <summary>The launcher: client mode, hosted on the client's ip and port.</summary>
    public class ClientApplication : FrameworkApplication
    {
        public ClientApplication(string productName, string hostingAddress, string version)
            : base(productName, hostingAddress, version, false)
        {
        }

        public string AppDomainCouldNotStarted { get; set; }
        public string LostTheConnection { get; set; }
        public string NoServicesRegistered { get; set; }
        public string Restarting { get; set; }
        public string ServerIsUnreachable { get; set; }

        /// <summary>
        /// Error when the framework did not start; warning when no server was found or a plugin
        /// could not register; else the plugins are registered.
        /// </summary>
        public override bool? GetFrameworkResult(out string message)
        {
            if (!StartInfo.IsStartedFramework)
            {
                return GetStartError(AppDomainCouldNotStarted, out message);
            }
            if (!StartInfo.IsDiscovered)
            {
                message = ServerIsUnreachable;
                return false;
            }
            if (!StartInfo.IsRegisteredApiController || !StartInfo.IsRegisteredRegistryController)
            {
                message = NoServicesRegistered;
                return false;
            }
            message = ServicesRegistered;
            return true;
        }
    }
}
