/*
 * Replies to a destroy request, ranging from CanBeDestroyed and the transfer and order-creation
 * activities to close, reject and warning responses. No member has an explicit value, so each
 * takes its position in declaration order, starting at None (0).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    using System;

    public enum RequestToDestroyResponse
    {
        None,
        CanBeDestroyed,
        DownloadingCaseFile,
        UploadingCaseFile,
        DownloadingAdditionalFile,
        UploadingAdditionalFile,
        CreatingOrder,
        Destroyed,
        // named by the portal client's states managers (043)
        ALLOW,
        AskDestroy,
        CloseDenied,
        ConfirmDestroy,
        DestroyDoneOk,
        DestroyForced,
        DestroyNotPossibleForNow,
        DestroyPossible,
        DestroyPossibleAfterCancelation,
        DownloadOfCaseFile,
        ForceDestroy,
        ForcedClose,
        NOTIFIED_NOTBLOCKABLE,
        Ok,
        OrderNotCreated,
        RejectClose,
        RejectCloseExpectSessionEnd,
        RejectCloseNoUi,
        RejectCloseShutdown,
        RejectCloseShutdownNoUi,
        SessionEnds,
        ShowLogin,
        UploadFilesEmpty,
        UploadOfCaseFile,
        UploadOfFile,
        UploadsRunning,
        WARN,
        WARN_CONFIRM,
    }
}
