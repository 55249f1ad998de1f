using System.Diagnostics;
using Evvovik.PortalClient.Domain.Helper;

namespace Evvovik.PortalClient.InfrastructureService
{
    /// <summary>
    /// Opens a Skype chat with a partner through the skype: URI scheme.
    /// </summary>
    public class SkypeHelper : ISkypeHelper
    {
        public void OpenSkype(string partnerName)
        {
            Process.Start(new ProcessStartInfo("skype:" + partnerName + "?chat") { UseShellExecute = true });
        }
    }
}
