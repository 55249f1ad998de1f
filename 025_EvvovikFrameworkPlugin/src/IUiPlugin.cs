/*
 * Contract for UI plugins that describe themselves with metadata and serve files by path as HTTP
 * responses.
 */
using System.Net.Http;
using Evvovik.Framework.Plugin.Data;

namespace Evvovik.Framework.Plugin
{
    public interface IUiPlugin
    {
        UiPluginMetadataDto GetMetadata();
        HttpResponseMessage GetFile(string path);
    }
}
