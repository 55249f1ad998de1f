using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;

namespace Evvovik.DentalPortal.ConnectCenter.NovaEventManager
{
    /// <summary>
    /// The data of one start notification: product and version are fixed, the rest is set after.
    /// </summary>
    public class NovaApplicationStartedEventArgs : INovaApplicationStartedEventArgs
    {
        public NovaApplicationStartedEventArgs(string productName, string version)
        {
            ProductName = productName;
            Version = version;
        }

        public string ProductName { get; private set; }
        public string Version { get; private set; }
        public string ApplicationBaseDirectory { get; set; }
        public string CultureInfoName { get; set; }
        public string JsonPayload { get; set; }
    }
}
