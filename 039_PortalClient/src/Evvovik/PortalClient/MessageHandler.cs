/*
 * Turns method outcomes and exceptions into log entries, optional server log entries, message
 * boxes and, when asked, a portal shutdown. The public Handle* methods build a header, message
 * text, log text and error code from string resources, then pass them all to
 * sendNotificationAsync. That method moves to the WPF dispatcher, adds the error code and any
 * server log id to the texts, and writes a local log entry at the chosen level. It then shows the
 * box unless boxes are suppressed, and finally asks the hub to close the portal. Server logging
 * does nothing until SetAuthenticationData has supplied authentication data. The Log* methods add
 * the session id to each message and forward it to the hub, and CleanUp detaches the handler the
 * constructor attached.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using SiCommonPortalInterface;
using PortalMessageBoxType = Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType;
using PortalMessageBoxResult = Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxResult;

namespace Evvovik.PortalClient
{
    /// <summary>
    /// Implements both the message interface and the notify interface, so one instance serves as
    /// the UI message path and the logging path.
    /// </summary>
    public class MessageHandler : IMessageHandler, INotifyManager
    {
        /// <summary>
        /// Stays null until SetAuthenticationData is called; until then addServerLogEntryAsync
        /// returns an empty result and nothing reaches the server.
        /// </summary>
        private IAuthenticationData authenticationData;
        private readonly IPortalManagerHub portalManagerHub;
        private readonly IRuntimeData runtimeData;
        private readonly MessageBox messageBox;
        /// <summary>
        /// Set only when a notification closes the portal, and never cleared here, so every later
        /// message box request from sendNotificationAsync is skipped.
        /// </summary>
        private bool hideMessageBoxes;

        /// <summary>
        /// Invoked just before a message box is shown, so callers can react to a modal dialog, for
        /// example by pausing other UI.
        /// </summary>
        public Action OnMessageBoxShowing { get; set; }
        /// <summary>
        /// Invoked after messageBox.ShowMessage returns, pairing each OnMessageBoxShowing call.
        /// </summary>
        public Action OnMessageBoxClosed { get; set; }

        /// <summary>
        /// Both dependencies are kept for the instance's lifetime; runtimeData may be null, in
        /// which case log lines carry an empty Guid as session id.
        /// </summary>
        public MessageHandler(IPortalManagerHub portalManagerHub,
            IRuntimeData runtimeData)
        {
            this.portalManagerHub = portalManagerHub;
            this.runtimeData = runtimeData;

            messageBox = new MessageBox();

            // Forwards the message box's WorkstationMessage event to the hub; CleanUp removes
            // exactly this subscription, so the two must stay in step.
            messageBox.WorkstationMessage += portalManagerHub.CallWorkstationMessage;
        }

        /// <summary>
        /// Send Notification, handles item to user, log to local and server storage
        /// </summary>
        /// <param name="exception">exception to check</param>
        /// <param name="msgShow">show message to user?</param>
        /// <param name="msgType">typ of show message</param>
        /// <param name="msgHead">head of the message</param>
        /// <param name="msgText">content of the message</param>
        /// <param name="logServer">log to server?</param>
        /// <param name="logType">typ of log</param>
        /// <param name="logText">log text</param>
        /// <param name="logData">log data</param>
        /// <param name="errorCode">error code</param>
        /// <param name="closePortal">should close portal?</param>
        /// <param name="disconnectFromServer">should disconnect from server?</param>
        private async Task sendNotificationAsync(Exception exception, bool msgShow, PortalMessageBoxType msgType, string msgHead, string msgText, bool logServer, LogType logType,
            string logText, string logData, string errorCode, bool closePortal, bool disconnectFromServer)
        {
            // Message boxes need the UI thread. When called from another thread, the whole call is
            // re-queued on the dispatcher with the same arguments. Without a WPF application it
            // simply runs on the current thread.
            if (Application.Current != null && !Application.Current.Dispatcher.CheckAccess())
            {
                // The lambda is async, so awaiting the dispatcher operation only waits until the
                // re-entered call first yields, not until the notification has finished.
                await Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(async () =>
                {
                    await sendNotificationAsync(exception, msgShow, msgType, msgHead, msgText, logServer, logType, logText, logData, errorCode, closePortal, disconnectFromServer);
                }));
                return;
            }

            // With errorCode "Login", the log text becomes "ErrorCode: Login | <text>". The
            // message gets a blank line and then "ErrorCode: Login" underneath. A null or empty
            // code leaves both texts unchanged.
            if (!string.IsNullOrEmpty(errorCode))
            {
                logText = $"ErrorCode: {errorCode} | {logText}";
                msgText = $"{msgText}{Environment.NewLine}{Environment.NewLine}ErrorCode: {errorCode}";
            }

            if (logServer)
            {
                // Starts from a freshly constructed result, so if the server call throws, the
                // status check below sees that default and no id is appended.
                var result = new AddLogEntryResult();
                try { result = await addServerLogEntryAsync(logText, logData, exception, logType, ""); }
                catch (Exception regX)
                {
                    // A failed server log is only written locally as a warning; the notification
                    // continues rather than failing.
                    LogWarn("Method: AddLogEntry, Exception while creating a server log.", regX);
                }

                // Only a successful server entry adds its id in parentheses on a new line to both
                // texts, so the user can quote the id that matches the server record.
                if (result.Status == AddLogEntryResultCode.AddLogEntrySuccessful)
                {
                    msgText = $"{msgText}{Environment.NewLine}({result.LogEntryId})";
                    logText = $"{logText}{Environment.NewLine}({result.LogEntryId})";
                }
            }

            if (closePortal)
            {
                // Adds the localized portal-closed notice after a blank line, before the box is
                // shown, so the user learns the portal is about to close.
                msgText = $"{msgText}{Environment.NewLine}{Environment.NewLine}{PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Portal_Closed)}";
            }

            // Fatal, Error, Warn and Info map to their own log method. Any other LogType value
            // falls to debug. The logged text is "logText | logData ", and the Log* methods later
            // break it onto new lines at each "| ".
            switch (logType)
            {
                case LogType.Fatal:
                    LogFatal($"{logText} | {logData} ", exception);
                    break;
                case LogType.Error:
                    LogError($"{logText} | {logData} ", exception);
                    break;
                case LogType.Warn:
                    LogWarn($"{logText} | {logData} ", exception);
                    break;
                case LogType.Info:
                    LogInfo($"{logText} | {logData} ", exception);
                    break;
                default:
                    LogDebug($"{logText} | {logData} ", exception);
                    break;
            }

            // Suppressed once a close has begun, so closing does not stack further dialogs.
            if (msgShow && !hideMessageBoxes)
            {
                Exception regEx = null;

                try
                {
                    // With an exception, its stack trace is passed as the trace shown with the
                    // box. An empty message text shows no box at all, which is how the log-only
                    // callers avoid a dialog.
                    if (exception != null && msgText != string.Empty)
                    {
                        ShowMessageBox(msgHead, msgText, msgType, exception.StackTrace);
                    }
                    else
                    {
                        if (msgText != string.Empty)
                        {
                            ShowMessageBox(msgHead, msgText, msgType);
                        }
                    }
                }
                catch (Exception rethrow)
                {
#pragma warning disable CS0168
                    // The display failure is kept and then sent to the server as a warning below,
                    // instead of escaping from the notification.
                    regEx = rethrow;
#pragma warning restore CS0168
                }

                if (regEx != null)
                {
                    // Goes straight to the server helper, so nothing happens here when no
                    // authentication data has been set.
                    await addServerLogEntryAsync("Message cannot be displayed", "", regEx, LogType.Warn, "");
                }
            }

            if (closePortal)
            {
                // Set before the hub calls, so any notifications raised while the portal shuts
                // down stop showing boxes.
                hideMessageBoxes = true;
                // The close request receives disconnectFromServer for both of its flag arguments,
                // and is then followed by the actual close call with the same flag.
                await portalManagerHub.CallPortalCloseRequestAsync(disconnectFromServer, disconnectFromServer);
                await portalManagerHub.CallClosePortalAsync(disconnectFromServer);
            }
        }

        /// <summary>
        /// Returns an empty AddLogEntryResult when no authentication data is set; otherwise it
        /// returns the server's result. Exceptions from the server call propagate to the caller.
        /// </summary>
        private async Task<AddLogEntryResult> addServerLogEntryAsync(string messageText, string messageData, Exception ex, LogType logType, string errorCode)
        {
            var result = new AddLogEntryResult();

            if (authenticationData != null)
            {
                string exceptionText = ex != null ? ex.ToString() : string.Empty;
                // The exception text goes after the data on a new line. For example, data "id=5"
                // and an exception give "id=5", a newline, then ex.ToString(). With no exception
                // the data just ends with a newline.
                messageData = string.Format("{0}{1}{2}", messageData, Environment.NewLine, exceptionText);
                // The entry is timestamped with local time and the fixed type tag "String".
                result = await authenticationData.AddLogEntryAsync(logType, errorCode, messageText, messageData, "String", DateTime.Now);
            }

            return result;
        }

        /// <summary>
        /// Clean up manager and remove event handler.
        /// </summary>
        public void CleanUp()
        {
            // Undoes the constructor's subscription so the hub no longer receives workstation
            // messages from this box.
            if (messageBox != null)
            {
                messageBox.WorkstationMessage -= portalManagerHub.CallWorkstationMessage;
            }
        }

        /// <summary>
        /// Set AuthenticationData
        /// </summary>
        /// <param name="authData"></param>
        public void SetAuthenticationData(IAuthenticationData authData)
        {
            // Can be called again later to replace the data; server logging uses whatever instance
            // is current when a notification runs.
            authenticationData = authData;
        }

        #region internal message methods

        /// <summary>
        /// Writes a local info line only, with no box and no server entry. A resource named
        /// Problem_X gives "Method: X returns successful ", and non-empty parameters are appended
        /// after " | ".
        /// </summary>
        public void HandleResultSuccessful(PortalClientResourceManager.SiEStringResource methodResource, string parameters = "")
        {
            string logText = "Method: " + methodResource.ToString().Replace("Problem_", "") + " returns successful ";
            if (!String.IsNullOrEmpty(parameters))
            {
                logText = logText + " | " + parameters + " ";
            }
            LogInfo(logText);
        }

        /// <summary>
        /// Shows an information box with an asterisk icon, no error code and server logging off by
        /// default. With showMethodInfo false, only the problem text is shown, without the method's
        /// text above it.
        /// </summary>
        public async Task HandleResultMessageAsync(PortalClientResourceManager.SiEStringResource methodResource, PortalClientResourceManager.SiEStringResource problemResource, bool msgShow = true, bool logServer = false, LogType logType = LogType.Info, bool closePortal = false, bool disconnectFromServer = false, bool showMethodInfo = true, string parameters = "")
        {
            string msgHead = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Information);
            string msgText = "";
            if (showMethodInfo)
            {
                msgText = PortalClientResourceManager.Instance.GetResourceString(methodResource) + Environment.NewLine +
                          PortalClientResourceManager.Instance.GetResourceString(problemResource);
            }
            else
            {
                msgText = PortalClientResourceManager.Instance.GetResourceString(problemResource);
            }

            string logText = "Method: " + methodResource.ToString() + " returns " + problemResource.ToString() + " ";
            // Strips every "Problem_" occurrence, from both the method name and the problem name.
            logText = logText.Replace("Problem_", "");
            await sendNotificationAsync(null, msgShow, PortalMessageBoxType.eMBT_IconAsterisk, msgHead, msgText, logServer, logType, logText, parameters, null, closePortal, disconnectFromServer);
        }

        /// <summary>
        /// Log-only variant: no box is shown, since msgShow is false and the texts are empty. The
        /// stripped method name becomes the error code, so the log reads "ErrorCode: X | Method: X
        /// returns failed ".
        /// </summary>
        public async Task HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource methodResource, bool logServer = false, LogType logType = LogType.Warn, bool closePortal = false, bool disconnectFromServer = false, string parameters = "")
        {
            string methodWithPostfix = methodResource.ToString().Replace("Problem_", "");
            string logText = "Method: " + methodWithPostfix + " returns failed ";

            await sendNotificationAsync(null, false, PortalMessageBoxType.eMBT_IconStop, "", "", logServer, logType, logText, parameters, methodWithPostfix, closePortal, disconnectFromServer);
        }

        /// <summary>
        /// Shows a stop box under the Attention header and logs to the server by default. The
        /// stripped method name is passed as the error code, so it also appears under the message
        /// text.
        /// </summary>
        public async Task HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource methodResource,
            PortalClientResourceManager.SiEStringResource problemResource, bool msgShow = true, bool logServer = true, LogType logType = LogType.Warn, bool closePortal = false, bool disconnectFromServer = false, string parameters = "")
        {
            string methodString = methodResource.ToString().Replace("Problem_", "");

            string msgHead = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Attention);
            string msgText = PortalClientResourceManager.Instance.GetResourceString(methodResource) + Environment.NewLine +
                             PortalClientResourceManager.Instance.GetResourceString(problemResource);

            string logText = "Method: " + methodResource + " returns " + problemResource + " ";
            logText = logText.Replace("Problem_", "");
            await sendNotificationAsync(null, msgShow, PortalMessageBoxType.eMBT_IconStop, msgHead, msgText, logServer, logType, logText, parameters, methodString, closePortal, disconnectFromServer);
        }

        /// <summary>
        /// Always shows an exclamation box and logs a local warning, never a server entry, whatever
        /// the caller passes.
        /// </summary>
        public async Task HandleResultInsufficientPermissionAsync(PortalClientResourceManager.SiEStringResource methodResource, bool closePortal = false, bool disconnectFromServer = false, string parameters = "")
        {
            string methodString = methodResource.ToString().Replace("Problem_", "");

            string msgHead = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Attention);
            string msgText = PortalClientResourceManager.Instance.GetResourceString(methodResource) + Environment.NewLine +
                             PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Problem_InsufficientPermission);

            string logText = "Method: " + methodResource.ToString() + " returns " + PortalClientResourceManager.SiEStringResource.Problem_InsufficientPermission + " ";
            logText = logText.Replace("Problem_", "");
            await sendNotificationAsync(null, true, PortalMessageBoxType.eMBT_IconExclamation, msgHead, msgText, false, LogType.Warn, logText, parameters, methodString, closePortal, disconnectFromServer);
        }

        /// <summary>
        /// Always closes the portal, since closePortal is fixed to true. The parameters appear
        /// twice in the local log: inside logText here and again as logData.
        /// </summary>
        public async Task HandleResultInvalidSessionAsync(PortalClientResourceManager.SiEStringResource methodResource, bool disconnectFromServer = false, string parameters = "")
        {
            string methodString = methodResource.ToString().Replace("Problem_", "");

            string msgHead = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Attention);
            string msgText = PortalClientResourceManager.Instance.GetResourceString(methodResource) + Environment.NewLine +
                             PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Problem_InvalidSession);
            string logText = "Method: " + methodResource + " returns " + PortalClientResourceManager.SiEStringResource.Problem_InvalidSession + " ";
            logText = logText.Replace("Problem_", "");
            if (!string.IsNullOrEmpty(parameters))
            {
                logText = logText + " | " + parameters + " ";
            }
            await sendNotificationAsync(null, true, PortalMessageBoxType.eMBT_IconStop, msgHead, msgText, false, LogType.Warn, logText, parameters, methodString, true, disconnectFromServer);
        }

        /// <summary>
        /// Same pattern as the permission case: always shows a box, logs a local warning only, and
        /// closes only when the caller asks.
        /// </summary>
        public async Task HandleResultOrderNotAccepted(PortalClientResourceManager.SiEStringResource methodResource, bool closePortal = false, bool disconnectFromServer = false, string parameters = "")
        {
            string methodString = methodResource.ToString().Replace("Problem_", "");

            string msgHead = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Attention);
            string msgText = PortalClientResourceManager.Instance.GetResourceString(methodResource) + Environment.NewLine +
                             PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Problem_OrderNotAccepted);
            string logText = "Method: " + methodResource + " returns " + PortalClientResourceManager.SiEStringResource.Problem_OrderNotAccepted + " ";
            logText = logText.Replace("Problem_", "");
            await sendNotificationAsync(null, true, PortalMessageBoxType.eMBT_IconExclamation, msgHead, msgText, false, LogType.Warn, logText, parameters, methodString, closePortal, disconnectFromServer);
        }

        /// <summary>
        /// Always requests a server log entry, unlike the permission and order cases, so an
        /// unexpected error leaves a server record with its id.
        /// </summary>
        public async Task HandleResultUnknownErrorAsync(PortalClientResourceManager.SiEStringResource methodResource, bool msgShow = true, bool closePortal = false, bool disconnectFromServer = false, string parameters = "")
        {
            string methodString = methodResource.ToString().Replace("Problem_", "");

            string msgHead = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Attention);
            string msgText = PortalClientResourceManager.Instance.GetResourceString(methodResource) + Environment.NewLine +
                             PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Problem_UnknownError);
            string logText = "Method: " + methodResource + " returns " + PortalClientResourceManager.SiEStringResource.Problem_UnknownError + " ";
            logText = logText.Replace("Problem_", "");
            await sendNotificationAsync(null, msgShow, PortalMessageBoxType.eMBT_IconStop, msgHead, msgText, true, LogType.Warn, logText, parameters, methodString, closePortal, disconnectFromServer);
        }

        /// <summary>
        /// Same as the unknown-error path but with the Problem_Unknown text; it also always logs to
        /// the server.
        /// </summary>
        public async Task HandleResultUnknownAsync(PortalClientResourceManager.SiEStringResource methodResource, bool msgShow = true, bool closePortal = false, bool disconnectFromServer = false, string parameters = "")
        {
            string methodString = methodResource.ToString().Replace("Problem_", "");

            string msgHead = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Attention);
            string msgText = PortalClientResourceManager.Instance.GetResourceString(methodResource) + Environment.NewLine +
                             PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Problem_Unknown);
            string logText = "Method: " + methodResource + " returns " + PortalClientResourceManager.SiEStringResource.Problem_Unknown + " ";
            logText = logText.Replace("Problem_", "");
            await sendNotificationAsync(null, msgShow, PortalMessageBoxType.eMBT_IconStop, msgHead, msgText, true, LogType.Warn, logText, parameters, methodString, closePortal, disconnectFromServer);
        }

        #endregion

        #region exception handling methods

        /// <summary>
        /// Resolves the problem resource to text and forwards to the main overload with an empty
        /// custom error code, so the error code is derived there. The caller information is passed
        /// on explicitly, so the main overload records the original call site rather than this
        /// overload.
        /// </summary>
        public void HandleException(Exception exception, bool msgShow = true,
            PortalMessageBoxType msgType = PortalMessageBoxType.eMBT_IconExclamation,
            PortalClientResourceManager.SiEStringResource msgHeadResource = PortalClientResourceManager.SiEStringResource.Attention,
            PortalClientResourceManager.SiEStringResource methodResource = PortalClientResourceManager.SiEStringResource.Problem_ExceptionMethod,
            PortalClientResourceManager.SiEStringResource problemResource = PortalClientResourceManager.SiEStringResource.Problem_Exception,
            bool showMethodInfo = true, bool logServer = true, LogType logType = LogType.Warn,
            string logText = "", bool? closePortal = null, bool disconnectFromServer = false,
            string parameters = "",
            // The caller does not need to pass in these parameters:
            [CallerMemberName]
            string caller = null,
            [CallerFilePath]
            string path = null,
            [CallerLineNumber]
            int lineNumber = 0)
        {
            HandleException(exception, "", PortalClientResourceManager.Instance.GetResourceString(problemResource), msgShow, msgType, msgHeadResource, methodResource, showMethodInfo, logServer, logType, logText, closePortal, disconnectFromServer, parameters, caller, path, lineNumber);
        }

        /// <summary>
        /// Adjusts messages and flags to the exception type, then fires the notification. A null
        /// closePortal means "let the exception type decide", and a non-null value always wins.
        /// </summary>
        public void HandleException(Exception exception, string customErrorCode, string problemText, bool msgShow = true,
            PortalMessageBoxType msgType = PortalMessageBoxType.eMBT_IconStop,
            PortalClientResourceManager.SiEStringResource msgHeadResource = PortalClientResourceManager.SiEStringResource.Attention,
            PortalClientResourceManager.SiEStringResource methodResource = PortalClientResourceManager.SiEStringResource.Problem_ExceptionMethod,
            bool showMethodInfo = true, bool logServer = true, LogType logType = LogType.Warn,
            string logText = "", bool? closePortal = null, bool disconnectFromServer = false,
            string parameters = "",
            // The caller does not need to pass in these parameters:
            [CallerMemberName]
            string caller = null,
            [CallerFilePath]
            string path = null,
            [CallerLineNumber]
            int lineNumber = 0)
        {
            string msgHead = null;
            string msgText = null;

            // The error code is chosen in order: a non-empty customErrorCode; then the caller's
            // member name when methodResource is still the Problem_ExceptionMethod default;
            // otherwise the stripped method name. A null customErrorCode counts as non-empty here,
            // giving a null code that sendNotificationAsync ignores.
            string errorCode = customErrorCode != string.Empty ? customErrorCode : methodResource == PortalClientResourceManager.SiEStringResource.Problem_ExceptionMethod ? caller : methodResource.ToString().Replace("Problem_", "");

            // Session and repository exceptions only get special handling when they are
            // ArgumentExceptions; any other ArgumentException keeps the caller's settings.
            if (exception is ArgumentException)
            {
                if (exception is SessionException)
                {
                    problemText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Problem_ClientInvalidSession);
                    showMethodInfo = false;
                    logServer = false;
                    // Closes the portal by default but stays on the client, since the server is
                    // not told; an explicit false from the caller keeps the portal open.
                    closePortal = closePortal ?? true;
                    logType = LogType.Error;
                }
                else if (exception is RepositoryException)
                {
                    problemText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Problem_NoRepository);
                    showMethodInfo = false;
                    // The resource text is a format string filled with the exception message.
                    // Setting msgText here stops the msgShow block below from rebuilding it.
                    msgText = string.Format(problemText, exception.Message);
                    logText = string.Format("{0} for {1}", problemText, exception.Message);
                    logServer = false;
                    closePortal = closePortal ?? true;
                    logType = LogType.Error;
                }
            }
            else if (exception is System.ServiceModel.CommunicationException || exception is System.ServiceModel.InvalidMessageContractException)
            {

                var problem = new StringBuilder();
                // A security failure gets an extra line asking the user to check the client clock,
                // after the no-server line.
                if (exception is System.ServiceModel.Security.MessageSecurityException)
                {
                    problem.AppendLine(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.NoServer));
                    problem.Append(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.CheckClientTime));
                }
                else
                {
                    problem.Append(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.NoServer));
                }

                // These settings override the caller's for communication failures: always log to
                // the server, never disconnect, and close by default.
                showMethodInfo = false;
                logServer = true;
                closePortal = closePortal ?? true;
                logType = LogType.Error;
                disconnectFromServer = false;
                var stb = new StringBuilder();
                stb.AppendFormat("Exception: {0}", exception);
                stb.Append(Environment.NewLine);

                if (exception.InnerException != null)
                {
                    stb.Append(Environment.NewLine);
                    stb.AppendFormat("Base Exception: {0}", exception.GetBaseException());
                }

                string.Format("SessionID: {0} | {1}", runtimeData != null ? runtimeData.SessionId : Guid.Empty, stb).Replace("| ", String.Format("| {0}", Environment.NewLine)); ;
                problemText = problem.ToString();
            }

            // When msgShow is false, msgHead and msgText stay null; sendNotificationAsync then
            // shows nothing.
            if (msgShow)
            {
                msgHead = PortalClientResourceManager.Instance.GetResourceString(msgHeadResource);
                if (string.IsNullOrEmpty(msgText))
                {
                    if (showMethodInfo)
                    {
                        msgText = PortalClientResourceManager.Instance.GetResourceString(methodResource) + Environment.NewLine + problemText;
                    }
                    else
                    {
                        msgText = problemText;
                    }
                }
            }

            // Without caller log text, the log uses the method's resource text and the problem
            // text, with "Problem_" removed.
            if (string.IsNullOrEmpty(logText))
            {
                logText = PortalClientResourceManager.Instance.GetResourceString(methodResource).Replace("Problem_", "") + " " + problemText.Replace("Problem_", "");
            }

            // The task is not awaited, so this method returns once the notification first yields.
            // Exceptions raised after that point are not seen by the caller.
            sendNotificationAsync(exception, msgShow, msgType, msgHead, msgText, logServer, logType, logText, parameters, errorCode, closePortal ?? false, disconnectFromServer);
        }

        #endregion

        #region INotifyManager Implementation
        /// <summary>
        /// Logs without a box and without closing. The call to sendNotificationAsync already writes
        /// a local entry, and the switch below writes a second one through the hub that carries the
        /// caller's member, file and line.
        /// </summary>
        public async Task LogMessage(string logMessage, string logData, LogType logType, string errorCode = "", bool logServer = true, Exception ex = null,
        // The caller does not need to pass in these parameters:
            [CallerMemberName]
            string caller = null,
            [CallerFilePath]
            string path = null,
            [CallerLineNumber]
            int lineNumber = 0)
        {
            await sendNotificationAsync(ex, false, PortalMessageBoxType.eMBT_DefaultButton1, null, null, logServer, logType, logMessage, logData, errorCode, false, false);

            // Builds "message: data", prefixed with the session id, with a line break after each
            // "| ".
            string logTextComplete = logMessage + ": " + logData;
            string logTextCompleteWithSession = string.Format("SessionID: {0} | {1}", runtimeData != null ? runtimeData.SessionId : Guid.Empty, logTextComplete);
            logTextCompleteWithSession = logTextCompleteWithSession.Replace("| ", String.Format("| {0}", Environment.NewLine));

            switch (logType)
            {
                case LogType.Info:
                    portalManagerHub.CallLogInfo(logTextCompleteWithSession, ex, caller, path, lineNumber);
                    break;
                case LogType.Warn:
                    portalManagerHub.CallLogWarn(logTextCompleteWithSession, ex, caller, path, lineNumber);
                    break;
                case LogType.Error:
                    portalManagerHub.CallLogError(logTextCompleteWithSession, ex, caller, path, lineNumber);
                    break;
                case LogType.Fatal:
                    portalManagerHub.CallLogFatal(logTextCompleteWithSession, ex, caller, path, lineNumber);
                    break;
                default:
                    // Only Info, Warn, Error and Fatal are accepted. Any other value throws, but
                    // only after sendNotificationAsync has already written its entries.
                    throw new ArgumentOutOfRangeException("logType", logType, null);
            }
        }
        #endregion

        #region MessageDialogBox Methods

        /// <summary>
        /// Wraps one dialog: fires the showing hook, maps the portal type to the box type, shows
        /// the box, maps the result back, and fires the closed hook. If ShowMessage throws, the
        /// closed hook is not called.
        /// </summary>
        public PortalMessageBoxResult ShowMessageBox(string msgCaption, string msgText, PortalMessageBoxType msgType,
            string sExcHistoryTrace = "", string errorCode = "")
        {
            OnMessageBoxShowing?.Invoke();

            // The two-way AutoMapper mapping must exist in both directions, for the box type here
            // and for the result below, or these calls fail.
            var messageBoxType = AutoMapperWrapper.Mapper.Map<SiSPortalMessageBoxData.EPortalMessageBoxType>(msgType);
            var messageBoxResult = messageBox.ShowMessage(msgCaption, msgText, messageBoxType, sExcHistoryTrace,
                errorCode);
            var portalMessageBoxResult = AutoMapperWrapper.Mapper.Map<PortalMessageBoxResult>(messageBoxResult);

            OnMessageBoxClosed?.Invoke();
            return portalMessageBoxResult;
        }

        /// <summary>
        /// Shows a caption and text with the box's own defaults and returns nothing, so the user's
        /// choice is not reported.
        /// </summary>
        public void ShowInfoMessageBox(string msgCaption, string msgText)
        {
            LogDebug("ShowMessageBox called");
            OnMessageBoxShowing?.Invoke();
            messageBox.ShowMessage(msgCaption, msgText);
            OnMessageBoxClosed?.Invoke();
        }

        public bool ShowYesNoMessageBox(string msgCaption, string msgText)
        {
            LogDebug("ShowYesNoMessageBox called");
            OnMessageBoxShowing?.Invoke();

            // The box type is a flag set, so Yes/No buttons and the question icon are combined
            // with a bitwise OR.
            var result = messageBox.ShowMessage(msgCaption, msgText, SiSPortalMessageBoxData.EPortalMessageBoxType.eMBT_YesNo | SiSPortalMessageBoxData.EPortalMessageBoxType.eMBT_IconQuestion);

            OnMessageBoxClosed?.Invoke();

            // Any result other than Yes, including closing the box, counts as false.
            return result == SiSPortalMessageBoxData.EPortalMessageBoxResult.eMBR_Yes;
        }

        #endregion

        #region internal logging

        /// <summary>
        /// Passed straight to the hub, without the session id prefix the other log methods add.
        /// </summary>
        public void LogEnterCall(string methodName, params object[] args)
        {
            portalManagerHub.CallLogEnterCall(methodName, args);
        }

        public void LogLeaveCall(string methodName, params object[] args)
        {
            portalManagerHub.CallLogLeaveCall(methodName, args);
        }

        public void LogInfo(string message, Exception ex = null,
        // The caller does not need to pass in these parameters:
            [CallerMemberName]
            string caller = null,
            [CallerFilePath]
            string path = null,
            [CallerLineNumber]
            int lineNumber = 0)
        {
            // Produces "SessionID: <guid> | message", then puts a line break after every "| ",
            // including ones already in the message, such as the "ErrorCode: X | " prefix. An
            // empty Guid is used when runtimeData is null.
            string logTextCompleteWithSession = string.Format("SessionID: {0} | {1}", runtimeData != null ? runtimeData.SessionId : Guid.Empty, message);
            logTextCompleteWithSession = logTextCompleteWithSession.Replace("| ", String.Format("| {0}", Environment.NewLine));

            portalManagerHub.CallLogInfo(logTextCompleteWithSession, ex, caller, path, lineNumber);
        }

        /// <summary>
        /// Virtual, like LogWarn and the Format variants for debug and warn, so a subclass can
        /// change how these levels are written.
        /// </summary>
        public virtual void LogDebug(string message, Exception ex = null,
        // The caller does not need to pass in these parameters:
            [CallerMemberName]
            string caller = null,
            [CallerFilePath]
            string path = null,
            [CallerLineNumber]
            int lineNumber = 0)
        {
            string logTextCompleteWithSession = string.Format("SessionID: {0} | {1}", runtimeData != null ? runtimeData.SessionId : Guid.Empty, message);
            logTextCompleteWithSession = logTextCompleteWithSession.Replace("| ", String.Format("| {0}", Environment.NewLine));

            portalManagerHub.CallLogDebug(logTextCompleteWithSession, ex, caller, path, lineNumber);
        }

        /// <summary>
        /// sendNotificationAsync reports a failed server log through this method, so an override
        /// here also sees those warnings.
        /// </summary>
        public virtual void LogWarn(string message, Exception ex = null,
        // The caller does not need to pass in these parameters:
            [CallerMemberName]
            string caller = null,
            [CallerFilePath]
            string path = null,
            [CallerLineNumber]
            int lineNumber = 0)
        {
            string logTextCompleteWithSession = string.Format("SessionID: {0} | {1}", runtimeData != null ? runtimeData.SessionId : Guid.Empty, message);
            logTextCompleteWithSession = logTextCompleteWithSession.Replace("| ", String.Format("| {0}", Environment.NewLine));

            portalManagerHub.CallLogWarn(logTextCompleteWithSession, ex, caller, path, lineNumber);
        }

        public void LogError(string message, Exception ex = null,
        // The caller does not need to pass in these parameters:
            [CallerMemberName]
            string caller = null,
            [CallerFilePath]
            string path = null,
            [CallerLineNumber]
            int lineNumber = 0)
        {
            string logTextCompleteWithSession = string.Format("SessionID: {0} | {1}", runtimeData != null ? runtimeData.SessionId : Guid.Empty, message);
            logTextCompleteWithSession = logTextCompleteWithSession.Replace("| ", String.Format("| {0}", Environment.NewLine));

            portalManagerHub.CallLogError(logTextCompleteWithSession, ex, caller, path, lineNumber);
        }

        public void LogFatal(string message, Exception ex = null,
        // The caller does not need to pass in these parameters:
            [CallerMemberName]
            string caller = null,
            [CallerFilePath]
            string path = null,
            [CallerLineNumber]
            int lineNumber = 0)
        {
            string logTextCompleteWithSession = string.Format("SessionID: {0} | {1}", runtimeData != null ? runtimeData.SessionId : Guid.Empty, message);
            logTextCompleteWithSession = logTextCompleteWithSession.Replace("| ", String.Format("| {0}", Environment.NewLine));

            portalManagerHub.CallLogFatal(logTextCompleteWithSession, ex, caller, path, lineNumber);
        }

        /// <summary>
        /// The session prefix is added before the format arguments are applied, so the hub formats
        /// the combined text with args.
        /// </summary>
        public void LogInfoFormat(string message, object[] args, Exception ex = null,
        // The caller does not need to pass in these parameters:
            [CallerMemberName]
            string caller = null,
            [CallerFilePath]
            string path = null,
            [CallerLineNumber]
            int lineNumber = 0)
        {
            string logTextCompleteWithSession = string.Format("SessionID: {0} | {1}", runtimeData != null ? runtimeData.SessionId : Guid.Empty, message);
            logTextCompleteWithSession = logTextCompleteWithSession.Replace("| ", String.Format("| {0}", Environment.NewLine));

            portalManagerHub.CallLogInfoFormat(logTextCompleteWithSession, args, ex, caller, path, lineNumber);
        }

        /// <summary>
        /// Same prefixing as LogDebug; the arguments and caller information go unchanged to the
        /// hub's debug-format call.
        /// </summary>
        public virtual void LogDebugFormat(string message, object[] args, Exception ex = null,
        // The caller does not need to pass in these parameters:
            [CallerMemberName]
            string caller = null,
            [CallerFilePath]
            string path = null,
            [CallerLineNumber]
            int lineNumber = 0)
        {
            string logTextCompleteWithSession = string.Format("SessionID: {0} | {1}", runtimeData != null ? runtimeData.SessionId : Guid.Empty, message);
            logTextCompleteWithSession = logTextCompleteWithSession.Replace("| ", String.Format("| {0}", Environment.NewLine));

            portalManagerHub.CallLogDebugFormat(logTextCompleteWithSession, args, ex, caller, path, lineNumber);
        }

        public virtual void LogWarnFormat(string message, object[] args, Exception ex = null,
        // The caller does not need to pass in these parameters:
            [CallerMemberName]
            string caller = null,
            [CallerFilePath]
            string path = null,
            [CallerLineNumber]
            int lineNumber = 0)
        {
            string logTextCompleteWithSession = string.Format("SessionID: {0} | {1}", runtimeData != null ? runtimeData.SessionId : Guid.Empty, message);
            logTextCompleteWithSession = logTextCompleteWithSession.Replace("| ", String.Format("| {0}", Environment.NewLine));

            portalManagerHub.CallLogWarnFormat(logTextCompleteWithSession, args, ex, caller, path, lineNumber);
        }

        /// <summary>
        /// Error-level variant of the format path; only the hub method called differs from the
        /// other Format methods.
        /// </summary>
        public void LogErrorFormat(string message, object[] args, Exception ex = null,
        // The caller does not need to pass in these parameters:
            [CallerMemberName]
            string caller = null,
            [CallerFilePath]
            string path = null,
            [CallerLineNumber]
            int lineNumber = 0)
        {
            string logTextCompleteWithSession = string.Format("SessionID: {0} | {1}", runtimeData != null ? runtimeData.SessionId : Guid.Empty, message);
            logTextCompleteWithSession = logTextCompleteWithSession.Replace("| ", String.Format("| {0}", Environment.NewLine));

            portalManagerHub.CallLogErrorFormat(logTextCompleteWithSession, args, ex, caller, path, lineNumber);
        }

        /// <summary>
        /// Fatal-level variant; like every Log* method here, it reads the session id again on each
        /// call, so a changed session shows up in the next line.
        /// </summary>
        public void LogFatalFormat(string message, object[] args, Exception ex = null,
        // The caller does not need to pass in these parameters:
            [CallerMemberName]
            string caller = null,
            [CallerFilePath]
            string path = null,
            [CallerLineNumber]
            int lineNumber = 0)
        {
            string logTextCompleteWithSession = string.Format("SessionID: {0} | {1}", runtimeData != null ? runtimeData.SessionId : Guid.Empty, message);
            logTextCompleteWithSession = logTextCompleteWithSession.Replace("| ", String.Format("| {0}", Environment.NewLine));

            portalManagerHub.CallLogFatalFormat(logTextCompleteWithSession, args, ex, caller, path, lineNumber);
        }
        #endregion

    }
}
