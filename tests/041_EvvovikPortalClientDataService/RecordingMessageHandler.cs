/*
 * Implements the portal client's IMessageHandler for repository tests, recording which result
 * handler a repository called. Each result handler appends one "kind method parameters" string to
 * Calls. The exception handlers append "Exception" and the message. Logging, message boxes and
 * authentication do nothing; boxes return the enum's zero value or false. Tests read Calls after
 * the awaited call with Assert.Single and StartsWith, so the kind word and the method resource
 * begin each entry.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using SiEStringResource = Evvovik.PortalClient.Domain.PortalClientResourceManager.SiEStringResource;

namespace Evvovik.Tests.PortalClientDataService
{
    /// <summary>
    /// The portal client's message handler as the repositories see it: records which result handler
    /// a repository called, with the method resource and the parameter text; logs and boxes do nothing.
    /// </summary>
    internal sealed class RecordingMessageHandler : IMessageHandler
    {
        /// <summary>
        /// One entry per handler call, in call order. Tests read it only after the repository call
        /// has returned.
        /// </summary>
        public readonly List<string> Calls = new List<string>();

        private Task record(string handler, SiEStringResource method, string parameters)
        {
            // For example, HandleResultSuccessful with DDS_0595_DataDownloadFinished and the
            // default "" records "Successful DDS_0595_DataDownloadFinished " with a trailing
            // space. The enum prints its member name.
            Calls.Add(handler + " " + method + " " + parameters);
            // A completed task lets callers that await it continue at once.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Settable so the interface is met; nothing here invokes them.
        /// </summary>
        public Action OnMessageBoxShowing { get; set; }
        public Action OnMessageBoxClosed { get; set; }
        public void SetAuthenticationData(IAuthenticationData authData) { }
        /// <summary>
        /// Synchronous member; the task that record returns is already complete, so dropping it
        /// loses nothing.
        /// </summary>
        public void HandleResultSuccessful(SiEStringResource methodResource, string parameters = "") => record("Successful", methodResource, parameters);
        public Task HandleResultMessageAsync(SiEStringResource methodResource, SiEStringResource problemResource, bool msgShow, bool logServer, LogType logType, bool closePortal, bool disconnectFromServer, bool showMethodInfo, string parameters) => record("Message", methodResource, parameters);
        /// <summary>
        /// Both Failed overloads record the same word, so tests cannot tell them apart.
        /// </summary>
        public Task HandleResultFailedAsync(SiEStringResource methodResource, bool logServer, LogType logType, bool closePortal, bool disconnectFromServer, string parameters) => record("Failed", methodResource, parameters);
        public Task HandleResultFailedAsync(SiEStringResource methodResource, SiEStringResource problemResource, bool msgShow, bool logServer, LogType logType, bool closePortal, bool disconnectFromServer, string parameters) => record("Failed", methodResource, parameters);
        public Task HandleResultInsufficientPermissionAsync(SiEStringResource methodResource, bool closePortal, bool disconnectFromServer, string parameters) => record("InsufficientPermission", methodResource, parameters);
        /// <summary>
        /// Only the method resource and parameters are kept; disconnect flags and the other options
        /// are ignored by every handler here.
        /// </summary>
        public Task HandleResultInvalidSessionAsync(SiEStringResource methodResource, bool disconnectFromServer, string parameters) => record("InvalidSession", methodResource, parameters);
        public Task HandleResultOrderNotAccepted(SiEStringResource methodResource, bool closePortal, bool disconnectFromServer, string parameters) => record("OrderNotAccepted", methodResource, parameters);
        /// <summary>
        /// "UnknownError" and "Unknown" are separate handlers; the word plus its space tells them
        /// apart in StartsWith checks.
        /// </summary>
        public Task HandleResultUnknownErrorAsync(SiEStringResource methodResource, bool msgShow, bool closePortal, bool disconnectFromServer, string parameters) => record("UnknownError", methodResource, parameters);
        public Task HandleResultUnknownAsync(SiEStringResource methodResource, bool msgShow, bool closePortal, bool disconnectFromServer, string parameters) => record("Unknown", methodResource, parameters);
        /// <summary>
        /// Exception entries carry the exception message, not the method resource, so tests match
        /// them by message.
        /// </summary>
        public void HandleException(Exception exception, bool msgShow, MessageBoxEnums.PortalMessageBoxType msgType, SiEStringResource msgHeadResource, SiEStringResource methodResource, SiEStringResource problemResource, bool showMethodInfo, bool logServer, LogType logType, string logText, bool? closePortal, bool disconnectFromServer, string parameters, string caller, string path, int lineNumber) => Calls.Add("Exception " + exception.Message);
        public void HandleException(Exception exception, string customErrorCode, string problemString, bool msgShow, MessageBoxEnums.PortalMessageBoxType msgType, SiEStringResource msgHeadResource, SiEStringResource methodResource, bool showMethodInfo, bool logServer, LogType logType, string logText, bool? closePortal, bool disconnectFromServer, string parameters, string caller, string path, int lineNumber) => Calls.Add("Exception " + exception.Message);
        /// <summary>
        /// Returns a completed task so that awaited logging never stalls a repository call.
        /// </summary>
        public Task LogMessage(string logMessage, string logData, LogType logType, string errorCode, bool logServer, Exception ex, string caller, string path, int lineNumber) => Task.CompletedTask;
        public void LogDebug(string message, Exception ex, string caller, string path, int lineNumber) { }
        public void LogInfo(string message, Exception ex, string caller, string path, int lineNumber) { }
        public void LogWarn(string message, Exception ex, string caller, string path, int lineNumber) { }
        public void LogError(string message, Exception ex, string caller, string path, int lineNumber) { }
        public void LogFatal(string message, Exception ex, string caller, string path, int lineNumber) { }
        public void LogDebugFormat(string message, object[] args, Exception ex, string caller, string path, int lineNumber) { }
        public void LogInfoFormat(string message, object[] args, Exception ex, string caller, string path, int lineNumber) { }
        public void LogWarnFormat(string message, object[] args, Exception ex, string caller, string path, int lineNumber) { }
        public void LogErrorFormat(string message, object[] args, Exception ex, string caller, string path, int lineNumber) { }
        public void LogFatalFormat(string message, object[] args, Exception ex, string caller, string path, int lineNumber) { }
        /// <summary>
        /// Gives the result enum's zero value for every box.
        /// </summary>
        public MessageBoxEnums.PortalMessageBoxResult ShowMessageBox(string msgCaption, string msgText, MessageBoxEnums.PortalMessageBoxType msgType, string sExcHistoryTrace, string errorCode) => default;
        public void ShowInfoMessageBox(string msgCaption, string msgText) { }
        /// <summary>
        /// Answers no to every yes/no question.
        /// </summary>
        public bool ShowYesNoMessageBox(string msgCaption, string msgText) => false;
    }
}
