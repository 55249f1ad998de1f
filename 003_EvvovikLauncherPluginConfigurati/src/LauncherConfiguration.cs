/*
 * Row of launcher settings, reached through the context's LauncherConfigurations set. It holds
 * three paths and an identifier stored as a string.
 */
namespace Evvovik.Launcher.Plugin.Configuration
{
    public class LauncherConfiguration
    {
        public long Id { get; set; }
        public string CerecPath { get; set; }
        public string InlabPath { get; set; }
        public string CerecOrthoPath { get; set; }
        public string Guid { get; set; }
    }
}
