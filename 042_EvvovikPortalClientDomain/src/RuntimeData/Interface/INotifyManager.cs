/*
 * Declares the logging and message-box calls that portal code uses to record events and to ask the
 * user something. Each of five severity levels comes as a plain method and as a Format method that
 * takes an argument array, and all ten carry optional caller details. The three message-box
 * methods return, in turn, a PortalMessageBoxResult, nothing, or a yes/no bool.
 */
using System.Runtime.CompilerServices;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    public interface INotifyManager
    {
        /// <summary>
        /// When caller, path and lineNumber are left out, the compiler fills them at each call site
        /// with the calling member's name, its source file path and its line. Passing them
        /// explicitly overrides that. ex may stay null when there is no exception to record.
        /// </summary>
        void LogDebug(string message,
            System.Exception ex = null,
            [CallerMemberName] string caller = null,
            [CallerFilePath] string path = null,
            [CallerLineNumber] int lineNumber = 0
        );
        void LogInfo(string message,
            System.Exception ex = null,
            [CallerMemberName] string caller = null,
            [CallerFilePath] string path = null,
            [CallerLineNumber] int lineNumber = 0
        );
        void LogWarn(string message,
            System.Exception ex = null,
            [CallerMemberName] string caller = null,
            [CallerFilePath] string path = null,
            [CallerLineNumber] int lineNumber = 0
        );
        void LogError(string message,
            System.Exception ex = null,
            [CallerMemberName] string caller = null,
            [CallerFilePath] string path = null,
            [CallerLineNumber] int lineNumber = 0
        );
        void LogFatal(string message,
            System.Exception ex = null,
            [CallerMemberName] string caller = null,
            [CallerFilePath] string path = null,
            [CallerLineNumber] int lineNumber = 0
        );
        /// <summary>
        /// The Format variants take the message template and its values separately in args. args is
        /// a plain required array, not params, so callers build the array themselves, and it comes
        /// before ex and the caller details.
        /// </summary>
        void LogDebugFormat(string message,
            object[] args,
            System.Exception ex = null,
            [CallerMemberName] string caller = null,
            [CallerFilePath] string path = null,
            [CallerLineNumber] int lineNumber = 0
        );
        void LogInfoFormat(string message,
            object[] args,
            System.Exception ex = null,
            [CallerMemberName] string caller = null,
            [CallerFilePath] string path = null,
            [CallerLineNumber] int lineNumber = 0
        );
        void LogWarnFormat(string message,
            object[] args,
            System.Exception ex = null,
            [CallerMemberName] string caller = null,
            [CallerFilePath] string path = null,
            [CallerLineNumber] int lineNumber = 0
        );
        void LogErrorFormat(string message,
            object[] args,
            System.Exception ex = null,
            [CallerMemberName] string caller = null,
            [CallerFilePath] string path = null,
            [CallerLineNumber] int lineNumber = 0
        );
        void LogFatalFormat(string message,
            object[] args,
            System.Exception ex = null,
            [CallerMemberName] string caller = null,
            [CallerFilePath] string path = null,
            [CallerLineNumber] int lineNumber = 0
        );

        /// <summary>
        /// sExcHistoryTrace and errorCode default to empty strings, so a caller with no trace and
        /// no code passes only the caption, the text and msgType.
        /// </summary>
        MessageBoxEnums.PortalMessageBoxResult ShowMessageBox(string msgCaption, string msgText,
            MessageBoxEnums.PortalMessageBoxType msgType, string sExcHistoryTrace = "", string errorCode = "");
        void ShowInfoMessageBox(string msgCaption, string msgText);
        bool ShowYesNoMessageBox(string msgCaption, string msgText);
    }
}
