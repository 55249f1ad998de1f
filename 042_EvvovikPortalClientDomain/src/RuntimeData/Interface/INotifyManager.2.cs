/*
 * Declares the contract for writing log entries at five levels and for showing message boxes to
 * the user. Each level has a plain form and a Format form that also takes an object array of
 * message arguments. Every logging member accepts an optional exception.
 */
using System;
using System.Runtime.CompilerServices;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
  public interface INotifyManager
  {
    /// <summary>
    /// The last three parameters carry caller-information attributes, so the compiler fills in the
    /// calling member name, source file path and line number at each call site. Callers should
    /// leave them out, because passing a value explicitly replaces the recorded location.
    /// </summary>
    void LogDebug(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
    void LogInfo(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
    void LogWarn(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
    void LogError(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
    void LogFatal(string message, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
    void LogDebugFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
    void LogInfoFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
    void LogWarnFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
    void LogErrorFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
    void LogFatalFormat(string message, object[] args, Exception ex = null, [CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int lineNumber = 0);
    /// <summary>
    /// Returns a PortalMessageBoxResult. sExcHistoryTrace and errorCode default to empty strings,
    /// and those optional defaults are compiled into each caller, so changing them only affects
    /// callers after they are rebuilt.
    /// </summary>
    Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxResult ShowMessageBox(string msgCaption, string msgText, Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType msgType, string sExcHistoryTrace = "", string errorCode = "");
    void ShowInfoMessageBox(string msgCaption, string msgText);
    bool ShowYesNoMessageBox(string msgCaption, string msgText);
  }
}
