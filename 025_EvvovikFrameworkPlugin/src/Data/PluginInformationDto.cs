/*
 * Carries a plugin's name and version number as plain strings.
 */
namespace Evvovik.Framework.Plugin.Data
{
    public class PluginInformationDto
    {
        public string Name { get; set; }

        public string VersionNumber { get; set; }
    }
}
