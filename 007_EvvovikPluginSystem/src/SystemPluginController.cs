/*
 * Lists installed plugins with their versions. It starts from a fixed list of framework and host
 * files, then adds assembly paths derived from the web-service and infrastructure plugin objects
 * in SessionData. Each entry whose file exists is visited in ShortName order, and its version is
 * read through one shared AppDomainAssembly. Duplicate names are skipped. GET uiPlugins returns
 * the UI plugin metadata held in SessionData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Web.Http;
using Evvovik.Framework.Plugin;
using Evvovik.Framework.Plugin.Data;

namespace Evvovik.Plugin.System
{
    [RoutePrefix("api")]
    public class SystemPluginController : WebServiceBaseController
    {
        private const string Route = "system";

        public SystemPluginController()
            : base(false)
        {
        }

        protected override void LoadConfig()
        {
            var type = GetType();
            Name = type.Name;
            VersionNumber = AssemblyVersion(type);
        }

        [HttpGet]
        [Route(Route + "/plugins")]
        public IEnumerable<PluginInformationDto> GetConfiguration()
        {
            var plugins = new Collection<PluginInformationDto>();
            // These paths are relative to the working directory; any that do not exist are dropped
            // by the File.Exists check below.
            var infrastructurePluginNames = new List<Plugins>
                                                     {
                                                         new Plugins("Evvovik.Framework.dll","Evvovik.Framework"),
                                                         new Plugins("Evvovik.Framework.AppDomain.dll","Evvovik.Framework.AppDomain"),
                                                         new Plugins("Evvovik.Framework.Plugin.dll","Evvovik.Framework.Plugin"),
                                                         new Plugins("Evvovik.Framework.Security.dll","Evvovik.Framework.Security"),
                                                         new Plugins("Evvovik.Framework.Application.dll","Evvovik.Framework.Application"),
                                                         new Plugins("Evvovik.Plugin.ConfigurationHost.dll","Evvovik.Plugin.ConfigurationHost"),
                                                         new Plugins("Evvovik.Plugin.Registry.dll","Evvovik.Plugin.Registry"),
                                                         new Plugins("Evvovik.Registry.Server.Plugin.Configuration.dll","Evvovik.Registry.Server.Plugin.Configuration"),
                                                         new Plugins("Evvovik.Registry.Server.exe","Evvovik.Registry.Server"),
                                                         new Plugins("Evvovik.Launcher.exe","Evvovik.Launcher"),
                                                     };

            AddPlugins(SessionData.WebservicePlugins, infrastructurePluginNames);
            AddPlugins(SessionData.InfrastructurePlugins, infrastructurePluginNames);

            // One separate domain serves every version lookup in this request and is unloaded
            // after the loop.
            var assemblyDomain = new AppDomainAssembly();
            foreach (var name in infrastructurePluginNames.OrderBy(c => c.ShortName))
            {
                if (File.Exists(name.FileName))
                {
                    var pluginInformation = new PluginInformationDto
                                                {
                                                    Name = name.ShortName,
                                                    VersionNumber = assemblyDomain.GetVersion(name.FileName)
                                                };
                    // The same assembly can appear twice under different paths, e.g.
                    // "Evvovik.Framework.dll" here and "Plugins\Evvovik.Framework.dll" from
                    // AddPlugins. OrderBy is stable, so the entry added earlier to the list wins.
                    var exist = plugins.Any(s => s.Name == pluginInformation.Name);
                    if (!exist)
                    {
                        plugins.Add(pluginInformation);
                    }
                }
            }
            assemblyDomain.Dispose();
            return plugins;
        }

        [Route(Route + "/uiPlugins")]
        [HttpGet]
        public IEnumerable<UiPluginMetadataDto> GetUiPlugins()
        {
            var plugins = SessionData.UiPlugins.Values;
            return plugins;
        }

        /// <summary>
        /// Derives each plugin's assembly file from its type's namespace, e.g.
        /// "Evvovik.Plugin.System.SystemInfoController" gives "Evvovik.Plugin.System.dll". It looks
        /// in the working directory first, then in "Plugins", then in "Plugins\&lt;assembly name&gt;".
        /// </summary>
        private static void AddPlugins<T>(IEnumerable<T> plugins, ICollection<Plugins> pluginss)
        {
            // Holds the previous derived path, possibly with a "Plugins\" prefix. The Contains
            // check below therefore skips consecutive plugins from the same assembly, but not
            // repeats that are separated by other assemblies.
            string lastFileName = string.Empty;

            if (plugins == null)
                return;

            foreach (var plugin in plugins)
            {
                var fullName = plugin.GetType().FullName;
                var lastIndexOf = fullName.LastIndexOf(".", StringComparison.Ordinal);
                // Types without a namespace have no dot and are skipped.
                if (lastIndexOf != -1)
                {
                    var name = fullName.Substring(0, lastIndexOf);
                    var newFileName = name + ".dll";
                    if (!lastFileName.Contains(newFileName))
                    {
                        lastFileName = newFileName;

                        if (!File.Exists(lastFileName))
                        {
                            lastFileName = $"Plugins\\{lastFileName}";
                            if (!File.Exists(lastFileName))
                            {
                                // The build puts each plugin into its own folder, Plugins\<assembly name>\.
                                lastFileName = Path.Combine("Plugins", name, newFileName);
                                // When no candidate exists the entry is dropped, but lastFileName
                                // keeps the last path tried, so following plugins from the same
                                // namespace are skipped too.
                                if (!File.Exists(lastFileName))
                                    continue;
                            }
                        }

                        // Plugins is a struct, so Contains uses ValueType equality on both
                        // FileName and ShortName, and only an exact pair counts as already
                        // present.
                        var exist = pluginss.Contains(new Plugins(lastFileName, name));
                        if (!exist)
                        {
                            pluginss.Add(new Plugins(lastFileName, name));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a file path with the short name shown to clients; equality compares both fields.
        /// </summary>
        private struct Plugins
        {
            public Plugins(string fileName, string shortName)
                : this()
            {
                FileName = fileName;
                ShortName = shortName;
            }

            public string FileName { get; private set; }
            public string ShortName { get; private set; }
        }
    }
}
