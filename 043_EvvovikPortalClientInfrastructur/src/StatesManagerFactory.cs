/*
 * Chooses and builds the StatesManager for a portal client type. Plugins found through a
 * DirectoryCatalog registered in the Unity container are tried first. Only if none matches does a
 * built-in manager get picked from the client type and the product name in the runtime data.
 * Plugin matching also records the plugin file's product version in the runtime data, while the
 * built-in path clears that value. Unsupported client types are logged and produce null, so
 * callers must handle a null result.
 */
using Evvovik.PortalClient.DataService.RuntimeData;
using Evvovik.PortalClient.Domain;
using SiCommonPortalInterface;
using System;
using System.Linq;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition;
using Unity;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using Evvovik.PortalClient.Domain.StateMachine.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using System.IO;
using System.Diagnostics;

namespace Evvovik.PortalClient.InfrastructureService
{
    public static class StatesManagerFactory
    {
        /// <summary>
        /// Creates a statesmanager for a given portalclienttype
        /// </summary>
        public static StatesManager CreateStatesManager(SiEPortalClientType clientType, RuntimeData runtimeData, IMessageHandler messageHandler, IUnityContainer container, IPortalManagerHub portalManagerHub)
        {

            // A plugin result wins outright, and the built-in switch below is skipped.
            StatesManager statesManager = LoadPlugins(clientType, runtimeData, messageHandler, container, portalManagerHub);
            if (statesManager != null)
            {
                return statesManager;
            }
            
            // Clears any version left by LoadPlugins, since no plugin is in use on this path.
            runtimeData.CurrentlyUsedPluginVersion = null;
            IPortalClientData portalClientData = container.Resolve<IPortalClientData>();
            switch (clientType)
            {
                case SiEPortalClientType.cerec:

                    // Case-insensitive substring test, so a product such as "CEREC Ortho" selects
                    // the ortho manager.
                    if (runtimeData.ControlData.ComProductInfo.Product.ToLower().Contains("ortho"))
                    {
                        statesManager = new OrthoStatesManager(runtimeData, messageHandler, portalClientData, container, portalManagerHub);
                    }
                    else
                    {
                        statesManager = new CerecOrderStatesManager(runtimeData, messageHandler, portalClientData, container, portalManagerHub);
                    }
                    break;
                case SiEPortalClientType.cerecoverview:
                    if (runtimeData.ControlData.ComProductInfo.Product.ToLower().Contains("ortho"))
                    {
                        statesManager = new OrthoStatesManager(runtimeData, messageHandler, portalClientData, container, portalManagerHub);
                    }
                    else
                    {
                        statesManager = new CerecOverviewStatesManager(runtimeData, messageHandler, portalClientData, container, portalManagerHub);
                    }                    
                    break;
                case SiEPortalClientType.inlab:
                // Falls through, so inlab and cerecorder get the same manager.
                case SiEPortalClientType.cerecorder:
                    statesManager = new InlabStatesManager(runtimeData, messageHandler, portalClientData, container, portalManagerHub);
                    break;
                case SiEPortalClientType.conext:
                    // Built without IPortalClientData, unlike most other cases; labtrix below is
                    // handled the same way.
                    statesManager = new CommonContextStatesManager(runtimeData, messageHandler, container, portalManagerHub);
                    break;
                case SiEPortalClientType.chat:
                    statesManager = new ChatStatesManager(runtimeData, messageHandler, portalClientData, container, portalManagerHub);
                    break;
                case SiEPortalClientType.labtrix:
                    statesManager = new CommonContextStatesManager(runtimeData, messageHandler, container, portalManagerHub);
                    break;
                case SiEPortalClientType.USERCONTEXT:
                    // Gets no IPortalClientData, and is the only case whose transitions table is
                    // built here, before the manager is returned.
                    var statemanager = new UserContextStatesManager(runtimeData, messageHandler, null, container, portalManagerHub);
                    statemanager.BuildTransitionsTable();
                    statesManager = statemanager; 
                    break;
                default:

                    // No manager is created, so null is returned to the caller.
                    messageHandler.LogError(string.Format("Type {0} not supported to create StatesManager", clientType));
                    break;
            }

            return statesManager;
        }

        private static StatesManager LoadPlugins(SiEPortalClientType clientType, RuntimeData runtimeData, IMessageHandler messageHandler, IUnityContainer container, IPortalManagerHub portalManagerHub)
        {
            StatesManager result = null;
            // Without a registered DirectoryCatalog there is nothing to search, and null sends the
            // caller to the built-in managers.
            var directoryCatalog = container.IsRegistered<DirectoryCatalog>() ? container.Resolve<DirectoryCatalog>() : null;
            if (directoryCatalog == null)
            {
                return result;
            }
            var refreshableCatalog = new CompositionContainer(directoryCatalog);
            // Composes the catalog and the hub so that any imports they declare are satisfied from
            // the catalog's exports.
            AttributedModelServices.ComposeParts(refreshableCatalog, directoryCatalog);
            AttributedModelServices.ComposeParts(refreshableCatalog, portalManagerHub);

            // Every export is checked and nothing breaks the loop, so when several match, the last
            // match is the one returned.
            foreach (IStateManager item in refreshableCatalog.GetExportedValues<IStateManager>())
            {
                // The product must equal the whole product string, ignoring case, including any
                // "@" suffix, not merely contain it.
                if (item.ClientTypes.Contains(clientType) && item.Product.ToLower() == runtimeData.ControlData.ComProductInfo.Product.ToLower())
                {
                    // An export that is not a StatesManager leaves result null, and the factory
                    // then falls back to the built-in managers.
                    result = item as StatesManager;

                    string[] productInfo = runtimeData.ControlData.ComProductInfo.Product.Split('@');
                    string pluginDir = runtimeData.ControlData.GuiConfigurationInfo.DownloadFolderAssembly;
                    if (productInfo.Length > 1)
                    {
                        // The Replace turns the "@*" pattern into a plain "@" before the suffix is
                        // appended.
                        var pluginFileName = "Evvovik.PortalClient@*".Replace("@*", "@") + productInfo[1] + ".dll";
                        var pluginPath = pluginDir + "\\" + pluginFileName;

                        string pluginVersion = null;
                        // Only a missing file is caught and logged; the version then stays null,
                        // and the matched manager is still used.
                        try
                        {
                            var pluginInfo = FileVersionInfo.GetVersionInfo(pluginPath);
                            pluginVersion = pluginInfo.ProductVersion;
                        }
                        catch(FileNotFoundException fnfe)
                        {
                            messageHandler.LogError("Could not find plugin-file for version-evaluation.", fnfe);
                        }
                        
                        // Set only when the product carries an "@" suffix; otherwise the stored
                        // version is left as it was.
                        runtimeData.CurrentlyUsedPluginVersion = pluginVersion;
                    }
                }
            }
            return result;
        }       
    }
}
