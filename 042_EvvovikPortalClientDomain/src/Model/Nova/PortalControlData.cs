namespace Evvovik.PortalClient.Domain.Model.Nova
{
    /// <summary>
    /// The client's form of the host's control data (SiCommonPortalInterface.LanreLixPortalControlData),
    /// built by the hub (039 convertControlData): configuration, GUI configuration, product and
    /// the optional logins. No file held it.
    /// </summary>
    public class PortalControlData
    {
        public PortalControlData(ComConfigurationInfo comConfigurationInfo, GUIConfigurationInfo guiConfigurationInfo,
            ComProductInfo comProductInfo, ComLoginInfo comLoginInfo)
        {
            ComConfigurationInfo = comConfigurationInfo;
            GuiConfigurationInfo = guiConfigurationInfo;
            ComProductInfo = comProductInfo;
            ComLoginInfo = comLoginInfo;
        }

        public ComConfigurationInfo ComConfigurationInfo { get; }

        public GUIConfigurationInfo GuiConfigurationInfo { get; }

        public ComProductInfo ComProductInfo { get; }

        /// <summary>Null when the host sent no login.</summary>
        public ComLoginInfo ComLoginInfo { get; }

        /// <summary>Login the host restored from its credentials; null when it gave none.</summary>
        public GuiLoginInfo GuiLoginInfo { get; set; }
    }

    /// <summary>A user login that the host keeps for the client (user name, password hash, remember flag).</summary>
    public class GuiLoginInfo
    {
        public string UserName { get; set; }

        public string PasswordHash { get; set; }

        public bool RememberPassword { get; set; }
    }
}
