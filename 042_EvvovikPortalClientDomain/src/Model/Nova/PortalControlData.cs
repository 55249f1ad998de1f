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

        /// <summary>
        /// The hub (039) builds the login from the host's credentials blob. The blob's format is not
        /// in the code base and is not decoded here, so a host that sends one is refused.
        /// </summary>
        public static GuiLoginInfo FromCredentialsBlob(string credentialsBlob)
        {
            throw new System.NotSupportedException("The host's credentials blob format is not in the code base.");
        }
    }
}
