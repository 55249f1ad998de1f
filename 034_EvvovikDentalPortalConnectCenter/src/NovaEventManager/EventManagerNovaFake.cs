using Evvovik.ConnectCenter.AutoUpdate.InterfacesNova;

namespace Evvovik.DentalPortal.ConnectCenter.NovaEventManager
{
    /// <summary>
    /// Notification controller for the designer: it opens no service and drops every notification.
    /// </summary>
    public class EventManagerNovaFake : IConnectCenterNotificationController
    {
        public void NovaApplicationStarted(string productName, string version, string applicationBaseDirectory, string cultureInfoName)
        {
        }

        public void NovaApplicationStarted(string productName, string version, string applicationBaseDirectory, string cultureInfoName, string jsonPayload)
        {
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }
    }
}
