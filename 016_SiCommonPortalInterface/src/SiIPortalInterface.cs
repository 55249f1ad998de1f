using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace SiCommonPortalInterface
{
    /// <summary>
    /// The portal client as the host (022 LanreLixPortalController) sees it: what the host calls on
    /// it and the events by which the client calls back. 039's PortalManagerHub implements it.
    /// </summary>
    public interface SiIPortalInterface
    {
        bool Initialize(LanreLixPortalControlData controlData, LanreLixPortalEnvironmentData environmentData, Guid clientId, object guiContainer);
        Task<bool> StartAsync(object order = null, LanreLixPortalUserLoginData userLoginData = null, object additionalInformation = null);
        bool SetVisibilityMode(SiEPortalVisibilityMode mode);
        Task SetEnvironmentDataAsync(LanreLixPortalEnvironmentData environmentData);
        void CaseStatusChanged(SiEPortalCaseStatus status);
        void OrderStatusChanged(SiEPortalOrderStatus status);
        Task Preview3DModelStatusChangedAsync(SiEPortal3DModelStatus status);
        Task<SiEPortalRequestToDestroyResponse> RequestToDestroyAsync(bool closeForced, bool disconnectFromServer);
        object GetGuiControl();
        bool IsClientLoggedIn();
        string GetCurrentUserName();
        void ReactToStartedLogIn();
        void ReactToFailedLogIn(LanreLixPortalUserLoginData loginData);

        event Action<string, object[]> OnLogPortalEnterCall;
        event Action<string, object[]> OnLogPortalLeaveCall;
        event Action<object, Exception, string, string, int> OnLogPortalInfo;
        event Action<object, Exception, string, string, int> OnLogPortalDebug;
        event Action<object, Exception, string, string, int> OnLogPortalWarn;
        event Action<object, Exception, string, string, int> OnLogPortalError;
        event Action<object, Exception, string, string, int> OnLogPortalFatal;
        event Action<object, object[], Exception, string, string, int> OnLogPortalInfoFormat;
        event Action<object, object[], Exception, string, string, int> OnLogPortalDebugFormat;
        event Action<object, object[], Exception, string, string, int> OnLogPortalWarnFormat;
        event Action<object, object[], Exception, string, string, int> OnLogPortalErrorFormat;
        event Action<object, object[], Exception, string, string, int> OnLogPortalFatalFormat;

        event Action<LanreLixPortalStepMenuItem> OnStepMenuAction;
        event Func<object, SiEPortalClientType, SiEPortalClientType, Task> ShowOrder;
        event Func<object, SiEPortalClientType, Task> NewOrderCreated;
        event Action<LanreLixPortalWorkIndicatorMsgData> OnWorkIndicatorStatusChanged;
        event Func<SiEPortalClientType, Task> RestartPortal;
        event Action<SiEPortalCommonContextMessage, LanreLixPortalCommonContextData> SetCommonContextData;
        event Action<SiEPortalUserContextMessage, LanreLixPortalUserContextData> SetUserContextData;
        event Action<SiEPortalDateTimeMessage, LanreLixPortalDateTimeData> SetDateTime;
        event Action<string, string> OpenCaseFile;
        event Action<byte[], string> AddUpdateToInstall;
        event Action<ResourceDictionary> SetPortalClientResources;
        event Action<SiEPortalConfigScope, string, bool> SetPortalConfigBool;
        event Action<SiEPortalConfigScope, string, int> SetPortalConfigInt;
        event Action<SiEPortalConfigScope, string, string> SetPortalConfigString;
        event Action<SiEPortalClientType> LogInStarted;
        event Func<LanreLixPortalUserLoginData, SiEPortalClientType, CancellationToken, Task> UserLoggedIn;
        event Action<LanreLixPortalLoggedOut> UserLoggedOut;
        event Action<SiEPortalClientType> CloseCase;
        event Action<SiEPortalClientType> ClosePortal;
        event Action<SiEPortalOrderStatus> ChangeOrderStatus;
        event Func<SiEPortalCaseStatus> RequestCurrentCaseStatus;
        event Action RequestCurrentCaseInfo;
        event Func<SiEPortalConfigScope, string, bool, bool> GetPortalConfigBool;
        event Func<SiEPortalConfigScope, string, int, int> GetPortalConfigInt;
        event Func<SiEPortalConfigScope, string, string, string> GetPortalConfigString;
        event Action<SiEPortalVisibilityMode, string> Request3DModelVisibility;
        event Func<SiEPortalVisibilityMode, SiEPortalClientType, Task> RequestPortalVisibility;
        event Func<bool, bool, SiEPortalClientType, Task<List<SiEPortalRequestToDestroyResponse>>> PortalCloseRequest;
        event Action<SiSPortalMessageBoxData, Delegate> WorkstationMessage;
        event Action<bool?, double?, string> EditDockIcon;
        event Action<bool> TogglePhaseBar;
        event Action<int> UnreadMessages;
        event Func<bool, Task> EnableShowOrder;
        event Func<bool> RequestEnableShowOrderFlag;
        event Action<SiePortalCaseFileUploadResult, string> CaseFileUploaded;
    }
}
