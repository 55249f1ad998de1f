/*
 * Loads portal client instances from a separately deployed assembly, keeps them in a list keyed by
 * client type, and relays host actions and data to them. The constructor first promotes the newest
 * downloaded revision folder into the client folder and picks a registry base path. Unless a
 * debugger is attached, it then starts a short-lived background client for the date-time call,
 * which is removed from the list when that call returns. Initialize goes through
 * getOrCreatePortalClient, which reuses the entry of the matching type or loads the assembly and
 * creates a new instance; after some failures the downloaded assembly is deleted and a second
 * attempt runs with updates forbidden. Host actions look up the running InlabClient and either
 * raise OnSendReceiveOrderMessageResponse or change its visibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using SiCommonPortalInterface;

namespace SiCommonPortalController
{
    public partial class LanreLixPortalController: SiIPortalController
    {
        /// <summary>
        /// If this marker file is present inside a revision folder, checkForClientUpdate leaves
        /// that revision uninstalled and keeps the folder.
        /// </summary>
        private const String updateLogFileName = "user.log";
        /// <summary>
        /// The client assembly file: it is loaded by the assembly manager, overwritten by an
        /// installed revision, and deleted when Initialize retries.
        /// </summary>
        private const String portalClientAssemblyName = "Evvovik.PortalClient.dll";
        /// <summary>
        /// Subfolder next to the executing assembly that holds both the client assembly and the
        /// revision folders.
        /// </summary>
        private const String portalClientAssemblyFolder = "ConnectPortal";
        /// <summary>
        /// Only subfolders whose names start with this text (case-sensitive) count as revision
        /// folders.
        /// </summary>
        private const String updatePrefix = "Rev";

        /// <summary>
        /// Registry key under the current base path; the constructor reads WebServiceURL from it.
        /// </summary>
        private const String registryConnectPath = "ConnectPortal";
        /// <summary>
        /// Holds the last newly created client of the configuration, InlabClient or step-menu type.
        /// </summary>
        private LanreLixPortalClientData stepMenuClient;

        /// <summary>
        /// Created lazily by getOrCreatePortalClient and dropped by Initialize so that a retry
        /// builds a fresh manager.
        /// </summary>
        private LanreLixPortalAssemblyManager AssemblyController { get; set; }
        
        public String OrderNumber { get; set; }

        /// <summary>
        /// getOrCreatePortalClient reuses an entry of the same type instead of adding another, so
        /// each type normally has one entry; lookups take the first match.
        /// </summary>
        readonly List<LanreLixPortalClientData> portalClientList = new List<LanreLixPortalClientData>();
        readonly List<Uri> addedResources = new List<Uri>();
        public List<PortalClientUpdate> PortalClientUpdates = new List<PortalClientUpdate>();

        private SiCommonPortalInterface.LanreLixPortalUserLoginData userLoginData;

        /// <summary>
        /// Last value passed to CaseStatusChanged; it stays NotPresent until the first call.
        /// </summary>
        private SiEPortalCaseStatus caseStatus = SiEPortalCaseStatus.NotPresent;
        private bool showOrderEnabled=true;
        /// <summary>
        /// Sticky flag: once any initialization sets it, every later initialization marks its
        /// control data as update-forbidden.
        /// </summary>
        private bool isUpdateForbiddenByHost;
        private object currentClientOrder;
        private SiEPortalOrderStatus orderStatus;
        private SiEPortal3DModelStatus modelStatus;

        /// <summary>
        /// Exceptions from the update check, the registry probe or the client start are logged as a
        /// warning, so construction itself never fails.
        /// </summary>
        public LanreLixPortalController(SiCommonPortalInterface.LanreLixPortalControlData.SiSPortalComProductInfo productInfo)
        {
            try
            {
                // Same folder that startDateTimeClient hands to the client as its download folder.
                String baseFolder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), portalClientAssemblyFolder);
                // Runs before any client is created, so a newer revision's assembly is copied into
                // place before the assembly manager loads it.
                checkForClientUpdate(baseFolder);

				// The registry helper's base path is static, shared state; later steps in
				// getOrCreatePortalClient and initializePortalClientAssembly overwrite it
				// depending on product or client type.
				LanreLixPortalRegistryHelper.basePath = "Software/EVVOVIK Dental Systems/CADCAM/Cerec Connect/Settings/";
				// GetConfigString falls back to "" here, so a missing value and an empty value
				// both switch to the alternative base path.
				var test = LanreLixPortalRegistryHelper.GetConfigString(LanreLixPortalRegistryHelper.SiERegistryScope.System, registryConnectPath, "WebServiceURL", "");
		        if (String.IsNullOrEmpty(test))
		        {
					//Overwrite basepath in case the customer wants to run the Portal-Client on a machine without a hardware key
					LanreLixPortalRegistryHelper.basePath = "Software/EVVOVIK Dental Systems/CADCAM/InLab/Settings/";
		        }
                // workaround fpr unsupported vs2017 bug, for whatever reason an invisible window is opening after starting the debugger
                // when the Windows-WCF-Client is not started, so we just prevent starting the PortalClient at all. 
                bool debuggerAttached = false;
                debuggerAttached = System.Diagnostics.Debugger.IsAttached;
                if (!debuggerAttached)
                {
                    LanreLixPortalLogger.Instance.Debug("PortalClient will be loaded");
                    startDateTimeClient(productInfo);
                }
            }
            catch (Exception ex)
            {
                // Only a warning is logged; no exception escapes from this constructor.
                LanreLixPortalLogger.Instance.Warn("Initialization failed",ex);
            }
        }

        /// <summary>
        /// Starts the PortalClient in background only for loading the DateTime.
        /// </summary>
        private void startDateTimeClient(SiCommonPortalInterface.LanreLixPortalControlData.SiSPortalComProductInfo productInfo)
        {
            {
                // The client is created synchronously on the calling thread, but the date-time
                // call runs on a worker task. If the client entry cannot be obtained, the
                // resulting exception lands in this catch.
                try
                {
                    SiCommonPortalInterface.LanreLixPortalControlData controlData = new SiCommonPortalInterface.LanreLixPortalControlData();
                    controlData.m_infoConfigGui = new SiCommonPortalInterface.LanreLixPortalControlData.SiSPortalGuiConfigurationInfo();

                    // The InLab mode decides which client type getOrCreatePortalClient looks up;
                    // the entry is retyped below.
                    controlData.m_infoConfigGui.m_ePortalClientModus = SiCommonPortalInterface.LanreLixPortalControlData.SiEPortalClientModus.EPCM_INLAB;
                    controlData.m_infoProduct.m_sProduct = productInfo.m_sProduct;
                    controlData.m_infoProduct.m_sVersion = productInfo.m_sVersion;

                    controlData.m_infoConfigGui.m_sDownloadFolderAssembly = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), portalClientAssemblyFolder);
                    SiCommonPortalInterface.LanreLixPortalEnvironmentData envData = new SiCommonPortalInterface.LanreLixPortalEnvironmentData();

                    // If a client of that type is already in the list it is reused and retyped; a
                    // null return makes the next line throw, and that exception is logged below.
                    LanreLixPortalClientData clientData = getOrCreatePortalClient(controlData);
                    // Changes the type after the entry is in the list, so type lookups for
                    // InlabClient no longer find it and removeDateTimeClientFromClientList can
                    // find it by this type.
                    clientData.ClientType = SiEPortalClientType.DateTimeClient;
                    // The continuation runs once callDateTimeService returns; that method catches
                    // its own exceptions, so removal also follows a failed call.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        this.callDateTimeService(clientData.PortalClient, controlData, envData);
                    }).ContinueWith(_ =>
                    {
                        // FromCurrentSynchronizationContext needs a synchronization context on the
                        // constructing thread; without one it throws, the catch below logs it, and
                        // the entry stays in the list.
                        this.removeDateTimeClientFromClientList();
                    }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
                }
                catch (Exception ex)
                {
                    LanreLixPortalLogger.Instance.Warn("Could not load PortalClient at startup", ex);
                }
            }
        }

        /// <summary>
        /// Update dateTime offset.
        /// </summary>        
        private void callDateTimeService(
                SiCommonPortalInterface.SiIPortalInterface portalClient,
                SiCommonPortalInterface.LanreLixPortalControlData controlData,
                SiCommonPortalInterface.LanreLixPortalEnvironmentData environmentData)
        {
            try
            {
                // A PortalClient of null (assembly load failed) makes this call throw, and the
                // warning below is logged.
                portalClient.Initialize(controlData, environmentData, new Guid(), null);
                SiCommonPortalInterface.LanreLixPortalDateTimeData dateTimeData = new SiCommonPortalInterface.LanreLixPortalDateTimeData();
                // Subscribed before StartAsync so that a SetDateTime raised during the start is
                // still received; the handler stamps the data with the control data's client id
                // and logs the UTC time.
                portalClient.SetDateTime += (message, data) =>
                {
                    dateTimeData = data;
                    dateTimeData.portalClientID = controlData.m_sPortalClientId;
                    LanreLixPortalLogger.Instance.Info(string.Format("DateTime service client started at {0} (UTC)", dateTimeData.dateTimeUTC));
                };
                portalClient.StartAsync(null, null, null);
            }
            catch (Exception ex)
            {
                LanreLixPortalLogger.Instance.Warn("Calling DateTime service failed", ex);
            }
        }

        /// <summary>
        /// Removes the DateTime client from the client list.
        /// </summary>
        private void removeDateTimeClientFromClientList()
        {
            // Removes only the first entry of the DateTimeClient type; when none is found nothing
            // happens.
            LanreLixPortalClientData dateTimeClient = this.portalClientList.FirstOrDefault(clientData => clientData.ClientType == SiEPortalClientType.DateTimeClient);
            if (dateTimeClient != null)
            {
                this.portalClientList.Remove(dateTimeClient);
            }
        }

		/// <summary>
		/// Initialize PortalClient 
		/// </summary>
		/// <param name="controlData"></param>
		/// <param name="environmentData"></param>
		/// <param name="guiContainer"></param>
		/// <returns></returns>
        public SiEPortalControlMessage Initialize(LanreLixPortalControlData controlData, LanreLixPortalEnvironmentData environmentData, 
            object guiContainer)
        {
            // First attempt allows updates; the retry below passes false, which forces
            // m_bUpdateForbidden.
            SiEPortalControlMessage result = initializePortalClientAssembly(controlData, environmentData, guiContainer, true);

            // These three results trigger one retry only; the retry's result is returned as it is.
            if (result == SiEPortalControlMessage.ErrorWrongAssemblyVersion || result == SiEPortalControlMessage.ErrorRevision || result == SiEPortalControlMessage.ErrorUnknown)
            {
                // Clearing the manager makes getOrCreatePortalClient create a new one on the retry
                // instead of reusing the one that failed.
                if (AssemblyController != null)
                {
                    AssemblyController.UsedAssembly = null;
                    AssemblyController = null;
                }

                //Update nicht möglich-> alte Datei aus DLL Folder löschen und mit lastKnownVerion starten
                if (System.IO.File.Exists(controlData.m_infoConfigGui.m_sDownloadFolderAssembly + "\\" + portalClientAssemblyName))
                {
                    // The path is joined with a backslash, so the folder value must not already
                    // end with one.
                    System.IO.File.Delete(controlData.m_infoConfigGui.m_sDownloadFolderAssembly + "\\" + portalClientAssemblyName);
                }

                result = initializePortalClientAssembly(controlData, environmentData, guiContainer, false);
            }
            return result;

        }

        /// <summary>
        /// Returns OK or ErrorUnknown. Date-time mode only records a placeholder entry; every other
        /// mode goes through getOrCreatePortalClient and initializes the client on its first use.
        /// </summary>
        private SiCommonPortalInterface.SiEPortalControlMessage initializePortalClientAssembly(
                    LanreLixPortalControlData controlData, LanreLixPortalEnvironmentData environmentData, object guiContainer, bool checkForUpdate)
        {
            SiEPortalControlMessage result = SiEPortalControlMessage.OK;

            // The date-time host entry gets no PortalClient; only its id is kept, and the case is
            // reported as present.
            if (controlData.m_infoConfigGui.m_ePortalClientModus == SiCommonPortalInterface.LanreLixPortalControlData.SiEPortalClientModus.EPCM_DATE_TIME)
            {
                LanreLixPortalClientData dateTimeClient = this.getRunningPortalClient(SiEPortalClientType.DateTimeHostClient);
                if (dateTimeClient == null)
                {
                    dateTimeClient = new LanreLixPortalClientData();
                    dateTimeClient.ClientType = SiEPortalClientType.DateTimeHostClient;
                    this.portalClientList.Add(dateTimeClient);
                }
                dateTimeClient.PortalClientId = controlData.m_sPortalClientId;
                // Forwards Present to a running InlabClient, if there is one, and caches it in
                // caseStatus.
                CaseStatusChanged(SiEPortalCaseStatus.Present);
                result = SiEPortalControlMessage.OK;
            }
            else
            {
                try
                {
                    // A null product name makes ToLower throw; the bare catch logs it and the base
                    // path keeps its previous value.
                    if (controlData.m_infoProduct.m_sProduct.ToLower().Contains("cerec"))
                    {
				        LanreLixPortalRegistryHelper.basePath = "Software/EVVOVIK Dental Systems/CADCAM/Cerec Connect/Settings/";
			    	}
                    else if (controlData.m_infoProduct.m_sProduct.ToLower().Contains("inlab"))
                    {
                        LanreLixPortalRegistryHelper.basePath = "Software/EVVOVIK Dental Systems/CADCAM/InLab/Settings/";
                    }
                }
                catch
                {
                    LanreLixPortalLogger.Instance.Warn("unhandled exception occured");
                }

                LanreLixPortalLogger.Instance.EnterCall("Start Initialize");

                try
                {
                    LanreLixPortalClientData portalClientData = getOrCreatePortalClient(controlData);
                    if(portalClientData.PortalClient == null) {
                        result = SiEPortalControlMessage.ErrorUnknown;
                    }
                    else
                    {
                        // The retry (checkForUpdate false), an earlier initialization, or InLab
                        // mode all mark the control data update-forbidden and make the flag
                        // sticky.
                        if (!checkForUpdate || isUpdateForbiddenByHost
						    || controlData.m_infoConfigGui.m_ePortalClientModus == LanreLixPortalControlData.SiEPortalClientModus.EPCM_INLAB)
                        {
                            controlData.m_infoConfigGui.m_bUpdateForbidden = true;
                            this.isUpdateForbiddenByHost = true;
                        }

                        // ControlData is null only on a fresh entry, so a reused client keeps its
                        // first control data, environment data and GUI container; later calls only
                        // refresh the id and IsInBackground.
                        if (portalClientData.ControlData == null)
                        {
                            portalClientData.PortalClient.Initialize(controlData, environmentData, new Guid(), guiContainer);
                            portalClientData.EnvironmentData = environmentData;
                            portalClientData.ControlData = controlData;
                            portalClientData.GuiControl = guiContainer;
                            // After the first client is initialized, every later call in this
                            // controller also forces m_bUpdateForbidden through the check above.
                            isUpdateForbiddenByHost = true;
                        }
                    }
                 
                    // A null from getOrCreatePortalClient throws here or at the PortalClient
                    // check, and the catch turns it into ErrorUnknown.
                    portalClientData.IsInBackground = false;

                }
                catch (Exception ex)
                {
                    LanreLixPortalLogger.Instance.Error("Error unknown Initializing PortalClient Assemblies");
                    LanreLixPortalLogger.Instance.Error(ex);
                    LanreLixPortalLogger.Instance.LeaveCall("Start Initialize");
                    result = SiEPortalControlMessage.ErrorUnknown;
                }
            }
            return result;
        }





        /// <summary>
        /// Returns the first entry of the given type, or null when no entry of that type is in the
        /// list.
        /// </summary>
        private LanreLixPortalClientData getRunningPortalClient(SiEPortalClientType type)
        {
            LanreLixPortalClientData result = portalClientList.FirstOrDefault(c => c.ClientType == type);
            return result;
        }

        /// <summary>
        /// Returns either the existing entry of the converted type (with its id refreshed), a new
        /// listed entry with a created client, a new unlisted entry with no client when loading
        /// fails, or null when CreateInstance returns null.
        /// </summary>
        private LanreLixPortalClientData getOrCreatePortalClient(LanreLixPortalControlData controlData)
        {
            LanreLixPortalControlData.SiEPortalClientModus modus = controlData.m_infoConfigGui.m_ePortalClientModus;
            LanreLixPortalClientData result = null;
            SiEPortalClientType clientType = ConvertClientModeToType(modus);
            try
            {
                bool bModusFound = false;

                // Client is already running
                result = portalClientList.FirstOrDefault(c => c.ClientType == clientType);
                // The running entry is reused whatever assembly or control data it was created
                // with.
                if (result != null)
                {
                    result.PortalClientId = controlData.m_sPortalClientId;
                    bModusFound = true;
                    LanreLixPortalLogger.Instance.Debug("running Client found in List of Clients");
                }

                if (!bModusFound)
                {
                    result = new LanreLixPortalClientData();

                    if (AssemblyController == null)
                    {
                        LanreLixPortalLogger.Instance.Debug("Create AssemblyController");
                        AssemblyController = new LanreLixPortalAssemblyManager(controlData.m_infoConfigGui.m_sDownloadFolderAssembly, portalClientAssemblyName);
                    }

                    LanreLixPortalLogger.Instance.Debug("Load Assembly");
                    // The assembly is loaded whenever no entry of this type exists, including when
                    // a manager was created by an earlier call.
                    LanreLixPortalAssemblyManager.LoadAssemblyStates loadResult = AssemblyController.LoadAssembly();

                    if (loadResult == LanreLixPortalAssemblyManager.LoadAssemblyStates.Success)
                    {
                        LanreLixPortalLogger.Instance.Debug("Load Assembly successful");

                        try
                        {
                            LanreLixPortalLogger.Instance.Info("Create PortalClient Instance");
                            // The instance is created by type name from the loaded assembly; a
                            // null result means that type was not found in it.
                            var instance = AssemblyController.UsedAssembly.CreateInstance(LanreLixPortalAssemblyManager.PortalManagerHubName);
                            if (instance == null)
                            {
                                OnLogError("could not instanciate PortalClient", null, this.GetType().ToString(),
                                    this.AssemblyController.ToString());
                                // Returning null skips the step-menu registration below, and
                                // callers get a NullReferenceException, which they catch.
                                return null;
                            }
                            // The entry is added to the list before its type and id are set, and
                            // AddEventHandlers hooks the client's events to this controller.
                            result.PortalClient = instance as SiCommonPortalInterface.SiIPortalInterface;
                            portalClientList.Add(result);
                            AddEventHandlers(result.PortalClient);
                            result.ClientType = clientType;
                            result.PortalClientId = controlData.m_sPortalClientId;
                            LanreLixPortalLogger.Instance.Info("Create PortalClient Instance successful");
                        }
                        catch (Exception ex)
                        {
                            LanreLixPortalLogger.Instance.Warn(string.Format("Error unknown in Get PortalClient Assembly: {0}", ex));
                            LanreLixPortalLogger.Instance.LeaveCall("Start Initialize");
                            // The entry returned here may already be in the list, depending on
                            // which step threw.
                            return result;
                        }

                        // Registry base path follows the client type, but only for a newly created
                        // client; reused entries leave it unchanged.
                        if (clientType == SiEPortalClientType.ConfigurationClient || clientType == SiEPortalClientType.StepMenuClient)
                        {
                            LanreLixPortalRegistryHelper.basePath = "Software/EVVOVIK Dental Systems/CADCAM/Cerec Connect/Settings/";
                        }
                        else if (clientType == SiEPortalClientType.InlabClient)
                        {
                            LanreLixPortalRegistryHelper.basePath = "Software/EVVOVIK Dental Systems/CADCAM/InLab/Settings/";
                        }
                    }
                    else if (loadResult == LanreLixPortalAssemblyManager.LoadAssemblyStates.ErrorUnknown)
                    {
                        LanreLixPortalLogger.Instance.Error("Error unknown");
                        LanreLixPortalLogger.Instance.LeaveCall("Start Initialize");
                        // Every load failure returns an unlisted entry with no PortalClient, which
                        // initializePortalClientAssembly reports as ErrorUnknown.
                        return result;
                    }
                    else if (loadResult == LanreLixPortalAssemblyManager.LoadAssemblyStates.ErrorFileNotFound)
                    {
                        LanreLixPortalLogger.Instance.Error("Error File not found");
                        LanreLixPortalLogger.Instance.LeaveCall("Start Initialize");
                        return result;
                    }
                    else
                    {
                        LanreLixPortalLogger.Instance.Error("Error unknown");
                        LanreLixPortalLogger.Instance.LeaveCall("Start Initialize");
                        return result;
                    }

                    // Reached only after a successful creation, so stepMenuClient is replaced each
                    // time one of these types is created.
                    if (clientType == SiEPortalClientType.ConfigurationClient || clientType == SiEPortalClientType.InlabClient || clientType == SiEPortalClientType.StepMenuClient)
                    {
                        stepMenuClient = result;
                    }
                }

                // Runs for both reused and new entries; it installs this controller's handler on
                // the static step-menu manager unless the mode is SPECTRA or an
                // OnOwnStepMenuItemFunction is already set.
                if (controlData.m_infoConfigGui.m_ePortalClientModus != LanreLixPortalControlData.SiEPortalClientModus.EPCM_SPECTRA && OnOwnStepMenuItemFunction == null)
                {
                    LanreLixPortalStepMenuManager.DoOwnStepMenuItemFunction = this.onOwnStepMenuItemFunctionAsync;
                }
            }
            catch (Exception e)
            {
                // After an exception, result may still be null or a partly filled new entry, and
                // that is what is returned.
                LanreLixPortalLogger.Instance.Error("Error unknown");
                LanreLixPortalLogger.Instance.Error(e);
                LanreLixPortalLogger.Instance.LeaveCall("Start Initialize");
            }

            return result;
        }

        /// <summary>
        /// Keeps at most one revision folder, the one created last, and installs its assembly into
        /// baseFolder unless the folder holds the marker log file; the installed folder is then
        /// deleted.
        /// </summary>
        private void checkForClientUpdate(String baseFolder)
        {

            if (System.IO.Directory.Exists(baseFolder))
            {
                System.IO.DirectoryInfo updateFolder = null;

                // Only direct subfolders are scanned, so revision folders must sit right under the
                // client folder.
                String[] directories = System.IO.Directory.GetDirectories(baseFolder);
                foreach (String directory in directories)
                {
                    System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(directory);
                    String folderName = di.Name;
                    if (folderName.StartsWith(updatePrefix))
                    {
                        //nur eine Revision darf vorhanden sein, bei mehr alle bis auf die jüngste löschen.
                        if (updateFolder == null)
                        {
                            updateFolder = di;
                        }
                        else
                        {
                            try
                            {
                                System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(directory);
                                DateTime created = info.CreationTime;
                                DateTime oldCreated = updateFolder.CreationTime;
                                // Example: RevA created earlier and RevB created later: RevA is
                                // deleted and RevB kept, whatever order they are listed in. On
                                // equal creation times the folder seen first is kept.
                                if (created > oldCreated)
                                {
                                    System.IO.Directory.Delete(updateFolder.FullName, true);
                                    updateFolder = new System.IO.DirectoryInfo(directory);
                                }
                                else
                                {

                                    System.IO.Directory.Delete(directory, true);
                                }
                            }
                            catch(Exception ex)
                            {

                                // A failed delete is only logged; both folders stay and the
                                // earlier choice remains the candidate.
                                LanreLixPortalLogger.Instance.Warn("Error while parsing Version number", ex);
                            }
                        }
                    }
                }

                if (updateFolder != null)
                {
                    String logFile = System.IO.Path.Combine(updateFolder.FullName, updateLogFileName);
                    // With the marker file present, the folder is neither installed nor deleted
                    // and is considered again on the next start.
                    if (!System.IO.File.Exists(logFile))
                    {
                        //Revision noch nicht geladen, prüfen ob neue DLL vorhanden,
                        try
                        {
                            // The folder is deleted only if the install does not throw; otherwise
                            // it stays for the next start.
                            InstallClientUpdate(System.IO.Path.Combine(updateFolder.FullName, portalClientAssemblyName), System.IO.Path.Combine(baseFolder, portalClientAssemblyName));
                            System.IO.Directory.Delete(updateFolder.FullName, true);
                        }
                        catch(Exception ex)
                        {
                            LanreLixPortalLogger.Instance.Warn("Error while accessing Assembly-Files", ex);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Every entry of the given type that has a client gets the mode; entries without a client,
        /// such as the date-time host placeholder, are skipped.
        /// </summary>
        public void PassVisibilityToClient(SiEPortalVisibilityMode mode, SiEPortalClientType clientToInform)
        {
            foreach (LanreLixPortalClientData clientData in portalClientList)
            {
                if (clientData.ClientType == clientToInform && clientData.PortalClient != null)
                {
                    clientData.PortalClient.SetVisibilityMode(mode);
                }
            }
        }



        /// <summary>
        /// Set the provided information to all active clients.
        /// </summary>
        /// <param name="environmentData"></param>
        public void PassEnvironmentDataToClient(SiCommonPortalInterface.LanreLixPortalEnvironmentData environmentData)
        {
            // Calls each client on its own task and blocks until all of those tasks are done; an
            // empty list returns at once.
            List<System.Threading.Tasks.Task> taskList = new List<System.Threading.Tasks.Task>();
            foreach (LanreLixPortalClientData clientData in portalClientList)
            {
                if (clientData.PortalClient != null)
                {
                    // The foreach variable is captured per iteration, so each task calls its own
                    // client.
                    taskList.Add(System.Threading.Tasks.Task.Factory.StartNew(() => clientData.PortalClient.SetEnvironmentDataAsync(environmentData)));
                }
            }
            // Exceptions thrown by the tasks are rethrown here as one AggregateException.
            System.Threading.Tasks.Task.WaitAll(taskList.ToArray());
        }



        /// <summary>
        /// The status is cached even when no InlabClient is running to receive it.
        /// </summary>
        public void CaseStatusChanged(SiEPortalCaseStatus status)
        {
            LanreLixPortalClientData inLabClient = getRunningPortalClient(SiEPortalClientType.InlabClient);
            if (inLabClient != null)
            {
                inLabClient.PortalClient.CaseStatusChanged(status);
            }
            caseStatus = status;
        }

/// <summary>
/// Raises an event to pass message to the host.
/// </summary>
/// <param name="message"></param>
/// <param name="portalClientId"></param>
/// <param name="fileName"></param>
/// <param name="orderNumber"></param>



        public event Action<SiEPortalReceiveOrderMessage, string, string, string> OnSendReceiveOrderMessageResponse;
        /// <summary>
        /// Raises the event synchronously on the caller's thread; with no subscriber only the enter
        /// and leave log lines are written.
        /// </summary>
        public void DoSendReceiveOrderMessage(SiEPortalReceiveOrderMessage message, String portalClientId, String fileName, String orderNumber = null)
        {
            LanreLixPortalLogger.Instance.EnterCall("Start to Core: ReceiveOrderMessage " + message + " " + fileName);
            if (OnSendReceiveOrderMessageResponse != null) OnSendReceiveOrderMessageResponse(message, portalClientId, fileName, orderNumber);
            LanreLixPortalLogger.Instance.LeaveCall("Start to Core: ReceiveOrderMessage " + message + " " + fileName);
        }

        #region Respond to Actions of Host
        /// <summary>
        /// Sends OpenCase to the host first and only then hides the InlabClient; without a running
        /// InlabClient nothing is sent and an error is logged.
        /// </summary>
        public void OnOpenCaseFile(String fileName, String orderNumber)
        {
            // Find Running PortalClient Instance
            LanreLixPortalClientData inLabClient = getRunningPortalClient(SiEPortalClientType.InlabClient);
            if (inLabClient != null)
            {
                //open case does not contain visibility modus.
                DoSendReceiveOrderMessage(SiEPortalReceiveOrderMessage.OpenCase, inLabClient.PortalClientId, fileName, orderNumber);
                PassVisibilityToClient(SiEPortalVisibilityMode.Hideden, SiEPortalClientType.InlabClient);
            }
            else LanreLixPortalLogger.Instance.Error("No inlabClient started to Load ReceiveOrder");
        }

        /// <summary>
        /// The requested mode is inverted for the client. Hideden minimizes it and sends
        /// Dismiss3DModel with an empty file name; Minimized hides it and sends Preview3DModel with
        /// the restoration file.
        /// </summary>
        public void OnRequest3DModelVisibility(SiEPortalVisibilityMode visibility, String fileNameRestoration)
        {
            LanreLixPortalLogger.Instance.EnterCall("Start to Core: ReceiveOrderMessage Preview3DModel  " + fileNameRestoration);
            LanreLixPortalClientData inLabClient = getRunningPortalClient(SiEPortalClientType.InlabClient);

            if (inLabClient != null)
            {
                switch(visibility){
                         case SiEPortalVisibilityMode.Hideden:
                        PassVisibilityToClient(SiEPortalVisibilityMode.Minimized, SiEPortalClientType.InlabClient);
                        DoSendReceiveOrderMessage(SiEPortalReceiveOrderMessage.Dismiss3DModel, inLabClient.PortalClientId, String.Empty);
                             break;
                         case SiEPortalVisibilityMode.Minimized:
                        PassVisibilityToClient(SiEPortalVisibilityMode.Hideden, SiEPortalClientType.InlabClient);
                        DoSendReceiveOrderMessage(SiEPortalReceiveOrderMessage.Preview3DModel, inLabClient.PortalClientId, fileNameRestoration);
                             break;
                         default:
                        // Any other mode throws after the enter log line, so the leave log line is
                        // skipped; when no InlabClient is running, no mode throws.
                        throw new ArgumentOutOfRangeException("visibility");
                }   
            }
            else LanreLixPortalLogger.Instance.Error("OnRequest3DModel called from non-inLab-Client");
            LanreLixPortalLogger.Instance.LeaveCall("Start to Core: ReceiveOrderMessage Preview3DModel  " + fileNameRestoration);
        }

        #endregion
    }
}
