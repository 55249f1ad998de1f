/*
 * Declares the operations a portal client uses to drive its host. These cover building and
 * updating the step menu, requesting visibility, reporting login, logout and close, passing
 * context data, showing orders, waiting indicators, dock progress, case files, updates and
 * restarts, and forwarding log output. Because it extends INovaConfigurationManager, any
 * implementation also provides the scoped configuration getters and setters. An instance can be
 * assigned wherever an INovaConfigurationManager is expected, such as the NovaConfigurationManager
 * property of IRuntimeData.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using SiCommonPortalInterface;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Nova;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
  public interface IPortalManagerHub : INovaConfigurationManager
  {
    /// <summary>
    /// Adds a step menu item identified by its SiEPortalStepMenuItemFunction value. group defaults
    /// to "0", and the nullable flags default to enabled, not selected, not done, no state bar and
    /// selectable. Optional defaults are compiled into each call site, so changing one here reaches
    /// callers only after they are rebuilt.
    /// </summary>
    void AddStepmenuItem(SiEPortalStepMenuItemFunction type, string text, ImageBrush imageBrush = null, string group = "0", bool? isEnabled = true, bool? isSelected = false, bool? isDone = false, bool? isStatebarVisible = false, bool? isSelectable = true, string imageSource = "");
    /// <summary>
    /// Works like AddStepmenuItem, but also names an ok and a cancel step menu function with their
    /// texts. It adds optional data and flags for the confirmation part and for visibility.
    /// </summary>
    void AddConfirmableStepMenuItem(SiEPortalStepMenuItemFunction type, string text, SiEPortalStepMenuItemFunction okCommand, string okText, SiEPortalStepMenuItemFunction cancelCommand, string cancelText, ImageBrush imageBrush = null, string group = "0", bool? isEnabled = true, bool? isSelected = false, bool? isDone = false, bool? isStatebarVisible = false, bool? isSelectable = true, bool? isConfirmVisible = false, string imageSource = "", object data = null, bool? isConfirmOkEnabled = true, bool? isConfirmCancelEnabled = true, bool? isOptional = false, bool? isVisible = true);
    /// <summary>
    /// isEnabled, isSelected and isVisible have no defaults and must be passed, though null is
    /// accepted because they are nullable. The remaining flags default to false, and data and text
    /// default to null.
    /// </summary>
    void UpdateStepMenuItem(SiEPortalStepMenuItemFunction type, bool? isEnabled, bool? isSelected, bool? isVisible, bool? isConfirmVisible = false, bool? isConfirmOkEnabled = false, bool? isConfirmCancelEnabled = false, bool? isDone = false, object data = null, string text = null);
    void DeleteStepMenu();
    Task<bool> CallRequestPortalVisibilityAsync(VisibilityMode visibilityMode);
    Task CallUserLoggedInAsync(string username, string passwordHash, UserRole userRole, bool rememberPassword, string errorMessage = null);
    void CallUserLoggedOut(bool success, string errorMessage);
    Task<List<RequestToDestroyResponse>> CallPortalCloseRequestAsync(bool closeForced, bool disconnectFromServer);
    Task<bool> CallClosePortalAsync(bool disconnectFromServer);
    void CallSetCommonContextData(CommonContextMessage commonContextMessage, LanreLixPortalCommonContextData commonContextData);
    void CallSetUserContextData(UserContextMessage message, LanreLixPortalUserContextData userContextData);
    Task CallShowOrderAsync(object order, PortalClientType destinationClientType);
    void ShowWaitingIndicator(string message);
    void HideWaitingIndicator();
    void CallUpdateDockIcon(bool progressEnabled, double? progress, string description);
    void CallSetPortalClientResources(ResourceDictionary dictionary);
    void CallOpenCaseFile(string fileName, string orderNumber);
    void CallRequest3DModelVisibility(VisibilityMode mode, string fileName);
    void CallUnreadMessages(int numberOfUnreadMessages);
    void CallTogglePhaseBar(bool enabled);
    Task CallEnableShowOrderAsync(bool showOrderEnabled);
    void CallCloseCase();
    void CallAddUpdateToInstall(byte[] rawData, string uri);
    void CallRestartPortal();
    void CallRequestCurrentCaseInfo();
    CaseStatus CallRequestCurrentCaseStatus();
    void CallChangeOrderStatus(OrderStatus orderStatus);
    void CallWorkstationMessage(SiSPortalMessageBoxData msgData, Delegate returnDelegate);
    void CallCaseFileUploaded(bool caseFileUploadSuccessful, string errorMessage = "");
    bool CallRequestCurrentEnableShowOrderFlag();

    /// <summary>
    /// Enter and leave logging take the method name and a params array, so arguments can be listed
    /// directly after the name. When none are given, args is an empty array.
    /// </summary>
    void CallLogEnterCall(string methodName, params object[] args);
    void CallLogLeaveCall(string methodName, params object[] args);

    /// <summary>
    /// These logging members mirror INotifyManager with a Call prefix. The compiler fills in the
    /// same caller-information parameters at each call site.
    /// </summary>
    void CallLogInfo(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);

    void CallLogDebug(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);

    void CallLogWarn(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
    
    void CallLogError(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
    
    void CallLogFatal(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
    
    void CallLogInfoFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
    
    void CallLogDebugFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
    
    void CallLogWarnFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
    
    void CallLogErrorFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null,
        [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
    
    void CallLogFatalFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
  }
}
