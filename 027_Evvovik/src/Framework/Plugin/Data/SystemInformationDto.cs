namespace Evvovik.Framework.Plugin.Data
{
    /// <summary>
    /// Represents the system information of the host machine
    /// </summary>
    class SystemInformationDto
    {
        /// <summary>
        /// Name of the information
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// its value
        /// </summary>
        public string Value { get; set; }
    }
}
