namespace Evvovik.Framework.Plugin.Data
{
    /// <summary>
    /// Represents the plugin informatino
    /// </summary>
    class PluginInformationDto
    {
        /// <summary>
        /// The name of the plugin
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Its version number
        /// </summary>
        public string VersionNumber { get; set; }
    }
}
