/*
 * Adapts the host application's portal interface to the portal client's own model. Host calls
 * arrive with host-side types, are converted by AutoMapper or the local convert helpers, and are
 * passed to a states manager that runs the process logic. Initialize must run first: it builds the
 * runtime data, the message handler, the Unity container and the states manager chosen for the
 * client type, and many entry points then call that states manager without a null check. In the
 * other direction, the Call… methods turn internal values back into host types and raise the
 * matching public events, logging a warning when nobody has subscribed. Logging also goes out only
 * through events, so messages are dropped while the host has no log handlers attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Application = System.Windows.Application;
using System.Windows.Controls;
using System.Windows.Media;

using Unity;

using SiCommonPortalInterface;
using SiCommonPortalInterface.PortalOrder;
using SiCommonPortalInterface.PortalReceiveOrder;

using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Nova;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.DataService.Helper;
using Evvovik.PortalClient.DataService.RuntimeData;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.InfrastructureService;
using Evvovik.PortalClient.InfrastructureService.StateMachine;

using EnumConverter = Evvovik.PortalClient.DataService.Helper.EnumConverter;

namespace Evvovik.PortalClient
{
    /// <summary>
    /// PortalClientInterface which is shown in NovaClient
    /// </summary>
    [Export(typeof(IPortalManagerHub))]
    public class PortalManagerHub : MarshalByRefObject, SiIPortalInterface, IPortalManagerHub, INovaConfigurationManager
    {
         #region private Members
        /// <summary>
        /// Unity container that Initialize builds from the runtime data and the message handler.
        /// Initialize resolves IPortalClientData and IAuthenticationData from it and hands it to
        /// the states manager factory. The MEF export publishes it to composed parts as
        /// IUnityContainer.
        /// </summary>
        [Export(typeof(IUnityContainer))]
        private IUnityContainer container
        {
            get; set;
        }

        /// <summary>
        /// Runtime-data for remote desktop client
        /// </summary>
        [Export(typeof(IRuntimeData))]
        private RuntimeData runtimeData;

        /// <summary>
        /// PortalClient client data
        /// </summary>
        [Export(typeof(IPortalClientData))]
        private IPortalClientData portalClientData
        {
            get; set;
        }

        /// <summary>
        /// handles the process logic
        /// </summary>
        protected virtual StatesManager statesManager
        {
            // Stays null until Initialize assigns the factory result, and the factory may itself
            // return null for a type it does not handle. Public methods that use it without a null
            // check throw NullReferenceException in that state. It is virtual so a derived class
            // can supply its own manager.
            get; set;
        }

        /// <summary>
        /// Handle messages
        /// </summary>
        [Export(typeof(IMessageHandler))]
        private MessageHandler messageHandler;

        /// <summary>
        /// Non-null exactly while ShowWaitingIndicator has an indicator running.
        /// HideWaitingIndicator disposes it and resets it to null, so the two calls must alternate.
        /// </summary>
        private WorkIndicator workIndicator;

        /// <summary>
        /// Static, so the flag is shared by every hub instance in the process. The style
        /// dictionaries are therefore pushed to SetPortalClientResources only by the first instance
        /// that runs Initialize, and only through that instance's subscribers.
        /// </summary>
        private static bool ressourcesHaveBeenLoaded = false;
        #endregion

        #region public Properties
        /// <summary>
        /// Type of portalclient
        /// </summary>
        public SiEPortalClientType Type
        {
            // Initialize sets it from the configured client modus and the product name. Many
            // outgoing events pass it so the host can tell which portal client raised them.
            get; set;
        }

        /// <summary>
        /// Client-GUID
        /// </summary>
        public Guid ClientGuid
        {
            // Set only by Initialize to the GUID the host passes in.
            get; private set;
        }
        #endregion

        #region  public Events

        /// <summary>
        /// Raised by CallLogEnterCall and CallLogLeaveCall with the method name and its arguments.
        /// </summary>
        public event Action<string, object[]> OnLogPortalEnterCall;
        public event Action<string, object[]> OnLogPortalLeaveCall;

        /// <summary>
        /// The five level events receive the message, an optional exception, and the calling
        /// member, source file and line that the CallLog helpers capture through their caller
        /// attributes.
        /// </summary>
        public event Action<object, Exception, string, string, int> OnLogPortalInfo;
        public event Action<object, Exception, string, string, int> OnLogPortalDebug;
        public event Action<object, Exception, string, string, int> OnLogPortalWarn;
        public event Action<object, Exception, string, string, int> OnLogPortalError;
        public event Action<object, Exception, string, string, int> OnLogPortalFatal;

        /// <summary>
        /// Format variants: the message is a format string and the object array supplies its
        /// arguments. It is left to the handler to combine them.
        /// </summary>
        public event Action<object, object[], Exception, string, string, int> OnLogPortalInfoFormat;
        public event Action<object, object[], Exception, string, string, int> OnLogPortalDebugFormat;
        public event Action<object, object[], Exception, string, string, int> OnLogPortalWarnFormat;
        public event Action<object, object[], Exception, string, string, int> OnLogPortalErrorFormat;
        public event Action<object, object[], Exception, string, string, int> OnLogPortalFatalFormat;

        /// <summary>
        /// Carries step menu changes. The DoAction field of the item says whether it is an add, an
        /// update or a delete of the whole menu.
        /// </summary>
        public event Action<LanreLixPortalStepMenuItem> OnStepMenuAction;

        /// <summary>
        /// Receives the order, this hub's own Type as the source, and the destination client type
        /// mapped to the host enum.
        /// </summary>
        public event Func<object, SiEPortalClientType, SiEPortalClientType, Task> ShowOrder;

        /// <summary>
        /// Receives the new order and this hub's Type.
        /// </summary>
        public event Func<object, SiEPortalClientType, Task> NewOrderCreated;

        /// <summary>
        /// Relayed from the static WorkIndicator.WorkIndicatorChanged event through
        /// CallOnWorkindicatorStatusChanged.
        /// </summary>
        public event Action<LanreLixPortalWorkIndicatorMsgData> OnWorkIndicatorStatusChanged;

        /// <summary>
        /// Receives this hub's Type so the host knows which portal to restart.
        /// </summary>
        public event Func<SiEPortalClientType, Task> RestartPortal;

        /// <summary>
        /// The message enums are mapped from the internal enums before raising. The data objects
        /// are already host types and pass through unchanged.
        /// </summary>
        public event Action<SiEPortalCommonContextMessage, LanreLixPortalCommonContextData> SetCommonContextData;
        public event Action<SiEPortalUserContextMessage, LanreLixPortalUserContextData> SetUserContextData;
        public event Action<SiEPortalDateTimeMessage, LanreLixPortalDateTimeData> SetDateTime;
        /// <summary>
        /// Raised with the lab profile that the lab-profile states manager built; the host interface
        /// (016) has no event for it.
        /// </summary>
        public event Action<LabProfileMessage, LanreLixPortalLabProfileData> SetLabProfileData;
        /// <summary>
        /// Receives the full case file path and the order number.
        /// </summary>
        public event Action<string, string> OpenCaseFile;

        /// <summary>
        /// Receives the raw update bytes and a file name, handed on unchanged.
        /// </summary>
        public event Action<byte[], string> AddUpdateToInstall;

        /// <summary>
        /// setResource from model to immagehandler in view
        /// </summary>
        public event Action<ResourceDictionary> SetPortalClientResources;

        /// <summary>
        /// setPortalConfigBool from model to config in view
        /// </summary>
        public event Action<SiEPortalConfigScope, string, bool> SetPortalConfigBool;

        /// <summary>
        /// setPortalConfigBool from model to config in view
        /// </summary>
        public event Action<SiEPortalConfigScope, string, int> SetPortalConfigInt;

        /// <summary>
        /// setPortalConfigBool from model to config in view
        /// </summary>
        public event Action<SiEPortalConfigScope, string, string> SetPortalConfigString;

        /// <summary>
        /// LogInStarted is raised with Type only. UserLoggedIn is awaited and receives the login
        /// data, the Type and the caller's cancellation token.
        /// </summary>
        public event Action<SiEPortalClientType> LogInStarted;
        public event Func<LanreLixPortalUserLoginData, SiEPortalClientType, CancellationToken, Task> UserLoggedIn;
        public event Action<LanreLixPortalLoggedOut> UserLoggedOut;

        public event Action<SiEPortalClientType> CloseCase;
        /// <summary>
        /// Request closing event
        /// </summary>
        public event Action<SiEPortalClientType> ClosePortal;
        /// <summary>
        /// Receives the status already mapped to the host's order status enum.
        /// </summary>
        public event Action<SiEPortalOrderStatus> ChangeOrderStatus;
        /// <summary>
        /// Request current case status event
        /// </summary>
        public event Func<SiEPortalCaseStatus> RequestCurrentCaseStatus;
        /// <summary>
        /// Rise request to re-send case related information
        /// </summary>
        public event Action RequestCurrentCaseInfo;

        /// <summary>
        /// ConfigReader
        /// </summary>
        public event Func<SiEPortalConfigScope, string, bool, bool> GetPortalConfigBool;

        /// <summary>
        /// ConfigReader
        /// </summary>
        public event Func<SiEPortalConfigScope, string, int, int> GetPortalConfigInt;

        /// <summary>
        /// ConfigReader
        /// </summary>
        public event Func<SiEPortalConfigScope, string,string, string> GetPortalConfigString;

        /// <summary>
        /// Set Modelvisibility event
        /// </summary>
        public event Action<SiEPortalVisibilityMode, string> Request3DModelVisibility;

        /// <summary>
        /// Set PortalClient visibility event
        /// </summary>
        public event Func<SiEPortalVisibilityMode, SiEPortalClientType, Task> RequestPortalVisibility;

        /// <summary>
        /// Request closal of portalclient
        /// </summary>
        public event Func<bool, bool, SiEPortalClientType, Task<List<SiEPortalRequestToDestroyResponse>>> PortalCloseRequest;

        /// <summary>
        /// Event for sending workstation messages
        /// </summary>
        public event Action<SiSPortalMessageBoxData, Delegate> WorkstationMessage;

        /// <summary>
        /// Event for setting value to progress-bar in MacOs
        /// </summary>
        public event Action<bool?, double?, string> EditDockIcon;
        /// <summary>
        /// Event for setting value to progress-bar in MacOs
        /// </summary>
        public event Action<bool> TogglePhaseBar;

        /// <summary>
        /// EnableShowOrder is awaited. RequestEnableShowOrderFlag supplies a flag that defaults to
        /// true when nobody has subscribed. CaseFileUploaded receives SUCCESS or FAILURE plus an
        /// error text.
        /// </summary>
        public event Action<Int32> UnreadMessages;
        public event Func<bool, Task> EnableShowOrder;
        public event Func<bool> RequestEnableShowOrderFlag;
        public event Action<SiePortalCaseFileUploadResult, string> CaseFileUploaded;

        #endregion

        public PortalManagerHub()
        {
            // Creates provisional runtime data with no control or environment data and empty URL
            // strings, so runtimeData is not null before Initialize replaces it. Configure sets up
            // the AutoMapper mappings that every Mapper.Map call in this class relies on, so it
            // has to run before any conversion.
            runtimeData = new RuntimeData(this, null, null, string.Empty, string.Empty, true, true, true);
            new AutoMapperWrapper().Configure();
        }


        #region Model logging

        /// <summary>
        /// Reports the portal client's version, preferring the informational version attribute over
        /// the numeric assembly version. Initialize stores the result in
        /// runtimeData.AssemblyVersion.
        /// </summary>
        private string getPortalClientAssemblyVersion()
        {
            var protalClientAssembly = Assembly.GetExecutingAssembly();
            // Reads the informational version attribute, not inherited, and takes the first one.
            // FirstOrDefault yields null when the attribute is absent.
            string assemblyInformationalVersion = protalClientAssembly.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false)
                .Cast<AssemblyInformationalVersionAttribute>()
                .Select(attr => attr.InformationalVersion)
                .FirstOrDefault();

            if (string.IsNullOrEmpty(assemblyInformationalVersion))
            {
                // Fallback to the four-part assembly version, for example 1.2.3.4. Only the
                // informational branch writes an info log entry.
                assemblyInformationalVersion = protalClientAssembly.GetName().Version.ToString();
                if (string.IsNullOrEmpty(assemblyInformationalVersion))
                    CallLogWarn("getPortalClientAssemblyVersion cannot set AssemblyVersion");
            }
            else
            {
                CallLogInfo($"getPortalClientAssemblyVersion sets AssemblyVersion to {assemblyInformationalVersion}");
            }

            return assemblyInformationalVersion;
        }

        /// <summary>
        /// Returns the simple assembly name without version or culture. Initialize stores it in
        /// runtimeData.AssemblyName.
        /// </summary>
        private string getPortalClientAssemblyName()
        {
            return Assembly.GetExecutingAssembly().GetName().Name;
        }

      

        /// <summary>
        /// Translates the host's environment data into the domain type. Only the odontogram enum
        /// needs mapping here, while culture and ignore string are copied straight across.
        /// </summary>
        private Domain.Model.Nova.EnvironmentData convertEnvironmentData(LanreLixPortalEnvironmentData envData)
        {
            EnvironmentData.OdontogramType odonType;
            switch (envData.Odontogram)
            {
                case LanreLixPortalEnvironmentData.SiEPortalOdontogramType.ePOT_International:
                odonType = EnvironmentData.OdontogramType.International;
                break;
                case LanreLixPortalEnvironmentData.SiEPortalOdontogramType.ePOT_USA:
                odonType = EnvironmentData.OdontogramType.USA;
                break;

                // Any odontogram value other than International or USA throws
                // ArgumentOutOfRangeException. Initialize and SetEnvironmentDataAsync both call
                // this before changing their own state, so such a value aborts them before any
                // runtime data is touched.
                default:
                throw new ArgumentOutOfRangeException();
            }

            EnvironmentData result = new EnvironmentData(odonType, envData.m_sCulture, envData.m_sIgnorestring);
            return result;
        }

        /// <summary>
        /// Builds the domain PortalControlData from the host's control data. It assembles system,
        /// camera, product, dongle and optional login info, and derives the versioned web-service
        /// URL.
        /// </summary>
        private PortalControlData convertControlData(LanreLixPortalControlData controlData)
        {
            var si = controlData.m_infoConfig.m_infoSystem;
            var ci = controlData.m_infoConfig.m_infoCamera;
            var pi = controlData.m_infoProduct;
            var login = controlData.m_infoLogin;
            var ci2 = controlData.m_infoConfig;
            // The dongle list is iterated without a null check, so the host must always send a
            // list, even if it is empty.
            var dp = controlData.m_infoConfig.m_lstInfoDongle;

            var systemInfo = new SystemInfo(si.m_iCPUCount, si.m_iCPUSpeed, si.m_sFeature, si.m_sMachineName, si.m_sModelName,
                si.m_sOperatingSystem, si.m_sVendorName, si.m_sHWInfoVendor, si.m_sHWInfoName, si.m_sHWInfoVersion, si.m_sHWInfoIdentifyingNumber);
            var cameraInfo = new CameraInfo(ci.m_sCamera, ci.m_sSerialNumber, ci.m_bGuidedScanning);
            var productInfo = new ComProductInfo(pi.m_sProduct, pi.m_sVersion);
            // Login info is optional. With no host login block, loginInfo stays null and is passed
            // to PortalControlData as null.
            ComLoginInfo loginInfo = null;
            if(null != login)
            {
                loginInfo = new ComLoginInfo(login.m_sUserGUID, login.m_sUserName, login.m_sWorkstationSessionGUID);
            }

            // Each dongle keeps only its GUID string. Duplicates are copied as they come.
            var lstDongles = new List<DongleInfo>();
            foreach (var dongle in dp)
            {
                lstDongles.Add(new DongleInfo(dongle.m_sGUID));
            }
            var configInfo = new ComConfigurationInfo(cameraInfo, systemInfo, lstDongles, ci2.m_sACType);

            // The versioned URL is the configured base, then "v", the
            // RuntimeData.WebServiceVersion value and a slash. Nothing is inserted before the "v",
            // so the base URL must already end with a path separator.
            StringBuilder wsUrl = new StringBuilder();
            wsUrl.Append(controlData.m_infoConfigGui.m_sWebServiceURL);
            wsUrl.Append("v").Append(RuntimeData.WebServiceVersion).Append("/");

            var configInfoGUI = new GUIConfigurationInfo(controlData.m_infoConfigGui.m_sDownloadFolderAssembly,
                controlData.m_infoConfigGui.m_sSecurityIdentity, controlData.m_infoConfigGui.m_sUpdateServiceURL, wsUrl.ToString(), 
                controlData.m_infoConfigGui.m_bUpdateForbidden);

            var result = new PortalControlData(configInfo, configInfoGUI, productInfo, loginInfo);

            // GuiLoginInfo is filled only when a non-empty credentials blob is present. Otherwise
            // it keeps the value PortalControlData gives it.
            if (controlData.m_guiLogininfo != null && !string.IsNullOrEmpty(controlData.m_guiLogininfo.m_sCredentialsBlob))
                result.GuiLoginInfo = GuiLoginInfo.FromCredentialsBlob(controlData.m_guiLogininfo.m_sCredentialsBlob);

            return result;
        }
        #endregion

        #region Public methods

        #region NovaClient interface STS
        /// <summary>
        /// Show WaitingIndicator
        /// </summary>
        /// <param name="message">Message to be displayed while waiting</param>
        public void ShowWaitingIndicator(string message)
        {
            // Creates the indicator only when none is running. A second call while one is shown
            // keeps the existing indicator and its message, and only logs a warning.
            CallLogDebug("toggleWaitindicatorOn called with message: " + message);
            if (null == workIndicator)
            {
                workIndicator = new WorkIndicator(message);
            }
            else
            {
                CallLogWarn("Workindicator toggled on while running");
            }
        }

        /// <summary>
        /// Hide the WaitingIndicator
        /// </summary>
        public void HideWaitingIndicator()
        {
            CallLogDebug("toggleWaitindicatorOff called");
            // Remove busy indicator in front from the portal view
            // set busy indicator off
            if (null != workIndicator)
            {
                // Disposing before clearing the field lets the indicator release its view. A hide
                // call with no running indicator only logs a warning.
                workIndicator.Dispose();
                workIndicator = null;
            }
            else
            {
                CallLogWarn("Workindicator toggled of while not running");
            }
        }

        /// <summary>
        /// Called from NovaClient to do the user-logout mmanually
        /// </summary>
        /// <param name="doStateTransition">defines if user should log out to initial state VM: called only from Nova client logout request</param>
        public async Task DoUserLogoutAsync(bool doStateTransition = false)
        {
            // Requires Initialize to have run, since statesManager is not null-checked here.
            await statesManager.DoUserLogoutAsync(doStateTransition);
        }


        public void ReactToStartedLogIn()
        {
            // A null argument tells the states manager that a login has started.
            // ReactToFailedLogIn passes the failed login data through the same method instead.
            statesManager.OnLogInStateChanged(null);
        }


        /// <summary>
        /// Is Called by NOSA Client if there was an error during online login. NOSA client will require the user to enter the credentials again
        /// </summary>
        /// <param name="loginData">Login data entered by the user</param>
        public void ReactToFailedLogIn(LanreLixPortalUserLoginData loginData)
        {
            statesManager.OnLogInStateChanged(loginData);
        }

        /// <summary>
        /// Returns the IO status of user
        /// </summary>
        /// <returns></returns>
        public bool IsClientLoggedIn()
        {
            // Before Initialize, or when the factory returned no manager, this reports false
            // rather than throwing.
            if (null != statesManager)
            {
                return statesManager.IsUserLoggedIn;
            }

            return false;
        }

        /// <summary>
        /// Returns the username
        /// </summary>
        /// <returns></returns>
        public string GetCurrentUserName()
        {
            // Null-conditional access returns null when no user is set on the runtime data.
            return runtimeData?.User?.Username;
        }
        #endregion // NovaClient interface STS

        #region OrderView interface STS

        /// <summary>
        /// Notify that order status changed
        /// </summary>
        /// <param name="status"></param>
        public void OrderStatusChanged(SiEPortalOrderStatus status)
        {
            // Maps the host status to the internal OrderStatus enum, then forwards it.
            // CaseStatusChanged and Preview3DModelStatusChangedAsync follow the same pattern with
            // their own enums.
            var sts = AutoMapperWrapper.Mapper.Map<OrderStatus>(status);
            statesManager.OrderStatusChanged(sts);
        }

        /// <summary>
        /// Notify that case status changed
        /// </summary>
        /// <param name="status"></param>
        public void CaseStatusChanged(SiEPortalCaseStatus status)
        {
            var sts = AutoMapperWrapper.Mapper.Map<CaseStatus>(status);
            statesManager.CaseStatusChanged(sts);
        }

        /// <summary>
        /// Notify that case status changed
        /// </summary>
        /// <param name="status"></param>
        public async Task Preview3DModelStatusChangedAsync(SiEPortal3DModelStatus status)
        {
            var sts = AutoMapperWrapper.Mapper.Map<ModelStatus>(status);
            await statesManager.Preview3DModelStatusChangedAsync(sts);
        }

        /// <summary>
        /// Forwarded directly. The states manager decides whether to raise EnableShowOrder back to
        /// the host.
        /// </summary>
        public async Task SetShowOrderFlagAsync(bool showOrderEnabled)
        {
            await statesManager.SetShowOrderFlagAsync(showOrderEnabled);
        }

        #endregion // OrderView interface STS

        #region ExecuteCaseView interface STS

        /// <summary>
        /// Returns the states manager's result for a Domain Order, and false in every other case.
        /// </summary>
        public async Task<bool> AddNewOrderAsync(object order)
        {
            CallLogDebug("AddNewOrder called");

            // Only Domain Order instances are accepted. A LanreLixPortalOrder or null returns false
            // without reaching the states manager.
            Order tmpOrder = order as Order;
            if (null != tmpOrder)
            {
                return await statesManager.AddNewOrderAsync(tmpOrder);
            }
            else
            {
                CallLogWarn("Order not set");
            }

            return false;
        }

        public async Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
        {
            CallLogDebug("DoStepMenuItemFunction called with: " + itemFunction);
            await statesManager.DoStepMenuItemFunctionAsync(itemFunction);
        }

        public object GetGuiControl()
        {
            // In chat modus Initialize fills GuiControlChat and otherwise GuiControlClient, so the
            // first non-null one is the container given to Initialize.
            return runtimeData.GuiControlClient ?? runtimeData.GuiControlChat;
        }

        /// <summary>
        /// Like AddNewOrderAsync, accepts only a Domain Order. Any other object or null logs a
        /// warning and yields false.
        /// </summary>
        public async Task<bool> OpenOrderAsync(object order)
        {
            CallLogDebug("OpenOrder called");
            bool result = false;

            Order tmpOrder = order as Order;

            if (null != tmpOrder)
            {
                result = await statesManager.OpenOrderAsync(tmpOrder);
            }
            else
            {
                CallLogWarn("No valid order");
            }

            return result;
        }

        /// <summary>
        /// request to destroy this instance
        /// </summary>
        /// <returns>boolean whether this instance may be destroyed</returns>
        public async Task<SiEPortalRequestToDestroyResponse> RequestToDestroyAsync(bool closeForced, bool disconnectFromServer)
        {
            // Awaits the states manager's verdict, then maps the internal response back to the
            // host enum.
            CallLogDebug("RequestToDestroy called");
            var result = await statesManager.RequestToDestroyAsync(closeForced, disconnectFromServer);
            var retVal = AutoMapperWrapper.Mapper.Map<SiEPortalRequestToDestroyResponse>(result);
            return retVal;
        }
        #endregion // ExecuteCaseView interface STS

        #region DateTimeView interface STS

        /// <summary>
        /// send DateTime
        /// </summary>

        public async Task<bool> SendCommonContextDataAsync()
        {
            // Runs a separate, short-lived common-context flow instead of the hub's own states
            // manager. Each call creates a fresh Unity container and CommonContextStatesManager
            // over the current runtime data and message handler, so Initialize must have run for
            // both to be populated.
            CallLogDebug("SendDateTime called");

            Initializer init = new Initializer();
            IUnityContainer con = init.CreateUnityContainer(runtimeData, messageHandler);

            StatesManager dateManager = new CommonContextStatesManager(runtimeData, messageHandler, con, this);

            // Passing null for login data, order and additional information starts the flow with
            // no order context. The flow's result is returned unchanged.
            var result = await dateManager.StartAsync(null, null, null);
            return result;
        }
        #endregion // DateTimeView interface STS

        #region Model interface
        /// <summary>
        /// Start the Client
        /// </summary>
        public async Task<bool> StartAsync(object order = null, LanreLixPortalUserLoginData userLoginData = null, object additionalInformation = null)
        {
            // Normalises the incoming order. A host LanreLixPortalOrder is mapped to the domain
            // Order, a domain Order is used as is, and any other type or null leaves o as null.
            Order o = null;
            if (null != order)
            {
                if(order is LanreLixPortalOrder)
                {
                    var so = order as LanreLixPortalOrder;

                    o = AutoMapperWrapper.Mapper.Map<LanreLixPortalOrder, Order>(so);

                    // Derives the restoration download folder from the temp path, and only when
                    // none is set yet. For example a temp path ending in case\\order.xml yields
                    // the case folder, and a second start keeps the first value.
                    if (!string.IsNullOrWhiteSpace(so.m_sTempFolder))
                    {
                        var dl = new FileInfo(so.m_sTempFolder).DirectoryName;
                        runtimeData.RestorationDownloadPath = string.IsNullOrEmpty(runtimeData.RestorationDownloadPath) ? dl : runtimeData.RestorationDownloadPath;
                    }

                }
                else
                {
                    o = order as Order;
                }

            }
            // A receive-order carrying a file name is replaced by InLabStartupInformation, whose
            // restoration folder is the directory part of that file name.
            if(additionalInformation is LanreLixPortalReceiveOrder)
            {
                var ai = additionalInformation as LanreLixPortalReceiveOrder;
                InLabStartupInformation info = new InLabStartupInformation();

                // additionalInformation is replaced only when a file name is present. Otherwise
                // the LanreLixPortalReceiveOrder itself is passed on to the states manager.
                if (ai.m_infoFile != null && !string.IsNullOrWhiteSpace(ai.m_infoFile.m_sFileName))
                {
                    info.DownloadFolderRestoration = Path.GetDirectoryName(ai.m_infoFile.m_sFileName);
                    additionalInformation = info;
                }
            }

            // Any failure while starting is logged, and then a forced close request with server
            // disconnect is sent. This waits until the host answers, and the method still returns
            // true afterwards.
            try
            {
                // The login data is mapped inside the try block, so a mapping failure, like a
                // failing start or a null statesManager, takes the close path below.
                var userData = AutoMapperWrapper.Mapper.Map<LanreLixPortalUserLoginData, LoginData>(userLoginData);
                await statesManager.StartAsync(userData, o, additionalInformation);
                CallLogDebug("Start called");
            }
            catch(Exception ex)
            {
                CallLogError($"Client could not be started: {ex}");
                // Requests a forced close that also disconnects from the server. The returned
                // response list is not examined.
                var t = CallPortalCloseRequestAsync(true, true);
                await t;
            }
            return true;
        }

        /// <summary>
        /// Change the visibility-mode of the client. Called from Nova Client.
        /// </summary>
        /// <param name="mode">Visibility mode of the client. May be visible, semivisible, not visible</param>
        /// <returns>Returns true</returns>
        public bool SetVisibilityMode(SiEPortalVisibilityMode mode)
        {
            // Only logs and forwards, and always returns true. Before Initialize the mode is
            // ignored because there is no states manager.
            CallLogDebugFormat("SetVisibilityMode called with mode: {0}", LogHelper.Args(new object[] { mode }));

            if (null != statesManager)
            {
                var vm = AutoMapperWrapper.Mapper.Map<VisibilityMode>(mode);
                statesManager.SetVisibilityMode(vm);
            }

            return true;
        }

        /// <summary>
        /// Set environment data. Called from Nova Client
        /// </summary>
        /// <param name="environmentData"></param>
        public async Task SetEnvironmentDataAsync(LanreLixPortalEnvironmentData environmentData)
        {
            CallLogDebugFormat("SetEnvironmentData called with EnvironmentData: {0}", LogHelper.Args(new object[] { environmentData }));

            if (null != statesManager)
            {
                // Converting first means an unknown odontogram throws before either side is
                // updated. The states manager then receives the raw host data together with the
                // runtime data as it was, and only afterwards is runtimeData refreshed with the
                // converted values.
                var newEnvironmentData = convertEnvironmentData(environmentData);
                await statesManager.RefreshEnvironmentDataAsync(environmentData, runtimeData);
                runtimeData.RefreshEnvironmentData(newEnvironmentData);
            }
        }


        /// <summary>
        /// Initialize the client. Called from Nova Client.
        /// </summary>
        /// <param name="controlData">Control data</param>
        /// <param name="environmentData">Environment data</param>
        /// <param name="clientId">Client GUID</param>
        public bool Initialize(LanreLixPortalControlData controlData, LanreLixPortalEnvironmentData environmentData, Guid clientId, object guiContainer)
        {
            // Order matters: client type, resources, indicator and culture first, then runtime
            // data, message handler, container and finally the states manager. Each later step
            // reads objects that an earlier step created.
            bool initSuccess = false;

            CallLogDebug("Initialized called. Client initializing as: " + controlData.m_infoConfigGui.m_ePortalClientModus);
            CallLogDebug("ClientGuid: " + clientId);

            // The client type comes from both the modus and the product name. Every type check
            // below uses it.
            Type = EnumConverter.ConvertModusToType(controlData.m_infoConfigGui.m_ePortalClientModus, controlData.m_infoProduct.m_sProduct);

            //load styling for client
            if (!ressourcesHaveBeenLoaded)
            {
                // Loaded once per process. The flag is set even if some dictionaries fail to load,
                // so a failed load is not retried by later instances.
                initPortalClientResources();
                ressourcesHaveBeenLoaded = true;
            }

            //show WaitingIndicator to ensure to user portalclient is working in meantimes
            if (!(Type == SiEPortalClientType.eVT_DateTimeService || Type == SiEPortalClientType.eVT_WaitIndicator))
            {
                // Subscribes to the static indicator event so status changes reach this hub's
                // host. CleanUp removes the subscription, and types excluded here never subscribe.
                WorkIndicator.WorkIndicatorChanged += CallOnWorkindicatorStatusChanged;
                
                // The execute-case client starts without a connecting indicator. The date-time and
                // wait-indicator types skip this whole block, including the culture switch.
                if (Type != SiEPortalClientType.eVT_ExecuteCase)
                    ShowWaitingIndicator(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.PortalStepMenu_Connecting));

                // Keeps the current UI culture name so it can be restored if the host's culture
                // name is rejected.
                var oCulture = Thread.CurrentThread.CurrentUICulture.ToString();
                try
                {
                    Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(environmentData.m_sCulture);
                }
                catch
                {
                    // Any exception from the CultureInfo constructor, for example an empty or
                    // unknown name, restores the previous culture instead of failing Initialize.
                    Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(oCulture);
                }
            }

            var cData = convertControlData(controlData);
            // The RuntimeData built next takes its web-service URL, proxy address and three flags
            // from host configuration. Each flag is true only when the stored string is exactly
            // "1", so "true" gives false. With no GetPortalConfigString handler every default
            // applies, which leaves all three flags true.
            var envData = convertEnvironmentData(environmentData);

            //Create runtimedata
            runtimeData = new RuntimeData(this, cData, envData,
                CallGetPortalConfigString(ConfigScope.System, "WebServiceURL",
                    PortalClientConstants.WcfServiceDefaultBaseUrl),
                    CallGetPortalConfigString(ConfigScope.System, "ProxyAddress", ""),
                    CallGetPortalConfigString(ConfigScope.System, "UseSsl", "1").Equals("1"),
                    CallGetPortalConfigString(ConfigScope.System, "UseDefaultWebProxy", "1").Equals("1"),
                    CallGetPortalConfigString(ConfigScope.System, "BypassProxyOnLocal", "1").Equals("1")
                );

            // Version and name are set on the new runtime data object. The provisional one from
            // the constructor is discarded along with them.
            runtimeData.AssemblyVersion = getPortalClientAssemblyVersion();
            runtimeData.AssemblyName = getPortalClientAssemblyName();

            // The internal client type mirrors Type and decides at the end of this method whether
            // the indicator is hidden.
            runtimeData.ClientType = AutoMapperWrapper.Mapper.Map<PortalClientType>(Type);

            // The message handler is created after the runtime data because it keeps a reference
            // to that object.
            messageHandler = new MessageHandler(this, runtimeData);

            // A chat client keeps the container as an untyped object. Other modi cast it to a WPF
            // Panel, which becomes null for any non-Panel object.
            if (controlData.m_infoConfigGui.m_ePortalClientModus == LanreLixPortalControlData.SiEPortalClientModus.ePCM_ChatClient)
            {
                runtimeData.GuiControlChat = guiContainer;
            }
            else
            {
                runtimeData.GuiControlClient = guiContainer as Panel;
            }


            ClientGuid = clientId;


            Initializer init = new Initializer();
            // The container is built from the same runtime data and message handler, so everything
            // resolved from it shares that state.
            container = init.CreateUnityContainer(runtimeData, messageHandler);

            portalClientData = container.Resolve<IPortalClientData>();

            // Authentication data resolved from the container is handed to the message handler
            // before any states manager can send messages.
            messageHandler.SetAuthenticationData(container.Resolve<IAuthenticationData>());

            //Evaluate and create the right StatesManager
            statesManager = StatesManagerFactory.CreateStatesManager(Type, runtimeData, messageHandler, container, this);
            // A null factory result leaves Initialize returning false and leaves statesManager
            // null for all later calls.
            if(statesManager != null)
            {
                initSuccess = true;
            }
            else
            {
                CallLogWarn($"StateManager could not be created with type: {Type}");
            }

            //hide WaitingIndicator
            if (runtimeData.ClientType != PortalClientType.DateTimeService && runtimeData.ClientType != PortalClientType.Chat)
            {
                // Hides the connecting indicator. When none was shown, as for the execute-case
                // type, HideWaitingIndicator only logs a warning.
                HideWaitingIndicator();
            }

            return initSuccess;
        }

        /// <summary>
        /// Loads the styling, resource, login and chat data template, and colour dictionaries from
        /// their component assemblies and pushes each one to the host through
        /// SetPortalClientResources.
        /// </summary>
        private void initPortalClientResources()
        {
            Uri uri = new Uri("/Evvovik.PortalClient.ApplicationControlLibrary;component/Styling.xaml", UriKind.Relative);
            // The as cast yields null for a XAML root that is not a ResourceDictionary, and such a
            // dictionary is skipped. A missing component throws from LoadComponent instead.
            ResourceDictionary resDict = Application.LoadComponent(uri) as ResourceDictionary;

            if(resDict != null)
            {
                // Setting Source records the pack URI on the dictionary handed to the host.
                resDict.Source = uri;
                CallSetPortalClientResources(resDict);
            }

            Uri uri2 = new Uri("/Evvovik.PortalClient.PortalClientResources;component/PortalClientResources.xaml", UriKind.Relative);
            ResourceDictionary resDict2 = Application.LoadComponent(uri2) as ResourceDictionary;
            if(resDict2 != null)
            {
                resDict2.Source = uri2;
                CallSetPortalClientResources(resDict2);
            }

            Uri uriDTLogin = new Uri("/Evvovik.PortalClient.NavigationService;component/ViewModels/DataTemplates/LoginViewModelDataTemplate.xaml", UriKind.Relative);
            ResourceDictionary resDTLogin = Application.LoadComponent(uriDTLogin) as ResourceDictionary;
            if (resDTLogin != null)
            {
                resDTLogin.Source = uriDTLogin;
                CallSetPortalClientResources(resDTLogin);
            }

            Uri uriDTChat = new Uri("/Evvovik.PortalClient.NavigationService;component/ViewModels/DataTemplates/ChatOverviewModelDataTemplate.xaml", UriKind.Relative);
            ResourceDictionary resDTChat = Application.LoadComponent(uriDTChat) as ResourceDictionary;
            if (resDTChat != null)
            {
                resDTChat.Source = uriDTChat;
                CallSetPortalClientResources(resDTChat);
            }

            Uri uriColors = new Uri("/Evvovik.PortalClient.ApplicationControlLibrary;component/Colors/Brushes.xaml", UriKind.Relative);
            ResourceDictionary resDictColors = Application.LoadComponent(uriColors) as ResourceDictionary;

            if(resDictColors != null)
            {
                resDictColors.Source = uriColors;
                CallSetPortalClientResources(resDictColors);
            }
        }

        /// <summary>
        /// Called from NovaClient if user has logged in through the client-portal-login
        /// </summary>
        /// <param name="userLoginData">Login data</param>
        /// <param name="isAutomaticLogin">Is client to log in automatically</param>
        public async Task DoUserLoginAsync(LanreLixPortalUserLoginData userLoginData, bool isAutomaticLogin)
        {
            CallLogDebug("DoUserLogin called");

            // The host login data is mapped to the internal LoginData before it is forwarded,
            // together with the automatic-login flag.
            var ld = AutoMapperWrapper.Mapper.Map<LanreLixPortalUserLoginData, LoginData>(userLoginData);

            await statesManager.DoUserLoginAsync(ld, isAutomaticLogin);
        }

        /// <summary>
        /// Called if PortalClient-object is to be distrupted
        /// </summary>
        public async void CleanUp(bool isInBackground = false)
        {
            // The WPF container children are cleared only for a foreground clean-up. A background
            // clean-up leaves the view untouched.
            if (!isInBackground)
            {
                runtimeData.GuiControlClient?.Children.Clear();
            }

            if (null != statesManager)
            {
                // The workstation logout is awaited before the states manager cleans up. Because
                // the method is async void, the host call returns at this first await and the
                // remaining steps run afterwards.
                await statesManager.DoWorkstationLogout();
                statesManager.CleanUp();
            }

            // Message handler clean-up and the unsubscribe from the static indicator event run
            // even when there is no states manager.
            messageHandler?.CleanUp();
            WorkIndicator.WorkIndicatorChanged -= CallOnWorkindicatorStatusChanged;
        }


        #endregion // Model interface
        #endregion // Public methods

        #region Event communication to view
        /// <summary>
        /// call logging events
        /// </summary>
        public void CallLogEnterCall(string methodName, params object[] args)
        {
            // The enter and leave helpers fall back to a warning when no handler is attached. That
            // warning is itself dropped when OnLogPortalWarn is also unset.
            if (null != OnLogPortalEnterCall)
            {
                OnLogPortalEnterCall(methodName, args);
            }
            else
            {
                CallLogWarn("Event OnLogPortalEnterCall is null");
            }
        }

        public void CallLogLeaveCall(string methodName, params object[] args)
        {
            if (null != OnLogPortalLeaveCall)
            {
                OnLogPortalLeaveCall(methodName, args);
            }
            else
            {
                CallLogWarn("Event OnLogPortalLeaveCall is null");
            }
        }

        /// <summary>
        /// Calls onLogPortalInfo event
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        /// <param name="caller"></param>
        /// <param name="path"></param>
        /// <param name="lineNumber"></param>
        public void CallLogInfo(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            // Level helpers raise their event only when a handler exists. Otherwise the message is
            // discarded silently, with no fallback.
            if (OnLogPortalInfo != null)
                OnLogPortalInfo(message, ex, caller, path, lineNumber);
        }

        /// <summary>
        /// Calls onLogPortalDebug event
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        /// <param name="caller"></param>
        /// <param name="path"></param>
        /// <param name="lineNumber"></param>
        public void CallLogDebug(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if (OnLogPortalDebug != null)
                OnLogPortalDebug(message, ex, caller, path, lineNumber);
        }

        /// <summary>
        /// Calls onLogPortalWarn event
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        /// <param name="caller"></param>
        /// <param name="path"></param>
        /// <param name="lineNumber"></param>
        public virtual void CallLogWarn(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {

            // Virtual, unlike most level helpers, so a derived class can redirect warnings. Every
            // missing-event report in this class goes through this method.
            if (OnLogPortalWarn != null)
                OnLogPortalWarn(message, ex , caller, path, lineNumber);
        }

        /// <summary>
        /// Calls onLogPortalError event
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        /// <param name="caller"></param>
        /// <param name="path"></param>
        /// <param name="lineNumber"></param>
        public void CallLogError(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if (OnLogPortalError != null)
                OnLogPortalError(message, ex, caller, path, lineNumber);
        }

        /// <summary>
        /// Calls onLogPortalFatal event
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        /// <param name="caller"></param>
        /// <param name="path"></param>
        /// <param name="lineNumber"></param>
        public void CallLogFatal(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if (OnLogPortalFatal != null)
                OnLogPortalFatal(message, ex, caller, path, lineNumber);
        }

        /// <summary>
        /// Format helpers pass the message and the argument array separately. Formatting is left to
        /// the handler.
        /// </summary>
        public void CallLogInfoFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if (OnLogPortalInfoFormat != null)
                OnLogPortalInfoFormat(message, args, ex, caller, path, lineNumber);
        }

        public void CallLogDebugFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if (OnLogPortalDebugFormat != null)
                OnLogPortalDebugFormat(message, args, ex, caller, path, lineNumber);
        }

        public virtual void CallLogWarnFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if (OnLogPortalWarnFormat != null)
                OnLogPortalWarnFormat(message, args, ex, caller, path, lineNumber);
        }

        public void CallLogErrorFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if (OnLogPortalErrorFormat != null)
                OnLogPortalErrorFormat(message, args, ex, caller, path, lineNumber);
        }

        public void CallLogFatalFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0)
        {
            if (OnLogPortalFatalFormat != null)
                OnLogPortalFatalFormat(message, args, ex, caller, path, lineNumber);
        }



        /// <summary>
        /// Method for adding new stepmenuitem to view.
        /// </summary>
        /// <param name="type">SiEPortalStepMenuItemFunction - Type of functionality to use for action when item is pressed.</param>
        /// <param name="text">string - Displayed text</param>
        /// <param name="imageSource">string - File to be diplayed</param>
        /// <param name="group">string - Item is displayed within a group. This parameter defines the group.</param>
        /// <param name="isEnabled">bool? - item is enabled, default value = true</param>
        /// <param name="isSelected">bool? - item is selected, default value = false</param>
        /// <param name="isDone">bool? - item is done, default value = false</param>
        /// <param name="isStatebarVisible">bool? - item is visible in status bar, default value = true</param>
        /// <param name="isSelectable">bool? - item is selectable, default value = true</param>
        public void AddStepmenuItem(SiEPortalStepMenuItemFunction type, string text, ImageBrush imageBrush = null, string group = "0", bool? isEnabled = true,
            bool? isSelected = false, bool? isDone = false, bool? isStatebarVisible = true, bool? isSelectable = true, string imageSource = "")
        {
            // Builds an add request. Group defaults to "0", and the nullable flags default to
            // enabled, not selected, not done, shown in the status bar and selectable.
            if(null != OnStepMenuAction)
            {
                LanreLixPortalStepMenuItem eventData = new LanreLixPortalStepMenuItem()
                {
                    DoAction = SiEPortalStepMenuItemAction.eSMIA_Add,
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
                };

                OnStepMenuAction(eventData);
            }
            else
            {
                CallLogWarn("OnStepMenuAction is not set (event-ref is null)");
            }
        }

        /// <summary>
        /// Add request with a confirmation part. The OK and cancel commands and texts describe the
        /// confirm buttons, and Data carries an arbitrary payload to the view.
        /// </summary>
        public void AddConfirmableStepMenuItem(SiEPortalStepMenuItemFunction type, string text, SiEPortalStepMenuItemFunction okCommand,
            string okText, SiEPortalStepMenuItemFunction cancelCommand, string cancelText, ImageBrush imageBrush = null, string group = "0",
            bool? isEnabled = true, bool? isSelected = false, bool? isDone = false, bool? isStatebarVisible = true, bool? isSelectable = true, bool? isConfirmVisible = true,
            string imageSource = "", object data = null, bool? isConfirmOkEnabled = true, bool? isConfirmCancelEnabled = true, bool? isOptional = false, bool? isVisible = true)
        {
            if (null != OnStepMenuAction)
            {
                LanreLixPortalStepMenuItem eventData = new LanreLixPortalStepMenuItem()
                {
                    DoAction = SiEPortalStepMenuItemAction.eSMIA_Add,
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
                };

                OnStepMenuAction(eventData);
            }
            else
            {
                CallLogWarn("OnStepMenuAction is not set (event-ref is null)");
            }
        }

        /// <summary>
        /// Methiod for deleting all items from step view
        /// </summary>
        public void DeleteStepMenu()
        {
            if (null != OnStepMenuAction)
            {
                try
                {
                    // A delete item carries only the delete action, with no type. The host is
                    // expected to clear every step menu item.
                    LanreLixPortalStepMenuItem eventData = new LanreLixPortalStepMenuItem()
                    {
                        DoAction = SiEPortalStepMenuItemAction.eSMIA_Delete
                    };

                    OnStepMenuAction(eventData);
                }
                catch(Exception ex)
                {
                    // Exceptions thrown by the host's handler are routed, as their base exception,
                    // to the message handler's exception handling instead of propagating.
                    messageHandler.HandleException(ex.GetBaseException(), "DeleteStepMenu", "An error occured in PortalManagerHub", true,
                        MessageBoxEnums.PortalMessageBoxType.eMBT_IconStop, PortalClientResourceManager.SiEStringResource.Attention,
                        PortalClientResourceManager.SiEStringResource.Problem_ExceptionMethod, true, true, LogType.Warn);
                }
            }
            else
            {
                CallLogWarn("OnStepMenuAction is not set (event-ref is null)");
            }
        }

        /// <summary>
        /// Method for updating stepmenuitem
        /// </summary>
        /// <param name="type">SiEPortalStepMenuItemFunction - Identifier for item to update</param>
        /// <param name="isEnabled">Parameter for setting item enabled or disabled</param>
        /// <param name="isSelected">Parameter for setting item selected or not</param>
        /// <param name="isVisible">Parameter for setting item visible or not</param>
        public virtual void UpdateStepMenuItem(SiEPortalStepMenuItemFunction type, bool? isEnabled,
            bool? isSelected, bool? isVisible, bool? isConfirmVisible = true, bool? isConfirmOkEnabled = true, bool? isConfirmCancelEnabled = true, bool? isDone = false, object data = null, string text = null)
        {
            // Update requests identify the item by type. Unlike the add methods, isDone defaults
            // to false and text to null, and every value is sent as given.
            if (null != OnStepMenuAction)
            {
                LanreLixPortalStepMenuItem eventData = new LanreLixPortalStepMenuItem()
                {
                    DoAction = SiEPortalStepMenuItemAction.eSMIA_Update,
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
                };

                OnStepMenuAction(eventData);
            }
            else
            {
                CallLogWarn("OnStepMenuAction is not set (event-ref is null)");
            }
        }
        #endregion // Event communication to view

        #region Events to Nova Client

        /// <summary>
        /// calls showOrder
        /// </summary>
        /// <param name="order"></param>
        public async Task CallShowOrderAsync(object order, PortalClientType destinationClientType)
        {
            CallLogDebug("calling ShowOrderAsync");
            if (null != ShowOrder)
            {
                // Awaits the host. The source is this hub's Type and the destination is the
                // internal client type mapped to the host enum.
                await ShowOrder(order, Type, AutoMapperWrapper.Mapper.Map<SiEPortalClientType>(destinationClientType));
            }
            else
            {
                CallLogWarn("Event ShowOrderAsync is null");
            }
        }

        public void CallChangeOrderStatus(OrderStatus orderStatus)
        {
            CallLogDebug("calling ChangeOrderStatus");
            if(ChangeOrderStatus != null)
            {
                // Maps the internal OrderStatus to the host enum before raising.
                ChangeOrderStatus(AutoMapperWrapper.Mapper.Map<SiEPortalOrderStatus>(orderStatus));
            }
            else
            {
                CallLogWarn("Event ChangeOrderStatus is null");
            }
        }

        public void CallNewOrderCreated(object order)
        {
            CallLogDebug("calling NewOrderCreated");
            // Passes the order object as received, together with this hub's Type.
            if (null != NewOrderCreated)
            {
                NewOrderCreated(order, Type);
            }
            else
            {
                CallLogWarn("Event NewOrderCreated is null");
            }
        }

        /// <summary>
        /// Handler for the static WorkIndicator event. It forwards each status message to the
        /// host's OnWorkIndicatorStatusChanged.
        /// </summary>
        public void CallOnWorkindicatorStatusChanged(LanreLixPortalWorkIndicatorMsgData msgData)
        {
            CallLogDebug("calling WorkindicatorStatusChanged with");

            if (null != OnWorkIndicatorStatusChanged)
            {
                OnWorkIndicatorStatusChanged(msgData);
            }
            else
            {
                CallLogWarn("Event OnWorkIndicatorStatusChanged is null");
            }
        }

        public void CallRestartPortal()
        {
            CallLogDebug("calling RestartPortal");

            if (null != RestartPortal)
            {
                // Sends this hub's Type so the host restarts the matching portal.
                RestartPortal(Type);
            }
            else
            {
                CallLogWarn("Event RestartPortal is null");
            }
        }
        #endregion // Events to Nova Client

        #region Events to DateTimeView

        /// <summary>
        /// calls SaveDateTime-event
        /// </summary>
        public void CallSetCommonContextData(CommonContextMessage commonContextMessage, LanreLixPortalCommonContextData commonContextData)
        {
            CallLogDebug("calling SetDateTime");

            if (null != SetCommonContextData)
            {
                // Only the message enum is mapped. The common-context data object is a host type
                // and is passed unchanged.
                var messageToSet = AutoMapperWrapper.Mapper.Map<SiEPortalCommonContextMessage>(commonContextMessage);
                SetCommonContextData(messageToSet, commonContextData);
            }
            else
            {
                CallLogWarn("Event SetDateTime is null");
            }
        }


        /// <summary>
        /// Passes the server time that the time service fetched to the host (SetDateTime event).
        /// </summary>
        public void CallSetDateTime(DateTimeMessage message, LanreLixPortalDateTimeData dateTimeData)
        {
            CallLogDebug("calling SetDateTime");

            if (null != SetDateTime)
            {
                // DateTimeMessage and the host's SiEPortalDateTimeMessage declare the same members
                // in the same order.
                SetDateTime((SiEPortalDateTimeMessage)message, dateTimeData);
            }
            else
            {
                CallLogWarn("Event SetDateTime is null");
            }
        }

        /// <summary>
        /// Passes the lab-profile message and data unchanged, since both are already the event's
        /// own parameter types.
        /// </summary>
        public void CallSendLabProfileData(LabProfileMessage message, LanreLixPortalLabProfileData labProfileData)
        {
            CallLogDebug("calling SetLabProfileData");

            if (null != SetLabProfileData)
            {
                SetLabProfileData(message, labProfileData);
            }
            else
            {
                CallLogWarn("Event SetLabProfileData is null");
            }
        }

        #endregion // Events to DateTimeView

        #region Events to ExecuteCaseView

        public void CallSetUserContextData( UserContextMessage message, LanreLixPortalUserContextData sendingData)
        {
            if (null != SetUserContextData)
            {
                // Maps the internal user-context message to the host enum. The data object passes
                // unchanged.
                var categoryToSet = AutoMapperWrapper.Mapper.Map<SiEPortalUserContextMessage>(message);
                SetUserContextData(categoryToSet, sendingData);
            }
            else
            {
                CallLogWarn("Event SetLabProfileData is null");
            }
        }

        public void CallAddUpdateToInstall(byte[] data, string file)
        {
            CallLogDebug("calling addUpdateToInstall");

            // Hands the update bytes and file name to the host unchanged.
            if (null != AddUpdateToInstall)
            {
                AddUpdateToInstall(data, file);
            }
            else
            {
                CallLogWarn("Event AddUpdateToInstall is null");
            }
        }

        #endregion // Events to ExecuteCaseView

        #region Events to PortalClient

        /// <summary>
        /// calls setResource from model to immagehandler in view
        /// </summary>
        public void CallSetPortalClientResources(ResourceDictionary dictionary)
        {
            CallLogDebug("calling SetPortalClientResources");

            // Called once for each dictionary that initPortalClientResources loads.
            if (null != SetPortalClientResources)
            {
                SetPortalClientResources(dictionary);
            }
            else
            {
                CallLogWarn("Event SetPortalClientResource is null");
            }
        }

        /// <summary>
        /// calls setPortalConfigBool from model to config in view
        /// </summary>
        public void CallSetPortalConfigBool(ConfigScope scope,string key, bool valueToSet)
        {
            CallLogDebug("calling setPortalConfigBool with: " + key);

            if (null != SetPortalConfigBool)
            {
                // The set helpers map the internal ConfigScope to the host scope and write the
                // value under the given key. Without a handler the value is not stored anywhere.
                SetPortalConfigBool(AutoMapperWrapper.Mapper.Map<SiEPortalConfigScope>(scope), key, valueToSet);
            }
            else
            {
                CallLogWarn("Event SetPortalConfigBool is null");
            }
        }

        /// <summary>
        /// calls setPortalConfigInt from model to config in view
        /// </summary>
        public void CallSetPortalConfigInt(ConfigScope scope, string key, int valueToSet)
        {
            CallLogDebug("calling setPortalConfigInt");

            if (null != SetPortalConfigInt)
            {
                SetPortalConfigInt(AutoMapperWrapper.Mapper.Map<SiEPortalConfigScope>(scope), key, valueToSet);
            }
            else
            {
                CallLogWarn("Event SetPortalConfigInt is null");
            }
        }

        /// <summary>
        /// calls setPortalConfigString from model to config in view
        /// </summary>
        public void CallSetPortalConfigString(ConfigScope scope,string key, string valueToSet)
        {
            CallLogDebug("calling setPortalConfigString");

            if (null != SetPortalConfigString)
            {
                SetPortalConfigString(AutoMapperWrapper.Mapper.Map<SiEPortalConfigScope>(scope), key, valueToSet);
            }
            else
            {
                CallLogWarn("Event SetPortalConfigString is null");
            }
        }

        public void CallLogInStartedAsync()
        {
            CallLogDebug("calling userLoggedIn");
            // Raises the login-started event with this hub's Type and returns. The warning is
            // written only when no handler is attached.
            if (LogInStarted != null)
            {
                LogInStarted(Type);
                return;
            }

            CallLogWarn("Event UserLoggedIn is null");
        }

        public async Task CallUserLoggedInAsync(string username, string passwordHash, UserRole userRole, bool rememberPassword, string errorMessage = null, CancellationToken ct = default(CancellationToken))
        {
            CallLogDebug("calling userLoggedIn");

            if (null != UserLoggedIn)
            {
                // Builds the host login data from the parts and maps the role to the host enum.
                // Success and ErrorMessage are handled below.
                var loginData = new LanreLixPortalUserLoginData()
                {
                    Username = username,
                    PasswordHash = passwordHash,
                    RememberPassword = rememberPassword,
                    UserRole = AutoMapperWrapper.Mapper.Map<SiEPortalUserRole>(userRole)
                };
                // Success and ErrorMessage are set only when an error message is given. Otherwise
                // they keep the defaults of LanreLixPortalUserLoginData.
                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    loginData.Success = false;
                    loginData.ErrorMessage = errorMessage;
                }

                if (UserLoggedIn != null)
                {
                    // Awaited with the caller's token, so cancellation is left to the handler.
                    await UserLoggedIn(loginData, Type, ct);
                }
            }
            else
            {
                CallLogWarn("Event UserLoggedIn is null");
            }

        }

        public void CallUserLoggedOut(bool success, string errorMessage)
        {
            CallLogDebug("calling UserLoggedOut");

            if (null != UserLoggedOut)
            {
                // Wraps the result and error text in the host's logout structure.
                var logOutData = new LanreLixPortalLoggedOut()
                {
                    bSuccess = success,
                    sErrorMessage = errorMessage
                };
                UserLoggedOut(logOutData);
            }
            else
            {
                CallLogWarn("Event UserLoggedOut is null");
            }
        }

        /// <summary>
        /// calls GetPortalConfigBool from model to config in view
        /// </summary>
        public bool CallGetPortalConfigBool(ConfigScope scope, string key, bool defaultValue)
        {
            CallLogDebug("calling GetPortalConfigBool with: " + key);

            // Each config getter starts from the caller's default and also passes it to the host.
            // Without a handler that default is returned, for example false for
            // GetPortalConfigBool with default false.
            bool returnValue = defaultValue;

            if (null != GetPortalConfigBool)
            {
                returnValue = GetPortalConfigBool(AutoMapperWrapper.Mapper.Map<SiEPortalConfigScope>(scope), key, defaultValue);
            }
            else
            {
                CallLogWarn("Event GetPortalConfigBool is null");
            }

            return returnValue;
        }

        /// <summary>
        /// calls GetPortalConfigInt from model to config in view
        /// </summary>
        public int CallGetPortalConfigInt(ConfigScope scope, string key, int defaultValue)
        {
            CallLogDebug("calling GetPortalConfigInt with: " + key);

            int returnValue = defaultValue;

            if (null != GetPortalConfigInt)
            {
                returnValue = GetPortalConfigInt(AutoMapperWrapper.Mapper.Map<SiEPortalConfigScope>(scope), key, defaultValue);
            }
            else
            {
                CallLogWarn("Event GetPortalConfigInt is null");
            }

            return returnValue;
        }

        /// <summary>
        /// calls GetPortalConfigString from model to config in view
        /// </summary>
        public string CallGetPortalConfigString(ConfigScope scope, string key, string defaultValue)
        {
            CallLogDebug("calling getPortalConfigString with: " + key);

            string returnValue = defaultValue;

            if (null != GetPortalConfigString)
            {
                returnValue = GetPortalConfigString(AutoMapperWrapper.Mapper.Map<SiEPortalConfigScope>(scope), key, defaultValue);
            }
            else
            {
                CallLogWarn("Event GetPortalConfigString is null");
            }

            return returnValue;
        }

        /// <summary>
        /// calls request3DModelVisibility from model to config in view
        /// </summary>
        /// <param name="visibilityMode"></param>
        /// <param name="fileName"></param>
        public void CallRequest3DModelVisibility(VisibilityMode visibilityMode, string fileName)
        {
            CallLogDebug("calling request3DModelVisibility with: " + visibilityMode);

            if (null != Request3DModelVisibility)
            {
                // Maps the internal visibility mode to the host enum. The file name is passed
                // unchanged.
                var vm = AutoMapperWrapper.Mapper.Map<SiEPortalVisibilityMode>(visibilityMode);
                Request3DModelVisibility(vm, fileName);
            }
            else
            {
                CallLogWarn("Event Request3DModelVisibility is null");
            }
        }

        /// <summary>
        /// Calls openCaseFile from model to config in view
        /// </summary>
        /// <param name="fileName">Complete path of the caseFile</param>
        /// <param name="orderNumber">OrderNumber to update window-title</param>
        public void CallOpenCaseFile(string fileName, string orderNumber)
        {
            CallLogDebug("calling OpenCaseFile with: " + fileName);

            // Passes the full case file path and the order number unchanged.
            if (null != OpenCaseFile)
            {
                OpenCaseFile(fileName, orderNumber);
            }
            else
            {
                CallLogWarn("Event OpenCaseFile is null");
            }
        }

        /// <summary>
        /// calls requestPortalVisibility from model to config in view
        /// </summary>
        /// <param name="visibilityMode"></param>
        public virtual async Task<bool> CallRequestPortalVisibilityAsync(VisibilityMode visibilityMode)
        {
            CallLogDebug("calling requestPortalVisibility with: " + visibilityMode);

            if (null != RequestPortalVisibility)
            {
                // Uses runtimeData.ClientType rather than Type as the client identifier. It
                // returns true only when a handler ran, and false when none is attached.
                await RequestPortalVisibility(AutoMapperWrapper.Mapper.Map<SiEPortalVisibilityMode>(visibilityMode), AutoMapperWrapper.Mapper.Map<SiEPortalClientType>(runtimeData.ClientType));
                return true;
            }
            else
            {
                CallLogWarn("Event RequestPortalVisibility is null");
                return false;
            }
        }

        /// <summary>
        /// calls ReqestEnableShowOrderFlag from model to config in view
        /// </summary>
        /// <returns></returns>
        public bool CallRequestCurrentEnableShowOrderFlag()
        {
            // Defaults to true, so without a handler show-order counts as enabled.
            var result = true;
            CallLogDebug("calling RequestEnableShowOrderFlag");

            if (null != RequestEnableShowOrderFlag)
            {
                result = RequestEnableShowOrderFlag();
            }
            else
            {
                CallLogWarn("Event RequestEnableShowOrderFlag is null");
            }

            return result;
        }

        /// <summary>
        /// calls Core-Controll to close device
        /// </summary>
        public virtual Task<bool> CallClosePortalAsync(bool disconnectFromServer)
        {
            var returnValue = false;

            // Returns a completed task: true when a ClosePortal handler was raised with this hub's
            // Type, false otherwise.
            if (ClosePortal != null)
            {
                ClosePortal?.Invoke(Type);
                returnValue = true;
            }
            else
            {
                CallLogWarn("Event ClosePortal is null");
            }

            return Task.FromResult(returnValue);
        }

        /// <summary>
        /// Calls PortalClosed to determine whether destroying is allowed or not
        /// </summary>
        /// <returns>boolean - true = destroying allowed, false = destroying not allowed</returns>
        public virtual async Task<List<RequestToDestroyResponse>> CallPortalCloseRequestAsync(bool closeForce, bool disconnectFromServer)
        {
            // Starts from an empty list, which is returned when no handler is attached. Otherwise
            // the host's response list is mapped element by element to the internal response type.
            var result = new List<RequestToDestroyResponse>();
            CallLogDebug("calling PortalClosed");

            if (null != PortalCloseRequest)
            {
                var eventResult = await PortalCloseRequest(closeForce, disconnectFromServer, Type);
                result = AutoMapperWrapper.Mapper.Map<List<RequestToDestroyResponse>>(eventResult);
            }
            else
            {
                CallLogWarn("Event PortalClosed is null");
            }

            return result;
        }

        /// <summary>
        /// Calls EditDockIcon from model to main-window to update the "progress-bar" on MacOs dock icon.
        /// Use windows-window title if "EditDockIcon" is null.
        /// </summary>
        /// <param name="progressEnabled">Defines if progress is to display</param>
        /// <param name="progress">Progress value. If null, no progress is displayed</param>
        /// <param name="description">Description</param>
        public virtual void CallUpdateDockIcon(bool progressEnabled, double? progress, string description)
        {
            CallLogDebug("calling CallUpdateDockIcon");
            // Passes the progress flag, the optional progress value and the description to the
            // host unchanged.
            if (null != EditDockIcon)
            {
                EditDockIcon(progressEnabled, progress, description);
            }
            else
            {
                CallLogWarn("Event EditDockIcon is null");
            }
        }

        /// <summary>
        /// Enables or disables PhaseBar
        /// </summary>
        /// <param name="enabled"></param>
        public void CallTogglePhaseBar(bool enabled)
        {
            CallLogDebug("calling TogglePhaseBar");

            // Forwards the enabled flag unchanged.
            if (null != TogglePhaseBar)
            {
                TogglePhaseBar(enabled);
            }
            else
            {
                CallLogWarn("Event TogglePhaseBar is null");
            }
        }

        public void CallUnreadMessages(int numberOfUnreadMessages)
        {
            // Logged at info level, unlike most relays, and the count is passed unchanged.
            CallLogInfo($"calling UnreadMessages with: {numberOfUnreadMessages}");

            if (null != UnreadMessages)
            {
                UnreadMessages(numberOfUnreadMessages);
            }
            else
            {
                CallLogWarn("Event UnreadMessages is null");
            }
        }

        public async Task CallEnableShowOrderAsync(bool showOrderEnabled)
        {
            CallLogInfo($"calling EnableShowOrder with: {showOrderEnabled}");

            // Awaits the host's handler with the flag.
            if (null != EnableShowOrder)
            {
                await EnableShowOrder(showOrderEnabled);
            }
            else
            {
                CallLogWarn("Event EnableShowOrder is null");
            }
        }

        public void CallCloseCase()
        {
            CallLogDebug("calling CloseCase");
            if(null != CloseCase)
            {
                CloseCase(Type);
            }
            else
            {
                CallLogWarn("Event CloseCase is null");
            }
        }

        public CaseStatus CallRequestCurrentCaseStatus()
        {
            // Without a handler the status stays unknown, and no warning is logged. The host value
            // is mapped to the internal CaseStatus either way.
            SiEPortalCaseStatus status = SiEPortalCaseStatus.eCaseStatusUnknown;
            if (null != RequestCurrentCaseStatus)
            {
                status = RequestCurrentCaseStatus();
            }
            return AutoMapperWrapper.Mapper.Map<CaseStatus>(status);
        }

        public void CallRequestCurrentCaseInfo()
        {
            // Asks the host to re-send the current case information and expects no return value.
            if(null != RequestCurrentCaseInfo)
            {
                RequestCurrentCaseInfo();
            }
            else
            {
                CallLogWarn("Event RequestCurrentCaseInfo is null");
            }
        }

        public void CallWorkstationMessage(SiSPortalMessageBoxData msgData, Delegate returnDelegate)
        {
            if (null != WorkstationMessage)
            {
                // The delegate is handed to the host with the message box data.
                WorkstationMessage(msgData, returnDelegate);
            }
            else
            {
                CallLogWarn("Event WorkstationMessage is null");
            }
        }

        public void CallCaseFileUploaded(bool caseFileUploadSuccessful, string errorMessage = "")
        {
            if (null != CaseFileUploaded)
            {
                // Collapses the bool into SUCCESS or FAILURE. The error text defaults to empty,
                // and without a handler nothing is logged.
                var result = caseFileUploadSuccessful ? SiePortalCaseFileUploadResult.SUCCESS : SiePortalCaseFileUploadResult.FAILURE;
                CaseFileUploaded(result, errorMessage);
            }
        }

        #endregion // Events to NovaClient
    }
}
