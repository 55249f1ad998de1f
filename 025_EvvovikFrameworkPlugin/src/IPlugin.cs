/*
 * Plugin lifecycle of Init, Start and Stop, each given a PluginContextDto and reporting success.
 */
namespace Evvovik.Framework.Plugin
{
    public interface IPlugin
    {
        bool Init(PluginContextDto ctx);
        bool Start(PluginContextDto ctx);
        bool Stop(PluginContextDto ctx);
    }
}
