/*
 * Contract for turning operation results and exceptions into user messages and log entries. Each
 * HandleResult method takes a SiEStringResource naming the operation. Most also take flags that
 * choose whether to show a message box, log to the server, close the portal or disconnect, and the
 * optional parameters string travels along with them. The two Action hooks are called around
 * message boxes opening and closing, and SetAuthenticationData hands authentication data to the
 * handler.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;


namespace Evvovik.PortalClient.Domain
{
    using RuntimeData.Interface;
    using System.Security.Cryptography;
    using System.Security.Principal;
    using Helper;
    using Model;
    using Model.Enum;
    using static PortalClientResourceManager;

    public interface IMessageHandler : INotifyManager
    {
        Action OnMessageBoxShowing { get; set; }
        Action OnMessageBoxClosed { get; set; }
        void SetAuthenticationData(IAuthenticationData authData);
        void HandleResultSuccessful(SiEStringResource methodResource, string parameters = "");
        Task HandleResultMessageAsync(SiEStringResource methodResource, SiEStringResource problemResource, bool msgShow = true, bool logServer = false, LogType logType = LogType.Info, bool closePortal = false, bool disconnectFromServer = false, bool showMethodInfo = true, string parameters = "");
        /// <summary>
        /// Without a problem resource, logServer defaults to false; the overload below, which takes
        /// one, logs to the server by default and can suppress the message box.
        /// </summary>
        Task HandleResultFailedAsync(SiEStringResource methodResource, bool logServer = false, LogType logType = LogType.Warn, bool closePortal = false, bool disconnectFromServer = false, string parameters = "");
        Task HandleResultFailedAsync(SiEStringResource methodResource, SiEStringResource problemResource, bool msgShow = true, bool logServer = true, LogType logType = LogType.Warn, bool closePortal = false, bool disconnectFromServer = false, string parameters = "");
        Task HandleResultInsufficientPermissionAsync(SiEStringResource methodResource, bool closePortal = false, bool disconnectFromServer = false, string parameters = "");
        Task HandleResultInvalidSessionAsync(SiEStringResource methodResource, bool disconnectFromServer = false, string parameters = "");
        Task HandleResultOrderNotAccepted(SiEStringResource methodResource, bool closePortal = false, bool disconnectFromServer = false ,string parameters = "");
        Task HandleResultUnknownErrorAsync(SiEStringResource methodResource, bool msgShow = true, bool closePortal = false, bool disconnectFromServer = false, string parameters = "");
        Task HandleResultUnknownAsync(SiEStringResource methodResource, bool msgShow = true, bool closePortal = false, bool disconnectFromServer = false, string parameters = "");
        /// <summary>
        /// closePortal is a nullable bool, so leaving it null is distinct from passing false;
        /// caller, path and lineNumber are filled in by C# from the call site when omitted.
        /// </summary>
        void HandleException(Exception exception, bool msgShow = true, MessageBoxEnums.PortalMessageBoxType msgType = MessageBoxEnums.PortalMessageBoxType.eMBT_IconExclamation,
            SiEStringResource msgHeadResource = SiEStringResource.Attention, SiEStringResource methodResource = SiEStringResource.Problem_ExceptionMethod, SiEStringResource problemResource = SiEStringResource.Problem_Exception,
            bool showMethodInfo = true, bool logServer = true, LogType logType = LogType.Warn, string logText = "", bool? closePortal = null, bool disconnectFromServer = false, string parameters = "", [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
        /// <summary>
        /// Same as above, but the problem text comes as a raw string with a custom error code
        /// instead of a problem resource.
        /// </summary>
        void HandleException(Exception exception, string customErrorCode, string problemString, bool msgShow = true, MessageBoxEnums.PortalMessageBoxType msgType = MessageBoxEnums.PortalMessageBoxType.eMBT_IconExclamation,
            SiEStringResource msgHeadResource = SiEStringResource.Attention, SiEStringResource methodResource = SiEStringResource.Problem_ExceptionMethod,
            bool showMethodInfo = true, bool logServer = true, LogType logType = LogType.Warn, string logText = "", bool? closePortal = null, bool disconnectFromServer = false, string parameters = "", [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
        /// <summary>
        /// Asynchronous, logs to the server unless logServer is false, and can carry an exception
        /// and error code alongside the text; caller details are filled as in HandleException.
        /// </summary>
        Task LogMessage(string logMessage, string logData, LogType logType, string errorCode = "", bool logServer = true, Exception ex = null, [CallerMemberName]string caller = null, [CallerFilePath]string path = null, [CallerLineNumber]int lineNumber = 0);
    }
}
