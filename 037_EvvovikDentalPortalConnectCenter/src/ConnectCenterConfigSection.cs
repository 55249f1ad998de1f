#region

using System.Configuration;

#endregion

namespace Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates
{
    /// <summary>
    /// Maps attributes of the ConnectCenterConfig section; every value is optional and read as a
    /// string.
    /// </summary>
    public class ConnectCenterConfigSection : ConfigurationSection
    {
        /// <summary>
        ///     Returns or sets the download directory.
        /// </summary>
        [ConfigurationProperty("DownloadDirectory")]
        public string DownloadDirectory
        {
            // The "as string" cast makes an absent attribute come back as null instead of
            // throwing.
            get { return this["DownloadDirectory"] as string; }
            set { this["DownloadDirectory"] = value; }
        }

        /// <summary>
        ///     Backend rest uri
        /// </summary>
        [ConfigurationProperty("DataServiceUri", IsRequired = false)]
        public string DataServiceUri
        {
            // When empty, ConfigManager substitutes its built-in service address.
            get { return this["DataServiceUri"] as string; }
            set { this["DataServiceUri"] = value; }
        }
        
        /// <summary>
        /// Base uri of the named pipe used for inter process communication
        /// </summary>
        [ConfigurationProperty("NamedPipeServiceBaseUri", IsRequired = false)]
        public string NamedPipeServiceBaseUri
        {
            // When empty, ConfigManager uses a local net.pipe base address.
            get { return this["NamedPipeServiceBaseUri"] as string; }
            set { this["NamedPipeServiceBaseUri"] = value; }
        }

        /// <summary>
        /// Name of the named pipe service used for inter process communication
        /// </summary>
        [ConfigurationProperty("NamedPipeServiceName", IsRequired = false)]
        public string NamedPipeServiceName
        {
            get { return this["NamedPipeServiceName"] as string; }
            set { this["NamedPipeServiceName"] = value; }
        }

        /// <summary>
        /// No default is applied anywhere, so consumers must handle null.
        /// </summary>
        [ConfigurationProperty("GuiColorTheme", IsRequired = false)]
        public string GuiColorTheme
        {
            get { return this["GuiColorTheme"] as string; }
            set { this["GuiColorTheme"] = value; }
        }
    }
}
