/*
 * Declares the calls the portal client makes toward its host application: building and updating
 * the step menu, the login, logout and close handshakes, pushing context data, showing orders and
 * progress, reporting case-file events, and logging. It extends INovaConfigurationManager, so one
 * implementation also serves the portal configuration reads and writes. Step-menu items are keyed
 * by SiEPortalStepMenuItemFunction, the same enum that IStateManager.DoStepMenuItemFunctionAsync
 * takes, so an item is addressed by the same value when it is added and when it is updated. Some
 * calls, such as the case-status and show-order-flag requests, are synchronous and return a value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using Evvovik.PortalClient.Domain.Model.Nova;

using SiCommonPortalInterface;

using ModelNova = Evvovik.PortalClient.Domain.Model.Nova;
using ModelEnum = Evvovik.PortalClient.Domain.Model.Enum;
using PcModel = Evvovik.PortalClient.Domain.Model.Enum;
using System.Windows.Media;
using System.Windows;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    public interface IPortalManagerHub : INovaConfigurationManager
    {
        /// <summary>
        /// Every flag is nullable and has a default. An item added without flags is enabled,
        /// selectable, unselected, not done and has no state bar. group defaults to the string "0".
        /// </summary>
        void AddStepmenuItem(SiEPortalStepMenuItemFunction type, string text,
            ImageBrush imageBrush = null, string group = "0", bool? isEnabled = true, bool? isSelected = false,
            bool? isDone = false, bool? isStatebarVisible = false, bool? isSelectable = true, string imageSource = "");

        /// <summary>
        /// okCommand and cancelCommand are further SiEPortalStepMenuItemFunction values, each with
        /// its own text. data attaches any object to the item. By default the item is visible and
        /// not optional, and its confirm part is hidden while both confirm buttons are enabled.
        /// </summary>
        void AddConfirmableStepMenuItem(SiEPortalStepMenuItemFunction type, string text,
            SiEPortalStepMenuItemFunction okCommand, string okText, SiEPortalStepMenuItemFunction cancelCommand,
            string cancelText, ImageBrush imageBrush = null, string group = "0", bool? isEnabled = true,
            bool? isSelected = false, bool? isDone = false, bool? isStatebarVisible = false,
            bool? isSelectable = true, bool? isConfirmVisible = false, string imageSource = "", object data = null,
            bool? isConfirmOkEnabled = true, bool? isConfirmCancelEnabled = true, bool? isOptional = false,
            bool? isVisible = true);
        
        /// <summary>
        /// isEnabled, isSelected and isVisible have no default. The later flags default to false,
        /// not to the values the item was added with, so a call that omits isDone or
        /// isConfirmOkEnabled passes false for them.
        /// </summary>
        void UpdateStepMenuItem(SiEPortalStepMenuItemFunction type, bool? isEnabled,
            bool? isSelected, bool? isVisible, bool? isConfirmVisible = false,
            bool? isConfirmOkEnabled = false, bool? isConfirmCancelEnabled = false,
            bool? isDone = false, object data = null, string text = null);

        void DeleteStepMenu();

        Task<bool> CallRequestPortalVisibilityAsync(ModelEnum.VisibilityMode visibilityMode);
        
        void CallLogInStartedAsync();

        /// <summary>
        /// errorMessage defaults to null, and ct lets the caller cancel the call.
        /// </summary>
        Task CallUserLoggedInAsync(string username, string passwordHash, ModelEnum.UserRole userRole,
            bool rememberPassword, string errorMessage = null, CancellationToken ct = default);

        void CallUserLoggedOut(bool success, string errorMessage);

        /// <summary>
        /// Returns a list of RequestToDestroyResponse values for a close request, while
        /// CallClosePortalAsync below returns only a bool.
        /// </summary>
        Task<List<PcModel.RequestToDestroyResponse>> CallPortalCloseRequestAsync(bool closeForced,
            bool disconnectFromServer);


        Task<bool> CallClosePortalAsync(bool disconnectFromServer);

        /// <summary>
        /// Passes the server time that 043's TimeserviceManager fetched to the host (the hub raises
        /// SetDateTime, to which 022 subscribes).
        /// </summary>
        void CallSetDateTime(DateTimeMessage message, LanreLixPortalDateTimeData dateTimeData);

        /// <summary>
        /// Passes the lab profile (the favourite labs) that 043's LabProfileStatesManager built to
        /// the host.
        /// </summary>
        void CallSendLabProfileData(LabProfileMessage message, LanreLixPortalLabProfileData labProfileData);

        void CallSetCommonContextData(CommonContextMessage commonContextMessage,
            LanreLixPortalCommonContextData commonContextData);

        void CallSetUserContextData(UserContextMessage message, LanreLixPortalUserContextData userContextData);

        /// <summary>
        /// order is typed object, so any order representation can be handed over together with the
        /// PortalClientType that should show it.
        /// </summary>
        Task CallShowOrderAsync(object order,
            PcModel.PortalClientType destinationClientType);

        void ShowWaitingIndicator(string message);
        void HideWaitingIndicator();

        void CallUpdateDockIcon(bool progressEnabled, double? progress, string description);

        void CallSetPortalClientResources(ResourceDictionary dictionary);

        void CallOpenCaseFile(string fileName, string orderNumber);

        void CallRequest3DModelVisibility(ModelEnum.VisibilityMode mode, string fileName);

        void CallUnreadMessages(int numberOfUnreadMessages);

        void CallTogglePhaseBar(bool enabled);

        Task CallEnableShowOrderAsync(bool showOrderEnabled);

        void CallCloseCase();

        void CallAddUpdateToInstall(byte[] rawData, string uri);

        void CallRestartPortal();

        void CallRequestCurrentCaseInfo();

        ModelEnum.CaseStatus CallRequestCurrentCaseStatus();

        void CallChangeOrderStatus(ModelEnum.OrderStatus orderStatus);

        /// <summary>
        /// returnDelegate is an untyped Delegate, so this interface does not fix its signature or
        /// how it is invoked.
        /// </summary>
        void CallWorkstationMessage(SiSPortalMessageBoxData msgData, Delegate returnDelegate);

        void CallCaseFileUploaded(bool caseFileUploadSuccessful, string errorMessage = "");

        bool CallRequestCurrentEnableShowOrderFlag();

        /// <summary>
        /// Because args is params, callers can list the traced arguments directly after methodName.
        /// </summary>
        void CallLogEnterCall(string methodName, params object[] args);

        void CallLogLeaveCall(string methodName, params object[] args);


        /// <summary>
        /// The caller attributes are filled only at the direct call site. An implementation that
        /// forwards these calls to another logger has to pass caller, path and lineNumber on
        /// explicitly, or the forwarding method would be recorded instead.
        /// </summary>
        void CallLogInfo(string message,
           System.Exception ex = null,
           [CallerMemberName] string caller = null,
           [CallerFilePath] string path = null,
           [CallerLineNumber] int lineNumber = 0
       );

        void CallLogDebug(string message,
           System.Exception ex = null,
           [CallerMemberName] string caller = null,
           [CallerFilePath] string path = null,
           [CallerLineNumber] int lineNumber = 0
       );
        void CallLogWarn(string message,
           System.Exception ex = null,
           [CallerMemberName] string caller = null,
           [CallerFilePath] string path = null,
           [CallerLineNumber] int lineNumber = 0
       );
        void CallLogError(string message,
           System.Exception ex = null,
           [CallerMemberName] string caller = null,
           [CallerFilePath] string path = null,
           [CallerLineNumber] int lineNumber = 0
       );
        void CallLogFatal(string message,
           System.Exception ex = null,
           [CallerMemberName] string caller = null,
           [CallerFilePath] string path = null,
           [CallerLineNumber] int lineNumber = 0
       );
        void CallLogInfoFormat(string message,
           object[] args,
           System.Exception ex = null,
           [CallerMemberName] string caller = null,
           [CallerFilePath] string path = null,
           [CallerLineNumber] int lineNumber = 0
       );
        void CallLogDebugFormat(string message,
           object[] args,
           System.Exception ex = null,
           [CallerMemberName] string caller = null,
           [CallerFilePath] string path = null,
           [CallerLineNumber] int lineNumber = 0
       );
        void CallLogWarnFormat(string message,
            object[] args,
            System.Exception ex = null,
            [CallerMemberName] string caller = null,
            [CallerFilePath] string path = null,
            [CallerLineNumber] int lineNumber = 0
        );
        void CallLogErrorFormat(string message,
           object[] args,
           System.Exception ex = null,
           [CallerMemberName] string caller = null,
           [CallerFilePath] string path = null,
           [CallerLineNumber] int lineNumber = 0
       );
        void CallLogFatalFormat(string message,
            object[] args,
            System.Exception ex = null,
            [CallerMemberName] string caller = null,
            [CallerFilePath] string path = null,
            [CallerLineNumber] int lineNumber = 0
        );
    }
}
