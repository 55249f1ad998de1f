using System;
using System.Threading.Tasks;
using SiCommonPortalInterface;

namespace SiCommonPortalController
{
    // The other half of the controller: installing a downloaded client assembly, mapping the client
    // mode to a client type, and answering the events of a created portal client (log entries,
    // configuration values from the registry, case status, case file and 3D model requests).
    public partial class LanreLixPortalController
    {
        /// <summary>
        /// Handler of the host for step menu item functions. While it is unset, the step menu
        /// manager passes the functions to the step menu client (onOwnStepMenuItemFunctionAsync).
        /// </summary>
        public Func<SiEPortalStepMenuItemFunction, Task> OnOwnStepMenuItemFunction { get; set; }

        /// <summary>
        /// Copies the client assembly of a revision folder over the one the controller loads.
        /// A revision folder without the assembly installs nothing.
        /// </summary>
        private void InstallClientUpdate(String updateAssemblyFile, String targetAssemblyFile)
        {
            if (System.IO.File.Exists(updateAssemblyFile))
            {
                System.IO.File.Copy(updateAssemblyFile, targetAssemblyFile, true);
                LanreLixPortalLogger.Instance.Info("PortalClient update installed from " + updateAssemblyFile);
            }
        }

        private static SiEPortalClientType ConvertClientModeToType(LanreLixPortalControlData.SiEPortalClientModus modus)
        {
            switch (modus)
            {
                case LanreLixPortalControlData.SiEPortalClientModus.PortalClient:
                    return SiEPortalClientType.StepMenuClient;
                case LanreLixPortalControlData.SiEPortalClientModus.EPCM_INLAB:
                    return SiEPortalClientType.InlabClient;
                case LanreLixPortalControlData.SiEPortalClientModus.EPCM_DATE_TIME:
                    return SiEPortalClientType.DateTimeHostClient;
                case LanreLixPortalControlData.SiEPortalClientModus.ConnectDirect:
                    return SiEPortalClientType.ConnectDirect;
                case LanreLixPortalControlData.SiEPortalClientModus.ConnectCom:
                    return SiEPortalClientType.ConnectCom;
                case LanreLixPortalControlData.SiEPortalClientModus.ConnectLive:
                    return SiEPortalClientType.ConnectLive;
                case LanreLixPortalControlData.SiEPortalClientModus.Chat:
                    return SiEPortalClientType.Chat;
                default:
                    return SiEPortalClientType.Unknown;
            }
        }

        private void AddEventHandlers(SiIPortalInterface portalClient)
        {
            LanreLixPortalLogger logger = LanreLixPortalLogger.Instance;
            portalClient.OnLogPortalEnterCall += (name, args) => logger.EnterCall(name);
            portalClient.OnLogPortalLeaveCall += (name, args) => logger.LeaveCall(name);
            portalClient.OnLogPortalDebug += (message, ex, caller, path, line) => logger.Debug(message, ex);
            portalClient.OnLogPortalInfo += (message, ex, caller, path, line) => logger.Info(message, ex);
            portalClient.OnLogPortalWarn += (message, ex, caller, path, line) => logger.Warn(message, ex);
            portalClient.OnLogPortalError += OnLogError;
            portalClient.OnLogPortalFatal += (message, ex, caller, path, line) => logger.Fatal(message, ex);
            portalClient.OnLogPortalDebugFormat += (message, args, ex, caller, path, line) => logger.Debug(String.Format(Convert.ToString(message), args), ex);
            portalClient.OnLogPortalInfoFormat += (message, args, ex, caller, path, line) => logger.Info(String.Format(Convert.ToString(message), args), ex);
            portalClient.OnLogPortalWarnFormat += (message, args, ex, caller, path, line) => logger.Warn(String.Format(Convert.ToString(message), args), ex);
            portalClient.OnLogPortalErrorFormat += (message, args, ex, caller, path, line) => OnLogError(String.Format(Convert.ToString(message), args), ex, caller, path, line);
            portalClient.OnLogPortalFatalFormat += (message, args, ex, caller, path, line) => logger.Fatal(String.Format(Convert.ToString(message), args), ex);

            // The client keeps its settings under the host's ConnectPortal key.
            portalClient.GetPortalConfigString += (scope, key, defaultValue) => LanreLixPortalRegistryHelper.GetConfigString(toRegistryScope(scope), registryConnectPath, key, defaultValue);
            portalClient.GetPortalConfigInt += (scope, key, defaultValue) => LanreLixPortalRegistryHelper.GetConfigInt(toRegistryScope(scope), registryConnectPath, key, defaultValue);
            portalClient.GetPortalConfigBool += (scope, key, defaultValue) => LanreLixPortalRegistryHelper.GetConfigBool(toRegistryScope(scope), registryConnectPath, key, defaultValue);
            portalClient.SetPortalConfigString += (scope, key, value) => LanreLixPortalRegistryHelper.SetConfigString(toRegistryScope(scope), registryConnectPath, key, value);
            portalClient.SetPortalConfigInt += (scope, key, value) => LanreLixPortalRegistryHelper.SetConfigInt(toRegistryScope(scope), registryConnectPath, key, value);
            portalClient.SetPortalConfigBool += (scope, key, value) => LanreLixPortalRegistryHelper.SetConfigBool(toRegistryScope(scope), registryConnectPath, key, value);

            portalClient.RequestCurrentCaseStatus += () => caseStatus;
            portalClient.OpenCaseFile += OnOpenCaseFile;
            portalClient.Request3DModelVisibility += OnRequest3DModelVisibility;
            portalClient.EnableShowOrder += enabled =>
            {
                showOrderEnabled = enabled;
                return Task.CompletedTask;
            };
            portalClient.RequestEnableShowOrderFlag += () => showOrderEnabled;
            portalClient.AddUpdateToInstall += (rawData, uri) => PortalClientUpdates.Add(new PortalClientUpdate { RawData = rawData, Uri = uri });
        }

        private static LanreLixPortalRegistryHelper.SiERegistryScope toRegistryScope(SiEPortalConfigScope scope)
        {
            return scope == SiEPortalConfigScope.User ? LanreLixPortalRegistryHelper.SiERegistryScope.User : LanreLixPortalRegistryHelper.SiERegistryScope.System;
        }

        private void OnLogError(object message, Exception ex, String caller, String path, int line = 0)
        {
            LanreLixPortalLogger.Instance.Error(String.Format("{0} ({1}, {2}:{3})", message, caller, path, line), ex);
        }

        /// <summary>
        /// Passes a step menu item function that the host's step menu raised to the step menu client.
        /// </summary>
        private Task onOwnStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
        {
            if (stepMenuClient == null || stepMenuClient.PortalClient == null)
            {
                LanreLixPortalLogger.Instance.Warn("No step menu client for " + itemFunction);
                return Task.CompletedTask;
            }
            // SiIPortalInterface holds no step menu call; the hub's public DoStepMenuItemFunctionAsync is reached late-bound.
            return (Task)((dynamic)stepMenuClient.PortalClient).DoStepMenuItemFunctionAsync(itemFunction);
        }
    }
}
