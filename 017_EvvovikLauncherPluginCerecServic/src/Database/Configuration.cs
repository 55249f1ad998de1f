/*
 * Row of the product table, holding a product name, executable path, version string and nullable
 * user-modified flag.
 */
namespace Evvovik.Launcher.Plugin.CerecService.Database
{
    public class Configuration
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public bool? Modifiedbyuser { get; set; }
        public string Versionnumber { get; set; }
        public string Path { get; set; }
    }
}
