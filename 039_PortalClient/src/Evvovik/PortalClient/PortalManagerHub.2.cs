/*
 * Adapts a host application's portal interface to the portal client internals. The host calls
 * Initialize, then StartAsync and the other entry points, and the hub converts host types (enums,
 * control, environment, order and login data) into domain types, mostly through
 * AutoMapperWrapper.Mapper, before handing them to a states manager. Initialize must run first,
 * because it builds the RuntimeData, MessageHandler, Unity container and states manager that later
 * calls share, and most entry points use statesManager without a null check. Traffic back to the
 * host runs through the events, each raised by a matching Call... method that maps domain values
 * to host types and usually logs a warning when nobody is subscribed. CleanUp logs out, releases
 * the states manager and message handler, and drops the static work-indicator subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Microsoft.Practices.Unity;
using Evvovik.PortalClient.DataService.Helper;
using Evvovik.PortalClient.DataService.RuntimeData;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Nova;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.InfrastructureService;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using SiCommonPortalInterface;
using SiCommonPortalInterface.PortalOrder;
using SiCommonPortalInterface.PortalReceiveOrder;

namespace Evvovik.PortalClient
{
    /// <summary>
    /// Exported through MEF under IPortalManagerHub; as a MarshalByRefObject, callers in another
    /// AppDomain reach it through a proxy rather than a copy.
    /// </summary>
    [Export(typeof(IPortalManagerHub))]
    public class PortalManagerHub : MarshalByRefObject, SiIPortalInterface, IPortalManagerHub, INovaConfigurationManager
    {
        #region Events
        
        /// <summary>
        /// Logging events: the Call Log... methods below raise them with the message, an optional
        /// exception and the caller's member name, file path and line.
        /// </summary>
        public event Action<string, object[]> OnLogPortalEnterCall;
        public event Action<string, object[]> OnLogPortalLeaveCall;
        public event Action<object, Exception, string, string, int> OnLogPortalInfo;           
        public event Action<object, Exception, string, string, int> OnLogPortalDebug;
        public event Action<object, Exception, string, string, int> OnLogPortalWarn;
        public event Action<object, Exception, string, string, int> OnLogPortalError;
        public event Action<object, Exception, string, string, int> OnLogPortalFatal;
        public event Action<object, object[], Exception, string, string, int> OnLogPortalInfoFormat;
        public event Action<object, object[], Exception, string, string, int> OnLogPortalDebugFormat;
        public event Action<object, object[],Exception, string, string, int> OnLogPortalWarnFormat;
        public event Action<object, object[], Exception, string, string, int> OnLogPortalErrorFormat;
        public event Action<object, object[], Exception, string, string, int> OnLogPortalFatalFormat;
        /// <summary>
        /// Every add, update and clear request for the host's step menu travels through this single
        /// event, told apart by the DoAction field of the item.
        /// </summary>
        public event Action<LanreLixPortalStepMenuItem> OnStepMenuAction;
        /// <summary>
        /// Func-typed events hand a value or task back to the hub; with several handlers attached,
        /// invoking a Func delegate yields only the last handler's result.
        /// </summary>
        public event Func<object, SiEPortalClientType, SiEPortalClientType, Task> ShowOrder;
        public event Func<object, SiEPortalClientType, Task> NewOrderCreated;
        public event Action<LanreLixPortalWorkIndicatorMsgData> OnWorkIndicatorStatusChanged;
        public event Func<SiEPortalClientType, Task> RestartPortal;
        public event Action<SiEPortalCommonContextMessage, LanreLixPortalCommonContextData> SetCommonContextData;
        public event Action<SiEPortalUserContextMessage, LanreLixPortalUserContextData> SetUserContextData;
        public event Action<string, string> OpenCaseFile;
        public event Action<byte[], string> AddUpdateToInstall;
        public event Action<ResourceDictionary> SetPortalClientResources;
        public event Action<SiEPortalConfigScope, string, bool> SetPortalConfigBool;
        public event Action<SiEPortalConfigScope, string, int> SetPortalConfigInt;
        public event Action<SiEPortalConfigScope, string, string> SetPortalConfigString;
        public event Func<LanreLixPortalUserLoginData, SiEPortalClientType, Task> UserLoggedIn;
        public event Action<LanreLixPortalLoggedOut> UserLoggedOut;
        public event Action<SiEPortalClientType> CloseCase;
        public event Action<SiEPortalClientType> ClosePortal;
        public event Action<SiEPortalOrderStatus> ChangeOrderStatus;
        public event Func<SiEPortalCaseStatus> RequestCurrentCaseStatus;
        public event Action RequestCurrentCaseInfo;
        /// <summary>
        /// Configuration lookups: the hub passes the caller's default along with scope and key, and
        /// the CallGetPortalConfig... wrappers return that same default when no handler is
        /// attached.
        /// </summary>
        public event Func<SiEPortalConfigScope, string, bool, bool> GetPortalConfigBool;
        public event Func<SiEPortalConfigScope, string, int, int> GetPortalConfigInt;
        public event Func<SiEPortalConfigScope, string, string, string> GetPortalConfigString;
        public event Action<SiEPortalVisibilityMode, string> Request3DModelVisibility;
        public event Func<SiEPortalVisibilityMode, SiEPortalClientType, Task> RequestPortalVisibility;
        public event Func<bool, bool, SiEPortalClientType, Task<List<SiEPortalRequestToDestroyResponse>>> PortalCloseRequest;
        public event Action<SiSPortalMessageBoxData, Delegate> WorkstationMessage;
        public event Action<bool?, double?, string> EditDockIcon;
        public event Action<bool> TogglePhaseBar;
        public event Action<int> UnreadMessages;
        public event Func<bool, Task> EnableShowOrder;
        public event Func<bool> RequestEnableShowOrderFlag;
        public event Action<SiePortalCaseFileUploadResult, string> CaseFileUploaded;
        #endregion Events
        
        
        /// <summary>
        /// Client type of this hub, derived in Initialize from the host's client modus and product
        /// name; many events pass it back so the host can tell which client raised them.
        /// </summary>
        public SiEPortalClientType Type { get; set;}
        /// <summary>
        /// Shared runtime state handed to the message handler, the Unity container and the states
        /// managers; the constructor creates a placeholder and Initialize replaces it.
        /// </summary>
        [Export(typeof(IRuntimeData))]
        private RuntimeData runtimeData;
        /// <summary>
        /// Built in Initialize from runtimeData and messageHandler; portalClientData and the
        /// authentication data are resolved from it.
        /// </summary>
        [Export(typeof(IUnityContainer))]
        private IUnityContainer container { get; set; }
        [Export(typeof(IPortalClientData))]
        private IPortalClientData portalClientData { get; set; }
        /// <summary>
        /// Created in Initialize after runtimeData, since its constructor takes that instance;
        /// CleanUp releases it.
        /// </summary>
        [Export(typeof(IMessageHandler))]
        private MessageHandler messageHandler;
        
        /// <summary>
        /// Non-null exactly while a waiting indicator is shown; ShowWaitingIndicator and
        /// HideWaitingIndicator use it as their on/off flag.
        /// </summary>
        private WorkIndicator workIndicator;

        /// <summary>
        /// Set from the host's clientId in Initialize.
        /// </summary>
        public Guid ClientGuid { get; private set; }
        
        /// <summary>
        /// Static, so the style and template dictionaries are loaded and pushed to the host once
        /// per AppDomain by the first hub that initializes, and not again by later hubs.
        /// </summary>
        private static bool ressourcesHaveBeenLoaded;
        
        /// <summary>
        /// Created by StatesManagerFactory for the current Type in Initialize; most entry points
        /// forward to it without a null check, so they require a successful Initialize first.
        /// </summary>
        protected virtual StatesManager statesManager { get; set;}
        
        public PortalManagerHub()
        {
            // Placeholder with no control or environment data and empty URL and proxy strings, so
            // runtimeData is non-null before Initialize replaces it.
            runtimeData = new RuntimeData(this, null, null, "","",true,true,true);
            // Configure runs before any of the AutoMapperWrapper.Mapper calls in this class, which
            // all go through that static Mapper property.
            var autoMapper = new AutoMapperWrapper();
            autoMapper.Configure();           
        }
        
        /// <summary>
        /// Prefers the informational version attribute and falls back to the numeric assembly
        /// version; only a found informational version is logged at info level.
        /// </summary>
        private string getPortalClientAssemblyVersion()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            var assemblyVersion = assembly.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false).Cast<AssemblyInformationalVersionAttribute>()
                .Select(attr => attr.InformationalVersion).FirstOrDefault();

            if ( string.IsNullOrEmpty(assemblyVersion) )
            {
                assemblyVersion = assembly.GetName().Version.ToString();
                if ( string.IsNullOrEmpty(assemblyVersion) )
                    CallLogWarn("getPortalClientAssemblyVersion cannot set AssemblyVersion");
            }
            else
                CallLogInfo($"getPortalClientAssemblyVersion sets AssemblyVersion to {assemblyVersion}");

            return assemblyVersion;
        }

        private string getPortalClientAssemblyName()
        {
            return Assembly.GetExecutingAssembly().GetName().Name;
        }

        /// <summary>
        /// Maps the host's odontogram enum onto the domain one and copies culture and ignore
        /// string; any odontogram other than International or USA throws
        /// ArgumentOutOfRangeException, which propagates out of Initialize or
        /// SetEnvironmentDataAsync.
        /// </summary>
        private EnvironmentData convertEnvironmentData(LanreLixPortalEnvironmentData envData)
        {
            EnvironmentData.OdontogramType odon;

            switch ( envData.Odontogram )
            {
                case LanreLixPortalEnvironmentData.SiEPortalOdontogramType.eOT_International:
                    odon = EnvironmentData.OdontogramType.International;
                    break;
                case LanreLixPortalEnvironmentData.SiEPortalOdontogramType.eOT_USA:
                    odon = EnvironmentData.OdontogramType.USA;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            EnvironmentData environmentData = new EnvironmentData(odon, envData.m_sCulture, envData.m_sIgnorestring);
            return environmentData;
        }
        
        /// <summary>
        /// Rebuilds the host's nested control data as domain objects: system, camera and dongle
        /// info go into ComConfigurationInfo, GUI settings into GUIConfigurationInfo, and both
        /// together with product and optional login info into one PortalControlData.
        /// </summary>
        private PortalControlData convertControlData(LanreLixPortalControlData controlData)
        {
            LanreLixPortalControlData.SiSPortalComSystemInfo sysinfo = controlData.m_infoConfig.m_infoSystem;
            LanreLixPortalControlData.SiSPortalComCameraInfo camerainfo = controlData.m_infoConfig.m_infoCamera;
            LanreLixPortalControlData.SiSPortalComProductInfo productinfo = controlData.m_infoProduct;
            LanreLixPortalControlData.SiSPortalComLoginInfo logininfo = controlData.m_infoLogin;
            LanreLixPortalControlData.SiSPortalComConfigurationInfo configinfo = controlData.m_infoConfig;
            List<LanreLixPortalControlData.SiSPortalComDongleInfo> dongleinfo = controlData.m_infoConfig.m_lstInfoDongle;

            SystemInfo systemInfo = new SystemInfo(sysinfo.m_iCPUCount, sysinfo.m_iCPUSpeed, sysinfo.m_sFeature,  sysinfo.m_sMachineName, sysinfo.m_sModelName, sysinfo.m_sOperatingSystem, sysinfo.m_sVendorName, sysinfo.m_sHWInfoVendor, sysinfo.m_sHWInfoName, sysinfo.m_sHWInfoVersion, sysinfo.m_sHWInfoIdentifyingNumber);
            CameraInfo cameraInfo = new CameraInfo(camerainfo.m_sCamera, camerainfo.m_sSerialNumber, camerainfo.m_bGuidedScanning);
            ComProductInfo productInfo = new ComProductInfo(productinfo.m_sProduct, productinfo.m_sVersion);
            // Login info stays null when the host sends none, and PortalControlData then receives
            // null.
            ComLoginInfo loginInfo = null;
            
            if ( logininfo != null )
                loginInfo = new ComLoginInfo(logininfo.m_sUserGUID, logininfo.m_sUserName, logininfo.m_sWorkstationSessionGUID);
            
            // One DongleInfo per host entry, carrying only its GUID, in the host's order.
            var donglesInfo = new List<DongleInfo>();
            
            foreach ( var info in dongleinfo )
            {
                donglesInfo.Add(new DongleInfo(info.m_sGUID));
            }

            ComConfigurationInfo configurationInfo = new ComConfigurationInfo(cameraInfo, systemInfo, donglesInfo, configinfo.m_sACType);

            // The version segment is appended directly without a separator: a base of svc/ with
            // version value 2 gives svc/v2/, while a base of svc gives svcv2/, so the base must
            // already end with a slash.
            var sb = new StringBuilder();
            sb.Append(controlData.m_infoConfigGui.m_sWebServiceURL);
            sb.Append("v").Append(RuntimeData.WebServiceVersion).Append("/");
            
            GUIConfigurationInfo guiConfigurationInfo = new GUIConfigurationInfo(controlData.m_infoConfigGui.m_sDownloadFolderAssembly,
                                                                                 controlData.m_infoConfigGui.m_sSecurityIdentity,
                                                                                 controlData.m_infoConfigGui.m_sUpdateServiceURL,
                                                                                 sb.ToString(),
                                                                                 controlData.m_infoConfigGui.m_bUpdateForbidden);
            
            PortalControlData portalControlData = new PortalControlData(configurationInfo, guiConfigurationInfo, productInfo, loginInfo);

            // The credentials blob is parsed only when GUI login info exists and its blob is
            // non-empty; otherwise GuiLoginInfo keeps its default.
            if ( controlData.m_guiLogininfo != null && !string.IsNullOrEmpty(controlData.m_guiLogininfo.m_sCredentialsBlob) )
            {
                portalControlData.GuiLoginInfo = GuiLoginInfo.FromCredentialsBlob(controlData.m_guiLogininfo.m_sCredentialsBlob);
            }

            return portalControlData;
        }

        /// <summary>
        /// At most one indicator runs at a time: a second call while one is shown keeps the first
        /// indicator and its message and only logs a warning.
        /// </summary>
        public void ShowWaitingIndicator(string message)
        {
            CallLogDebug("toggleWaitindicatorOn called with message: " + message);
            
            if ( workIndicator == null )
                workIndicator = new WorkIndicator(message, 0u);
            else
                CallLogWarn("Workindicator toggled on while running");
        }

        public void HideWaitingIndicator()
        {
            CallLogDebug("toggleWaitindicatorOff called");
            
            // Disposing and clearing the field lets the next ShowWaitingIndicator create a fresh
            // indicator; a hide with none running only logs.
            if ( workIndicator != null )
            {
                workIndicator.Dispose();
                workIndicator = null;
            }
            else
                CallLogWarn("Workindicator toggled of while not running");
        }

        public async Task DoUserLogoutAsync(bool doStateTransition = false)
        {
            await statesManager.DoUserLogoutAsync(doStateTransition);
        }
      
        /// <summary>
        /// Returns false rather than throwing when Initialize has not created a states manager.
        /// </summary>
        public bool IsClientLoggedIn()
        {
            if ( statesManager == null )
                return false;
            
            return statesManager.IsUserLoggedIn;
        }
        
        /// <summary>
        /// The null-conditional chain yields null when runtimeData or its user is not set.
        /// </summary>
        public string GetCurrentUserName()
        {
            return runtimeData?.User?.Username;
        }

        /// <summary>
        /// The host's enum is mapped to the domain enum before the states manager sees it; the same
        /// pattern holds for the case status and 3D model status forwarders below.
        /// </summary>
        public void OrderStatusChanged(SiEPortalOrderStatus status)
        {
            statesManager.OrderStatusChanged(AutoMapperWrapper.Mapper.Map<OrderStatus>(status));
        }

        public void CaseStatusChanged(SiEPortalCaseStatus status)
        {
            statesManager.CaseStatusChanged(AutoMapperWrapper.Mapper.Map<CaseStatus>(status));
        }
        
        public async Task Preview3DModelStatusChangedAsync(SiEPortal3DModelStatus status)
        {
            await statesManager.Preview3DModelStatusChangedAsync(AutoMapperWrapper.Mapper.Map<ModelStatus>(status));
        }

        public async Task SetShowOrderFlagAsync(bool showOrderEnabled)
        {
            await statesManager.SetShowOrderFlagAsync(showOrderEnabled);
        }

        /// <summary>
        /// Only a domain Order is forwarded; any other object, including a host order type, is
        /// logged and answered with false without reaching the states manager.
        /// </summary>
        public async Task<bool> AddNewOrderAsync(object order)
        {
            CallLogDebug("AddNewOrder called");
            
            var mOrder = order as Order;

            if ( mOrder != null )
                return await statesManager.AddNewOrderAsync(mOrder);
            
            CallLogWarn("Order not set");
            return false;
        }

        public async Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
        {
            CallLogDebug("DoStepMenuItemFunction called with: " + itemFunction);
            await statesManager.DoStepMenuItemFunctionAsync(itemFunction);
        }
        
        /// <summary>
        /// Prefers the client panel and falls back to the chat control; Initialize assigns one of
        /// them by client modus, and a non-chat container that is not a Panel leaves
        /// GuiControlClient null, so the chat control is returned.
        /// </summary>
        public object GetGuiControl()
        {
            if (runtimeData.GuiControlClient == null)
                return runtimeData.GuiControlChat;

            return runtimeData.GuiControlClient;
        }

        /// <summary>
        /// Like AddNewOrderAsync, only a domain Order reaches the states manager; anything else is
        /// logged and gives false.
        /// </summary>
        public async Task<bool> OpenOrderAsync(object order)
        {
            CallLogDebug("OpenOrder called");
            bool success = false;
                
            var mOrder = order as Order;
            
            if ( mOrder != null )
            {
                success = await statesManager.OpenOrderAsync(mOrder);
            }
            else
            {
                CallLogWarn("No valid order");
            }

            return success;
        }
        
        /// <summary>
        /// The states manager's domain response is mapped back to the host enum before it is
        /// returned.
        /// </summary>
        public async Task<SiEPortalRequestToDestroyResponse> RequestToDestroyAsync(bool closeForced, bool disconnectFromServer)
        {
            CallLogDebug("RequestToDestroy called");
            var response = await statesManager.RequestToDestroyAsync(closeForced, disconnectFromServer);
            return AutoMapperWrapper.Mapper.Map<SiEPortalRequestToDestroyResponse>(response);
        }
        
        /// <summary>
        /// Each call builds its own Unity container and a separate CommonContextStatesManager from
        /// the current runtimeData and the messageHandler created by Initialize, leaving the
        /// statesManager field untouched.
        /// </summary>
        public async Task<bool> SendCommonContextDataAsync()
        {
            CallLogDebug("SendDateTime called");

            CommonContextStatesManager stateManager;
            IUnityContainer unityContainer;
            Initializer initializer = new Initializer();
            unityContainer = initializer.CreateUnityContainer(runtimeData, messageHandler);
            
            stateManager = new CommonContextStatesManager(runtimeData, messageHandler, unityContainer, this);
            
            return await stateManager.StartAsync(null, null, null);
        }

        /// <summary>
        /// Converts the host order and startup data into domain form, then starts the states
        /// manager; the method returns true in every path, including when starting failed and a
        /// forced close was requested.
        /// </summary>
        public async Task<bool> StartAsync(object order = null, LanreLixPortalUserLoginData userLoginData = null, object additionalInformation = null)
        {
            Order mOrder = null;

            // A host LanreLixPortalOrder is mapped to a domain Order, while an object that already
            // is an Order is taken as is.
            if (order != null)
            {
                if (order is LanreLixPortalOrder portalOrder)
                {
                    mOrder = AutoMapperWrapper.Mapper.Map<LanreLixPortalOrder, Order>(portalOrder);
                    if (!string.IsNullOrWhiteSpace(portalOrder.m_sTempFolder))
                    {
                        //Take the folder in which the temp folder in which the model folder is contained
                        //This is done, because the workbench needs another folder (the restoration download path)
                        //to distinguish info and model files
                        var parentOfTempFolder = new FileInfo(portalOrder.m_sTempFolder).DirectoryName;
                        // The path is set only while it is still empty, so later starts keep the
                        // first value. Example: temp folder C:\Work\Temp gives C:\Work, but
                        // C:\Work\Temp\ with a trailing separator gives C:\Work\Temp, since
                        // FileInfo treats the text after the last separator as the name.
                        runtimeData.RestorationDownloadPath = string.IsNullOrEmpty(runtimeData.RestorationDownloadPath) ? parentOfTempFolder : runtimeData.RestorationDownloadPath;
                    }
                }
                else
                {
                    // A non-null order that is neither an LanreLixPortalOrder nor an Order ends up as
                    // null here, and start runs as if no order had been given.
                    mOrder = order as Order;
                }
            }
            
            // A receive order is replaced by InLabStartupInformation holding the directory of its
            // info file; without an info file name the receive order itself is passed on, and any
            // other additional information goes through untouched.
            if ( additionalInformation is LanreLixPortalReceiveOrder order2 )
            {
                InLabStartupInformation inLabStartupInformation = new InLabStartupInformation();
                
                if (order2.m_infoFile != null && !string.IsNullOrWhiteSpace(order2.m_infoFile.m_sFileName))
                {
                    inLabStartupInformation.DownloadFolderRestoration = Path.GetDirectoryName(order2.m_infoFile.m_sFileName);
                    additionalInformation = inLabStartupInformation;
                }
            }

            // Any exception from mapping or starting, including one from a null statesManager, is
            // logged and answered with a forced close request that also disconnects from the
            // server; the host's responses to that request are discarded.
            try
            {
                var loginData = AutoMapperWrapper.Mapper.Map<LanreLixPortalUserLoginData, LoginData>(userLoginData);
                await statesManager.StartAsync(loginData, mOrder, additionalInformation);
                CallLogDebug("Start called");
            }
            catch(Exception ex)
            {
                CallLogError($"Client could not be started: {ex}");
                
                var closeTask = CallPortalCloseRequestAsync(true, true);
                await closeTask;
            }

            return true;
        }

        /// <summary>
        /// Without a states manager the mode is only logged; the method returns true either way.
        /// </summary>
        public bool SetVisibilityMode(SiEPortalVisibilityMode mode)
        {
            CallLogDebugFormat("SetVisibilityMode called with mode: {0}", LogHelper.Args(mode));

            if ( statesManager != null )
            {
                statesManager.SetVisibilityMode(AutoMapperWrapper.Mapper.Map<VisibilityMode>(mode));
            }

            return true;
        }

        public async Task SetEnvironmentDataAsync(LanreLixPortalEnvironmentData environmentData)
        {
            CallLogDebugFormat("SetEnvironmentData called with EnvironmentData: {0}", LogHelper.Args(environmentData));

            if ( statesManager != null )
            {
                // Conversion runs first, so an unknown odontogram throws before the states manager
                // or runtimeData is touched.
                EnvironmentData newEnvironmentData = convertEnvironmentData(environmentData);
                
                // The states manager gets the raw host data and a runtimeData that still holds the
                // previous environment; runtimeData takes the converted data only afterwards.
                await statesManager.RefreshEnvironmentDataAsync(environmentData, runtimeData);
                runtimeData.RefreshEnvironmentData(newEnvironmentData);
            }
        }
        
        #region Initialize
        /// <summary>
        /// Builds what later calls rely on, in dependency order: client type, shared resources,
        /// culture, runtimeData, messageHandler, Unity container, authentication data and the
        /// states manager. Returns true only when the factory produced a states manager; exceptions
        /// from conversion or container setup propagate to the host.
        /// </summary>
        public bool Initialize(LanreLixPortalControlData controlData, LanreLixPortalEnvironmentData environmentData, Guid clientId, object guiContainer)
        {
            bool result = false;

            CallLogDebug("Initialized called. Client initializing as: " + controlData.m_infoConfigGui.m_ePortalClientModus);
            CallLogDebug("ClientGuid: " + clientId);

            // Type must be set first, because the indicator and culture steps below and the states
            // manager factory all depend on it.
            Type = EnumConverter.ConvertModusToType(controlData.m_infoConfigGui.m_ePortalClientModus, controlData.m_infoProduct.m_sProduct);

            if ( !ressourcesHaveBeenLoaded )
            {
                initPortalClientResources();
                ressourcesHaveBeenLoaded = true;
            }

            // DateTime-service and chat clients skip the work indicator and keep the thread's
            // current UI culture.
            if ( Type != SiEPortalClientType.eCT_DateTimeService && Type != SiEPortalClientType.eCT_Chat )
            {
                // Forwards the static WorkIndicatorChanged event to the host; each such Initialize
                // adds one subscription and each CleanUp removes one.
                WorkIndicator.WorkIndicatorChanged += CallOnWorkindicatorStatusChanged;
                
                // Only client types other than portal show the connecting indicator here; the end
                // of Initialize hides it again.
                if ( Type != SiEPortalClientType.eCT_Portal )
                {
                    ShowWaitingIndicator(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.PortalStepMenu_Connecting));
                }

                var currentThreadUiCultureInfoName = Thread.CurrentThread.CurrentUICulture.ToString();
                

                // An unknown or null culture name makes CultureInfo throw; the catch then
                // reassigns the culture the thread already had, so initialization goes on with it.
                try
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(environmentData.m_sCulture);
                }
                catch (Exception)
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(currentThreadUiCultureInfoName);
                }
            }
            
            var portalControlData = convertControlData(controlData);
            var envData = convertEnvironmentData(environmentData);
            // Connection settings come from the host through the GetPortalConfigString event, and
            // without a subscriber each lookup returns its default. The flags are true only for
            // the exact string 1, so a stored true or 0 yields false.
            runtimeData = new RuntimeData(this, portalControlData, envData, this.CallGetPortalConfigString(ConfigScope.System, "WebServiceURL", PortalClientConstants.WcfServiceDefaultBaseUrl),
                this.CallGetPortalConfigString(ConfigScope.System, "ProxyAddress", ""),
                this.CallGetPortalConfigString(ConfigScope.System, "UseSsl", "1").Equals("1"),
                this.CallGetPortalConfigString(ConfigScope.System, "UseDefaultWebProxy", "1").Equals("1"),
                this.CallGetPortalConfigString(ConfigScope.System, "BypassProxyOnLocal", "1").Equals("1"));
            runtimeData.AssemblyVersion = getPortalClientAssemblyVersion();
            runtimeData.AssemblyName = getPortalClientAssemblyName();
            // Domain copy of Type; CallRequestPortalVisibilityAsync and the check at the end of
            // this method read this copy.
            runtimeData.ClientType = AutoMapperWrapper.Mapper.Map<PortalClientType>(Type);
            // Needs the new runtimeData, so it is created after it and before the container, which
            // takes both.
            messageHandler = new MessageHandler(this, runtimeData);
           //Must be set here, after loading the runtimeData, because it stores the GUI Control for the ChatAgent
           //which we need here to decide, what to do!
           if (controlData.m_infoConfigGui.m_ePortalClientModus == LanreLixPortalControlData.SiEPortalClientModus.eMT_Chat)
           {
               runtimeData.GuiControlChat = guiContainer;
           }
           else
           { 
               runtimeData.GuiControlClient = guiContainer as System.Windows.Controls.Panel;
           }
           
            this.ClientGuid = clientId;
            
            Initializer initializer = new Initializer();

            // The container is built from the new runtimeData and messageHandler; the
            // authentication data resolved from it is handed to messageHandler before any states
            // manager exists.
            container = initializer.CreateUnityContainer(runtimeData, messageHandler);
            portalClientData = container.Resolve<IPortalClientData>();
            
            messageHandler.SetAuthenticationData(container.Resolve<IAuthenticationData>( ));
            
            // The factory picks the states manager for Type and may return null, which makes
            // Initialize log a warning and return false.
            statesManager = StatesManagerFactory.CreateStatesManager(Type, runtimeData, messageHandler, container, this);
            
            if ( statesManager != null )
                result = true;
            else
                CallLogWarn($"StateManager could not be created with type: {Type}");
           
            
            // Mirrors the earlier type check; for the portal type no indicator was shown, so this
            // hide only logs a warning.
            if (runtimeData.ClientType != PortalClientType.DateTimeService &&
                runtimeData.ClientType != PortalClientType.Chat)
            {
                HideWaitingIndicator();
            }
      
            return result;
        }

        /// <summary>
        /// Loads five resource dictionaries from other assemblies by relative pack URI, in a fixed
        /// order, and hands each to the host through SetPortalClientResources; a component that
        /// does not load as a ResourceDictionary is skipped without a log entry.
        /// </summary>
        private void initPortalClientResources()
        {
            Uri resourceUri = new Uri("/Evvovik.PortalClient.ApplicationControlLibrary;component/Styling.xaml", UriKind.Relative);
            if (Application.LoadComponent(resourceUri) is ResourceDictionary resourceDictionary)
            {
                resourceDictionary.Source = resourceUri;
                CallSetPortalClientResources(resourceDictionary);
            }
            
            Uri resourceUriResources = new Uri("/Evvovik.PortalClient.PortalClientResources;component/PortalClientResources.xaml", UriKind.Relative);
            if (Application.LoadComponent(resourceUriResources) is ResourceDictionary resourceDictionary2)
            {
                resourceDictionary2.Source = resourceUriResources;
                CallSetPortalClientResources(resourceDictionary2);
            }
            
            Uri resourceUriLoginDataTemplate = new Uri("/Evvovik.PortalClient.NavigationService;component/ViewModels/DataTemplates/LoginViewModelDataTemplate.xaml", UriKind.Relative);
            if (Application.LoadComponent(resourceUriLoginDataTemplate) is ResourceDictionary resourceDictionary3)
            {
                resourceDictionary3.Source = resourceUriLoginDataTemplate;
                CallSetPortalClientResources(resourceDictionary3);
            }
            
            Uri resourceUriChatDataTemplate = new Uri("/Evvovik.PortalClient.NavigationService;component/ViewModels/DataTemplates/ChatOverviewModelDataTemplate.xaml", UriKind.Relative);
            if (Application.LoadComponent(resourceUriChatDataTemplate) is ResourceDictionary resourceDictionary4)
            {
                resourceDictionary4.Source = resourceUriChatDataTemplate;
                CallSetPortalClientResources(resourceDictionary4);
            }
            
            Uri resourceUriBrushes = new Uri("/Evvovik.PortalClient.ApplicationControlLibrary;component/Colors/Brushes.xaml", UriKind.Relative);
            if (Application.LoadComponent(resourceUriBrushes) is ResourceDictionary resourceDictionary5)
            {
                resourceDictionary5.Source = resourceUriBrushes;
                CallSetPortalClientResources(resourceDictionary5);
            }
        }
        #endregion Initialize

        /// <summary>
        /// Maps host login data to domain form and forwards it, with the automatic-login flag, to
        /// the states manager.
        /// </summary>
        public async Task DoUserLoginAsync(LanreLixPortalUserLoginData userLoginData, bool isAutomaticLogin)
        {
            CallLogDebug("DoUserLogin called");
            LoginData loginData = AutoMapperWrapper.Mapper.Map<LanreLixPortalUserLoginData, LoginData>(userLoginData);
            await statesManager.DoUserLoginAsync(loginData, isAutomaticLogin);
        }
        
        #region Cleanup
        /// <summary>
        /// Callers get no task, so the steps after the first await run after CleanUp has returned
        /// to them and the caller sees none of their exceptions. A background cleanup leaves the
        /// GUI panel's children in place.
        /// </summary>
        public async void CleanUp(bool isInBackground = false)
        {
            if ( !isInBackground )
            {
                runtimeData.GuiControlClient?.Children.Clear();
            }
            
            if ( statesManager != null )
            {
                // Workstation logout is awaited before the states manager cleans up, so it still
                // runs against live state.
                await statesManager.DoWorkstationLogout();
                statesManager.CleanUp();
            }

            messageHandler?.CleanUp();

            // Removes the subscription added in Initialize; when none was added, removing the
            // handler has no effect.
            WorkIndicator.WorkIndicatorChanged -= CallOnWorkindicatorStatusChanged;
        }
        #endregion //Cleanup

        #region Callbacks
        /// <summary>
        /// Enter and leave logging report a missing subscriber through CallLogWarn, which itself
        /// drops the message when no warn handler is attached.
        /// </summary>
        public void CallLogEnterCall(string methodName, params object[] args)
        {
            if ( OnLogPortalEnterCall != null)
                OnLogPortalEnterCall(methodName, args);
            else
                CallLogWarn("Event OnLogPortalEnterCall is null");
        }
        
        public void CallLogLeaveCall(string methodName, params object[] args)
        {
            if ( OnLogPortalLeaveCall != null)
                OnLogPortalLeaveCall(methodName, args);
            else
                CallLogWarn("Event OnLogPortalLeaveCall is null");
        }
        
        /// <summary>
        /// The caller attributes fill in the calling member, source file and line; like the other
        /// level methods, a message without a subscriber is dropped with no warning.
        /// </summary>
        public void CallLogInfo(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if ( OnLogPortalInfo != null)
                OnLogPortalInfo(message, ex, caller, path, lineNumber);
        }

        public void CallLogDebug(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if ( OnLogPortalDebug != null)
                OnLogPortalDebug(message, ex, caller, path, lineNumber);
        }

        /// <summary>
        /// Virtual, as is CallLogWarnFormat, so a derived hub can redirect warnings; every
        /// missing-event report in this class goes through this method.
        /// </summary>
        public virtual void CallLogWarn(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if ( OnLogPortalWarn != null)
                OnLogPortalWarn(message, ex, caller, path, lineNumber);
        }

        public void CallLogError(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if ( OnLogPortalError != null)
                OnLogPortalError(message, ex, caller, path, lineNumber);
        }

        public void CallLogFatal(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if ( OnLogPortalFatal != null)
                OnLogPortalFatal(message, ex, caller, path, lineNumber);
        }

        /// <summary>
        /// The format variants pass the template and its arguments separately and leave the
        /// formatting to the subscriber.
        /// </summary>
        public void CallLogInfoFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if ( OnLogPortalInfoFormat != null)
                OnLogPortalInfoFormat(message, args, ex, caller, path, lineNumber);
        }

        public void CallLogDebugFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if ( OnLogPortalDebugFormat != null)
                OnLogPortalDebugFormat(message, args, ex, caller, path, lineNumber);
        }

        public virtual void CallLogWarnFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if ( OnLogPortalWarnFormat != null)
                OnLogPortalWarnFormat(message, args, ex, caller, path, lineNumber);
        }

        public void CallLogErrorFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if ( OnLogPortalErrorFormat != null)
                OnLogPortalErrorFormat(message, args, ex, caller, path, lineNumber);
        }

        public void CallLogFatalFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if ( OnLogPortalFatalFormat != null)
                OnLogPortalFatalFormat(message, args, ex, caller, path, lineNumber);
        }
        
        /// <summary>
        /// Builds an add request; by default the item is enabled, unselected, not done, selectable,
        /// shown in the state bar and placed in group "0".
        /// </summary>
        public void AddStepmenuItem(SiEPortalStepMenuItemFunction type,
                                    string text,
                                    ImageBrush imageBrush = null,
                                    string group = "0",
                                    bool? isEnabled = true,
                                    bool? isSelected = false,
                                    bool? isDone = false,
                                    bool? isStatebarVisible = true,
                                    bool? isSelectable = true,
                                    string imageSource = "")
        {
            if ( OnStepMenuAction != null )
                OnStepMenuAction(new LanreLixPortalStepMenuItem()
                {
                        DoAction = SiEPortalStepMenuItemAction.eMI_Add,
                        Type = type,
                        Text = text,
                        ImageBrush = imageBrush,
                        Group = group,
                        IsEnabled = isEnabled,
                        IsSelected = isSelected,
                        IsDone = isDone,
                        IsStatebarVisible = isStatebarVisible,
                        IsSelectable = isSelectable,
                        ImageSource = imageSource
                });
            else
                CallLogWarn("OnStepMenuAction is not set (event-ref is null)");
        }
        
        /// <summary>
        /// Like AddStepmenuItem, but also carries OK and cancel commands and texts, confirm-button
        /// state, optional data and the optional and visible flags.
        /// </summary>
        public void AddConfirmableStepMenuItem(SiEPortalStepMenuItemFunction type,
                                               string text,
                                               SiEPortalStepMenuItemFunction okCommand,
                                               string okText,
                                               SiEPortalStepMenuItemFunction cancelCommand,
                                               string cancelText,
                                               ImageBrush imageBrush = null,
                                               string group = "0",
                                               bool? isEnabled = true,
                                               bool? isSelected = false,
                                               bool? isDone = false,
                                               bool? isStatebarVisible = true,
                                               bool? isSelectable = true,
                                               bool? isConfirmVisible = true,
                                               string imageSource = "",
                                               object data = null,
                                               bool? isConfirmOkEnabled = true,
                                               bool? isConfirmCancelEnabled = true,
                                               bool? isOptional = false,
                                               bool? isVisible = true)
        {
            if ( OnStepMenuAction != null )
                OnStepMenuAction(new LanreLixPortalStepMenuItem()
                {
                        DoAction = SiEPortalStepMenuItemAction.eMI_Add,
                        Type = type,
                        Text = text,
                        ImageBrush = imageBrush,
                        Group = group,
                        OkCommand = okCommand,
                        OkText = okText,
                        CancelCommand = cancelCommand,
                        CancelText = cancelText,
                        IsEnabled = isEnabled,
                        IsSelected = isSelected,
                        IsDone = isDone,
                        IsStatebarVisible = isStatebarVisible,
                        IsSelectable = isSelectable,
                        IsConfirmVisible = isConfirmVisible,
                        ImageSource = imageSource,
                        Data = data,
                        IsConfirmCancelEnabled = isConfirmCancelEnabled,
                        IsConfirmOkEnabled = isConfirmOkEnabled,
                        IsOptional = isOptional,
                        IsVisible = isVisible
                });
            else
                CallLogWarn("OnStepMenuAction is not set (event-ref is null)");
        }

        /// <summary>
        /// Sends a clear request; unlike the add and update methods, a handler exception is caught
        /// here and its base exception passed to messageHandler, which Initialize must have
        /// created.
        /// </summary>
        public void DeleteStepMenu()
        {
            if ( OnStepMenuAction != null )
                try
                {
                    OnStepMenuAction(new LanreLixPortalStepMenuItem()
                    {
                            DoAction = SiEPortalStepMenuItemAction.eMI_Clear
                    });
                }
                catch ( Exception e )
                {
                    messageHandler.HandleException(e.GetBaseException(), "DeleteStepMenu", "An error occured in PortalManagerHub", true);
                }
            else
                CallLogWarn("OnStepMenuAction is not set (event-ref is null)");
        }

        /// <summary>
        /// Sends an update request keyed by type; the nullable flags, data and text are copied as
        /// given, while group, image and command fields stay unset.
        /// </summary>
        public virtual void UpdateStepMenuItem(SiEPortalStepMenuItemFunction type, bool? isEnabled, bool? isSelected, bool? isVisible, bool? isConfirmVisible = true, bool? isConfirmOkEnabled = true, bool? isConfirmCancelEnabled = true, bool? isDone = false, object data = null, string text = null)
        {
            if ( OnStepMenuAction != null )
                OnStepMenuAction(new LanreLixPortalStepMenuItem()
                {
                        DoAction = SiEPortalStepMenuItemAction.eMI_Update,
                        Type = type,
                        IsEnabled = isEnabled,
                        IsSelected = isSelected,
                        IsVisible = isVisible,
                        IsConfirmVisible = isConfirmVisible,
                        IsConfirmCancelEnabled = isConfirmCancelEnabled,
                        IsConfirmOkEnabled = isConfirmOkEnabled,
                        IsDone = isDone,
                        Data = data,
                        Text = text
                });
            else
                CallLogWarn("OnStepMenuAction is not set (event-ref is null)");
        }

        
        /// <summary>
        /// Sends the order with this hub's Type as source and the mapped destination client type,
        /// and awaits the host's handling.
        /// </summary>
        public async Task CallShowOrderAsync(object order, PortalClientType destinationClientType)
        {
            CallLogDebug("calling ShowOrderAsync");
            
            if ( ShowOrder != null )
            {
                await ShowOrder(order, Type, AutoMapperWrapper.Mapper.Map<SiEPortalClientType>(destinationClientType));
            }
            else
                CallLogWarn("Event ShowOrderAsync is null");
        }

        public void CallChangeOrderStatus(OrderStatus orderStatus)
        {
            CallLogDebug("calling ChangeOrderStatus");
            if ( ChangeOrderStatus != null )
                ChangeOrderStatus(AutoMapperWrapper.Mapper.Map<SiEPortalOrderStatus>(orderStatus));
            else
                CallLogWarn("Event ChangeOrderStatus is null");
        }

        /// <summary>
        /// The handler's task is not awaited, so this returns once the handler reaches its first
        /// await; CallRestartPortal behaves the same way.
        /// </summary>
        public void CallNewOrderCreated(object order)
        {
            CallLogDebug("calling NewOrderCreated");
            if ( NewOrderCreated != null )
                NewOrderCreated(order, Type);
            else
                CallLogWarn("Event NewOrderCreated is null");
        }

        /// <summary>
        /// Subscribed to the static WorkIndicator event in Initialize and forwards each status
        /// message to the host.
        /// </summary>
        public void CallOnWorkindicatorStatusChanged(LanreLixPortalWorkIndicatorMsgData msgData)
        {
            CallLogDebug("calling WorkindicatorStatusChanged with");
            if ( OnWorkIndicatorStatusChanged != null )
                OnWorkIndicatorStatusChanged(msgData);
            else
                CallLogWarn("Event OnWorkIndicatorStatusChanged is null");
        }

        public void CallRestartPortal()
        {
            CallLogDebug("calling RestartPortal");
            if ( RestartPortal != null )
                RestartPortal(Type);
            else
                CallLogWarn("Event RestartPortal is null");
        }
        
        /// <summary>
        /// Maps the domain message kind to the host enum and passes the data object through as is.
        /// </summary>
        public void CallSetCommonContextData(CommonContextMessage commonContextMessage, LanreLixPortalCommonContextData commonContextData)
        {
            CallLogDebug("calling SetDateTime");
            if ( SetCommonContextData != null )
                SetCommonContextData(AutoMapperWrapper.Mapper.Map<SiEPortalCommonContextMessage>(commonContextMessage), commonContextData);
            else
                CallLogWarn("Event SetDateTime is null");
        }
        
        public void CallSetUserContextData(UserContextMessage message, LanreLixPortalUserContextData sendingData)
        {
            if ( SetUserContextData != null )
                SetUserContextData(AutoMapperWrapper.Mapper.Map<SiEPortalUserContextMessage>(message), sendingData);
            else
                CallLogWarn("Event SetLabProfileData is null");
        }

        public void CallAddUpdateToInstall(byte[] data, string file)
        {
            CallLogDebug("calling addUpdateToInstall");
            if ( AddUpdateToInstall != null )
                AddUpdateToInstall(data, file);
            else
                CallLogWarn("Event AddUpdateToInstall is null");
        }

        /// <summary>
        /// Called by initPortalClientResources once per loaded dictionary; without a subscriber
        /// each dictionary is dropped with a warning.
        /// </summary>
        public void CallSetPortalClientResources(ResourceDictionary dictionary)
        {
            CallLogDebug("calling SetPortalClientResources");
            if ( SetPortalClientResources != null )
                SetPortalClientResources(dictionary);
            else
                CallLogWarn("Event SetPortalClientResource is null");
        }

        public void CallSetPortalConfigBool(ConfigScope scope, string key, bool valueToSet)
        {
            CallLogDebug("calling setPortalConfigBool with: " + key);
            if ( SetPortalConfigBool != null )
                SetPortalConfigBool(scope, key, valueToSet);
            else
                CallLogWarn("Event SetPortalConfigBool is null");
        }

        public void CallSetPortalConfigInt(ConfigScope scope, string key, int valueToSet)
        {
            CallLogDebug("calling setPortalConfigInt");
            if ( SetPortalConfigInt != null )
                SetPortalConfigInt(scope, key, valueToSet);
            else
                CallLogWarn("Event SetPortalConfigInt is null");
        }

        public void CallSetPortalConfigString(ConfigScope scope, string key, string valueToSet)
        {
            CallLogDebug("calling setPortalConfigString");
            if ( SetPortalConfigString != null )
                SetPortalConfigString(scope, key, valueToSet);
            else
                CallLogWarn("Event SetPortalConfigString is null");
        }

        /// <summary>
        /// Builds the login result for the host from the given credentials and mapped role, then
        /// awaits the host's handler.
        /// </summary>
        public async Task CallUserLoggedInAsync(string username, string passwordHash, UserRole userRole, bool rememberPassword, string errorMessage = null)
        {
            CallLogDebug("calling userLoggedIn");
            if (UserLoggedIn != null)
            {
                // Success is only set when an error message is given. Otherwise it keeps the
                // default of LanreLixPortalUserLoginData.
                var userData = new LanreLixPortalUserLoginData()
                {
                    Username = username,
                    PasswordHash = passwordHash,
                    RememberPassword = rememberPassword,
                    UserRole = AutoMapperWrapper.Mapper.Map<SiEPortalUserRole>(userRole),
                };

                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    userData.Success = false;
                    userData.ErrorMessage = errorMessage;
                }
                
                // The handler is read again here; if it was removed after the first check, nothing
                // is sent and no warning is logged.
                if (UserLoggedIn != null) 
                    await UserLoggedIn(userData, Type);

            }
            else
                CallLogWarn("Event UserLoggedIn is null");
        }

        /// <summary>
        /// Wraps the logout outcome in the host's message type and raises the event synchronously.
        /// </summary>
        public void CallUserLoggedOut(bool success, string errorMessage)
        {
            CallLogDebug("calling UserLoggedOut");
            if ( UserLoggedOut != null )
            {
                var userData = new LanreLixPortalLoggedOut()
                {
                    bSuccess = success,
                    sErrorMessage = errorMessage
                };
                
                UserLoggedOut(userData);
            }
            else
                CallLogWarn("Event UserLoggedOut is null");
        }

        /// <summary>
        /// The default is passed to the handler and also returned when no handler is attached; with
        /// several handlers the last one's result wins.
        /// </summary>
        public bool CallGetPortalConfigBool(ConfigScope scope, string key, bool defaultValue)
        {
            CallLogDebug("calling GetPortalConfigBool with: " + key);
            bool result = defaultValue;

            if (GetPortalConfigBool != null )
                result = GetPortalConfigBool(scope, key, defaultValue);
            else
                CallLogWarn("Event GetPortalConfigBool is null");
            
            return result;
        }

        public int CallGetPortalConfigInt(ConfigScope scope, string key, int defaultValue)
        {
            CallLogDebug("calling GetPortalConfigInt with: " + key);
            var result = defaultValue;
            
            if ( GetPortalConfigInt != null )
                result = GetPortalConfigInt(scope, key, defaultValue);
            else
                CallLogWarn("Event GetPortalConfigInt is null");
            
            return result;
        }

        /// <summary>
        /// Initialize uses this for its connection settings, so a host that has not subscribed by
        /// then gets the defaults.
        /// </summary>
        public string CallGetPortalConfigString(ConfigScope scope, string key, string defaultValue)
        {
            CallLogDebug("calling getPortalConfigString with: " + key);
            var result = defaultValue;
            
            if ( GetPortalConfigString != null )
                result = GetPortalConfigString(scope, key, defaultValue);
            else
                CallLogWarn("Event GetPortalConfigString is null");
            
            return result;
        }

        /// <summary>
        /// Maps the visibility mode to the host enum and passes the file name with it.
        /// </summary>
        public void CallRequest3DModelVisibility(VisibilityMode visibilityMode, string fileName)
        {
            CallLogDebug("calling request3DModelVisibility with: " + visibilityMode);
            if (Request3DModelVisibility != null)
                Request3DModelVisibility(AutoMapperWrapper.Mapper.Map<SiEPortalVisibilityMode>(visibilityMode), fileName);
            else
                CallLogWarn("Event Request3DModelVisibility is null");
        }

        public void CallOpenCaseFile(string fileName, string orderNumber)
        {
            CallLogDebug("calling OpenCaseFile with: " + fileName);
            if ( OpenCaseFile != null )
                OpenCaseFile(fileName, orderNumber);
            else
                CallLogWarn("Event OpenCaseFile is null");
        }
        
        /// <summary>
        /// Reports the client type from runtimeData.ClientType, which Initialize sets; returns
        /// false only when no handler is attached.
        /// </summary>
        public virtual async Task<bool> CallRequestPortalVisibilityAsync(VisibilityMode visibilityMode)
        {
            CallLogDebug("calling requestPortalVisibility with: " + visibilityMode);
            if ( RequestPortalVisibility != null )
            {
                await RequestPortalVisibility(AutoMapperWrapper.Mapper.Map<SiEPortalVisibilityMode>(visibilityMode), AutoMapperWrapper.Mapper.Map<SiEPortalClientType>(runtimeData.ClientType));
                return true;
            }

            CallLogWarn("Event RequestPortalVisibility is null");
            return false;
        }

        /// <summary>
        /// Defaults to true, so show-order stays enabled when the host supplies no flag.
        /// </summary>
        public bool CallRequestCurrentEnableShowOrderFlag()
        {
            var flag = true;
            CallLogDebug("calling RequestEnableShowOrderFlag");
            if ( RequestEnableShowOrderFlag != null )
                flag = RequestEnableShowOrderFlag();
            else
                CallLogWarn("Event RequestEnableShowOrderFlag is null");

            return flag;
        }

        /// <summary>
        /// Raises ClosePortal synchronously and returns a completed task whose result tells whether
        /// a handler was attached.
        /// </summary>
        public virtual Task<bool> CallClosePortalAsync(bool disconnectFromServer)
        {
            bool result = false;
            
            if ( ClosePortal != null )
            {
                ClosePortal?.Invoke(Type);
                    result = true;
            }
            else
            {
                CallLogWarn("Event ClosePortal is null");
            }

            return Task.FromResult(result);
        }
        
        /// <summary>
        /// Awaits the host's responses and maps them to domain form; without a handler an empty
        /// list is returned.
        /// </summary>
        public virtual async Task<List<RequestToDestroyResponse>> CallPortalCloseRequestAsync(bool closeForce, bool disconnectFromServer)
        {
            List<RequestToDestroyResponse> requestList = new List<RequestToDestroyResponse>();
            CallLogDebug("calling PortalClosed");
            if ( PortalCloseRequest != null )
            {
                List<SiEPortalRequestToDestroyResponse> responseList = await PortalCloseRequest(closeForce, disconnectFromServer, Type);
                requestList = AutoMapperWrapper.Mapper.Map<List<RequestToDestroyResponse>>(responseList);
            }
            else
                CallLogWarn("Event PortalClosed is null");

            return requestList;
        }
        
        public virtual void CallUpdateDockIcon(bool progressEnabled, double? progress, string description)
        {
            CallLogDebug("calling CallUpdateDockIcon");
            if ( EditDockIcon != null )
                EditDockIcon(progressEnabled, progress, description);
            else
                CallLogWarn("Event EditDockIcon is null");
        }

        public void CallTogglePhaseBar(bool enabled)
        {
            CallLogDebug("calling TogglePhaseBar");
            if ( TogglePhaseBar != null )
                TogglePhaseBar(enabled);
            else
                CallLogWarn("Event TogglePhaseBar is null");
        }

        /// <summary>
        /// Logged at info level with the count in the message, unlike most callbacks here.
        /// </summary>
        public void CallUnreadMessages(int numberOfUnreadMessages)
        {
            CallLogInfo($"calling UnreadMessages with: {numberOfUnreadMessages}");
            if ( UnreadMessages != null )
                UnreadMessages(numberOfUnreadMessages);
            else
                CallLogWarn("Event UnreadMessages is null");
        }

        /// <summary>
        /// Awaits the host's handler, so the caller continues only after that handler's task
        /// completes.
        /// </summary>
        public async Task CallEnableShowOrderAsync(bool showOrderEnabled)
        {
            CallLogInfo($"calling EnableShowOrder with: {showOrderEnabled}");
            if ( EnableShowOrder != null )
                await EnableShowOrder(showOrderEnabled);
            else
                CallLogWarn("Event EnableShowOrder is null");
        }

        public void CallCloseCase()
        {
            CallLogDebug("calling CloseCase");
            if ( CloseCase != null )
                CloseCase(Type);
            else
                CallLogWarn("Event CloseCase is null");
        }
        
        /// <summary>
        /// Falls back to eCS_None, mapped to the domain status, when no handler is attached; no
        /// warning is logged in that case.
        /// </summary>
        public CaseStatus CallRequestCurrentCaseStatus()
        {
            SiEPortalCaseStatus result = SiEPortalCaseStatus.eCS_None;
            if ( RequestCurrentCaseStatus != null )
                result = RequestCurrentCaseStatus();
            
            return AutoMapperWrapper.Mapper.Map<CaseStatus>(result);
        }

        public void CallRequestCurrentCaseInfo()
        {
            if ( RequestCurrentCaseInfo != null )
                RequestCurrentCaseInfo();
            else
                CallLogWarn("Event RequestCurrentCaseInfo is null");
        }

        /// <summary>
        /// The return delegate is passed to the host untouched, together with the message box data.
        /// </summary>
        public void CallWorkstationMessage(SiSPortalMessageBoxData msgData, Delegate returnDelegate)
        {
            if ( WorkstationMessage != null )
                WorkstationMessage(msgData, returnDelegate);
            else
                CallLogWarn("Event WorkstationMessage is null");
        }

        /// <summary>
        /// The bool becomes eCFUR_Success or eCFUR_Error; with no handler nothing happens and
        /// nothing is logged.
        /// </summary>
        public void CallCaseFileUploaded(bool caseFileUploadSuccessful, string errorMessage = "")
        {
            if ( CaseFileUploaded != null )
            {
                var uploadResult = caseFileUploadSuccessful ? SiePortalCaseFileUploadResult.eCFUR_Success : SiePortalCaseFileUploadResult.eCFUR_Error;
                CaseFileUploaded(uploadResult, errorMessage);
            }
        }
        #endregion Callbacks
    }
}
