using System;
using SiCommonPortalInterface;

namespace SiCommonPortalController
{
    /// <summary>
    /// A portal client the controller has created: the client object, its type and id, and what it
    /// was initialized with (ControlData stays null until the first Initialize).
    /// </summary>
    public class LanreLixPortalClientData
    {
        public SiIPortalInterface PortalClient { get; set; }
        public SiEPortalClientType ClientType { get; set; }
        public String PortalClientId { get; set; }
        public LanreLixPortalControlData ControlData { get; set; }
        public LanreLixPortalEnvironmentData EnvironmentData { get; set; }
        public object GuiControl { get; set; }
        public bool IsInBackground { get; set; }
    }
}
