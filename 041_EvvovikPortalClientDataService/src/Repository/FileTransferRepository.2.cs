/*
 * Wraps a file-transfer service client so that each call returns a domain result and reports its
 * outcome. Each public method first sends its arguments to the matching service operation through
 * fileTransferWcfClient and maps the reply into a domain result with AutoMapperWrapper. It then
 * builds a pipe-separated diagnostic string from the inputs and the result, and switches on
 * result.Status to make one messageHandler call carrying that string. The result is returned as
 * mapped, except that PrepareDownloadAsync may overwrite its status after a cancellation. Both
 * injected fields are only read after construction, and the methods can be called in any order.
 */
using System;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Enum;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using System.Text;
using System.Threading;

namespace Evvovik.PortalClient.DataService.Repository
{
    /// <summary>
    /// Represents the file transfer repository
    /// </summary>
    public class FileTransferRepository : IFileTransferRepository
    {
        /// <summary>
        /// WCF File Transfer client
        /// </summary>
        private readonly SiIFileTransferAsync fileTransferWcfClient;

        /// <summary>
        /// Message Handler service
        /// </summary>
        private readonly IMessageHandler messageHandler;

        /// <summary>
        /// Constructor with dependency injection
        /// </summary>
        /// <param name="fileTransferWcfClient">WCF File Transfer client</param>
        /// <param name="messageHandler">Message Handler service</param>
        public FileTransferRepository(SiIFileTransferAsync fileTransferWcfClient, IMessageHandler messageHandler)
        {
            // Stored as given with no check; every method dereferences both fields, so callers
            // must supply non-null instances.
            this.fileTransferWcfClient = fileTransferWcfClient;
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// Get WorkTicket
        /// </summary>
        /// <param name="sessionId">Current SessionId</param>
        /// <param name="orderId">Order Id</param>
        /// <param name="workTicketType">Type of work ticket</param>
        /// <returns>Found or not found work ticket</returns>
        public virtual async Task<GetWorkTicketResult> GetWorkTicketAsync(Guid sessionId, Guid orderId, WorkTicketType workTicketType)
        {
            // The domain enum is mapped to the server's wsWorkTicketType before the call, and the
            // reply is mapped back into GetWorkTicketResult. There is no try/catch, so an
            // exception from the service call or the mapping propagates and no handler is invoked.
            var result = AutoMapperWrapper.Mapper.Map<GetWorkTicketResult>(
                await fileTransferWcfClient.GetWorkTicketAsync(sessionId, orderId, AutoMapperWrapper.Mapper.Map<WorkTicketType, Evvovik.DentalPortal.Server.Interface.wsWorkTicketType>(workTicketType)));

            // The empty initial value is always overwritten below, before any use.
            var id = string.Empty;
            var sb = new StringBuilder();
            // For example, orderId G, type T and result R produce "orderId = G | workTicketType =
            // T | result = R | ". The result part uses the mapped object's ToString. The string is
            // passed as the last argument of whichever handler the switch picks.
            sb.AppendFormat("orderId = {0} | ", orderId);
            sb.AppendFormat("workTicketType = {0} | ", workTicketType);
            sb.AppendFormat("result = {0} | ", result);
            id = sb.ToString();

            // Exactly one handler runs per listed status code; any status without a case here
            // falls through with no handler call and is still returned.
            switch (result.Status)
            {
                case GetWorkTicketResultCode.UnknownError:
                    // The second argument fills the slot that GetFileAsync fills with
                    // notifyUserOnNegativeResult; here it is fixed to true.
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.ServerResultReasonDescriptionGetFile, true, false, false, id);
                    break;
                case GetWorkTicketResultCode.UnknownResult:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.ServerResultReasonDescriptionGetFile, true, false, false, id);
                    break;
                case GetWorkTicketResultCode.Successful:
                    // The success handler is the only synchronous one; every negative case awaits
                    // its handler before the method returns.
                    messageHandler.HandleResultSuccessful(SiEStringResource.ServerResultReasonDescriptionGetFile, id);
                    break;
                case GetWorkTicketResultCode.FailedDatabaseNotReachable:
                    // Database, selection and not-found failures each pass their own
                    // failure-reason resource but otherwise share the same flag pattern.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.ServerResultReasonDescriptionGetFile, SiEStringResource.ServerResultFailedNoDatabaseConnection, true, true, LogType.Error, false, false, id);
                    break;
                case GetWorkTicketResultCode.FailedInvalidSessionId:
                    // Invalid-session handling receives a fixed false and no failure-reason
                    // resource, unlike the other failure cases.
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.ServerResultReasonDescriptionGetFile, false, id);
                    break;
                case GetWorkTicketResultCode.FailedFailedWorkTicketSelectionNotAllowed:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.ServerResultReasonDescriptionGetFile, SiEStringResource.ServerResultFailedWorkTicketSelectionNotAllowed, true, true, LogType.Error, false, false, id);
                    break;
                case GetWorkTicketResultCode.FailedNoWorkTicketFound:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.ServerResultReasonDescriptionGetFile, SiEStringResource.ServerResultFailedWorkTicketNotFound, true, true, LogType.Error, false, false, id);
                    break;
                case GetWorkTicketResultCode.FailedInsufficientRights:
                    // Insufficient rights uses a dedicated handler with two fixed false flags.
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.ServerResultReasonDescriptionGetFile, false, false, id);
                    break;
            }

            // The result is returned whatever its status, so callers must inspect Status
            // themselves rather than rely on an exception.
            return result;
        }

        /// <summary>
        /// Get the path for download
        /// </summary>
        /// <param name="sessionId">Current SessionId</param>
        /// <param name="file">Sub file file object including the target directory to download the file to</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The Prepair Download Result with the path to the view</returns>
        public virtual async Task<PrepareDownloadResult> PrepareDownloadAsync(Guid sessionId, File file, CancellationToken cancellationToken)
        {
            // Only file.Uid is sent to the server; the rest of file appears only through its
            // ToString in the diagnostic string, so file must not be null. The cancellation token
            // is not passed to this call and is read only after the reply arrives.
            var result = AutoMapperWrapper.Mapper.Map<PrepareDownloadResult>(await fileTransferWcfClient.PrepareDownloadAsync(sessionId, file.Uid));

            var id = string.Empty;
            var sb = new StringBuilder();
            // The diagnostic string holds only file and result here, for example "file = F |
            // result = R | ".
            sb.AppendFormat("file = {0} | ", file);
            sb.AppendFormat("result = {0} | ", result);
            id = sb.ToString();

            // The token is read once here, before the switch. If cancellation was requested, the
            // three HandleResultFailedAsync cases get false and the user is not notified. The
            // unknown, invalid-session and insufficient-rights cases keep their fixed arguments
            // either way.
            var notifyUser = !cancellationToken.IsCancellationRequested;
            switch (result.Status)
            {
                case PrepareDownloadResultCode.UnknownError:
                    // These unknown cases pass a fixed true instead of notifyUser, so they are not
                    // suppressed by cancellation.
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.ServerResultReasonDescriptionPrepareDownload, true, false, false, id);
                    break;
                case PrepareDownloadResultCode.UnknownResult:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.ServerResultReasonDescriptionPrepareDownload, true, false, false, id);
                    break;
                case PrepareDownloadResultCode.Successful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.ServerResultReasonDescriptionPrepareDownload, id);
                    break;
                case PrepareDownloadResultCode.FailedDatabaseNotReachable:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.ServerResultReasonDescriptionPrepareDownload, SiEStringResource.ServerResultFailedNoDatabaseConnection, notifyUser, true, LogType.Error, false, false, id);
                    break;
                case PrepareDownloadResultCode.FailedInvalidSessionId:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.ServerResultReasonDescriptionPrepareDownload, false, id);
                    break;
                case PrepareDownloadResultCode.FailedInsufficientFilePermission:
                    // A file-level permission failure goes through the generic failure handler
                    // with its own resource text, separate from the FailedInsufficientRights case
                    // below.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.ServerResultReasonDescriptionPrepareDownload, SiEStringResource.ServerResultFailedInsufficientFilePermission, notifyUser, true, LogType.Error, false, false, id);
                    break;
                case PrepareDownloadResultCode.FailedInsufficientRights:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.ServerResultReasonDescriptionPrepareDownload, false, false, id);
                    break;
                case PrepareDownloadResultCode.FailedWrongSource:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.ServerResultReasonDescriptionPrepareDownload, SiEStringResource.ServerResultFailedWrongSource, notifyUser, true, LogType.Error, false, false, id);
                    break;
            }

            // set status to cancelled if the method was cancelled by the user
            if (cancellationToken.IsCancellationRequested)
            {
                // This runs after the switch, so the handler has already seen the server's
                // original status. For example, a Successful reply with the token cancelled is
                // first logged as successful, then returned as UserCancelled.
                messageHandler.LogInfo("User cancelled, change result.Status to UserCancelled");
                // The overwrite applies to every status, successful or failed, whenever
                // cancellation was requested by the time the reply was processed.
                result.Status = PrepareDownloadResultCode.UserCancelled;
            }

            return result;
        }

        /// <summary>
        /// Get the path to the file stored in the entity service preview image cache and to 
        /// the default file and folder icons path.
        /// </summary>
        /// <param name="sessionId">Current SessionId</param>
        /// <param name="fileId">File Id</param>
        /// <param name="maxThumbWidth">Maximum thumbnail width</param>
        /// <param name="maxThumbHeight">Maximum thumbnail height</param>
        /// <returns>The path of the preview image cache and default file icons</returns>
        public virtual async Task<GetThumbnailPreviewResult> GetThumbnailPreviewAsync(Guid sessionId, Guid fileId, int maxThumbWidth, int maxThumbHeight)
        {
            // The width and height limits are forwarded unchanged; no range check is made here.
            var result = AutoMapperWrapper.Mapper.Map<GetThumbnailPreviewResult>(
                await fileTransferWcfClient.GetThumbnailPreviewAsync(sessionId, fileId, maxThumbWidth, maxThumbHeight));

            var id = string.Empty;
            var sb = new StringBuilder();
            // Field order in the diagnostic string is width, height, fileId, then result.
            sb.AppendFormat("maxThumbWidth = {0} | ", maxThumbWidth);
            sb.AppendFormat("maxThumbHeight = {0} | ", maxThumbHeight);
            sb.AppendFormat("fileId = {0} | ", fileId);
            sb.AppendFormat("result = {0} | ", result);
            id = sb.ToString();

            switch (result.Status)
            {
                case GetThumbnailPreviewResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.ServerResultReasonDescriptionGetPreview, true, false, false, id);
                    break;
                case GetThumbnailPreviewResultCode.UnknownResult:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.ServerResultReasonDescriptionGetPreview, true, false, false, id);
                    break;
                case GetThumbnailPreviewResultCode.Successful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.ServerResultReasonDescriptionGetPreview, id);
                    break;
                case GetThumbnailPreviewResultCode.FailedDatabaseNotReachable:
                    // Uses a shorter HandleResultFailedAsync overload with no failure-reason
                    // resource, unlike the database failure cases in GetWorkTicketAsync,
                    // PrepareDownloadAsync and GetFileAsync.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.ServerResultReasonDescriptionGetPreview, false, LogType.Error, false, false, id);
                    break;
                case GetThumbnailPreviewResultCode.FailedInvalidSessionId:
                    // Invalid-session and insufficient-rights cases mirror those of the other
                    // methods, with fixed false flags.
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.ServerResultReasonDescriptionGetPreview, false, id);
                    break;
                case GetThumbnailPreviewResultCode.FailedInsufficientRights:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.ServerResultReasonDescriptionGetPreview, false, false, id);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets the avatar thumbnail path, including fallback behavior for non-user entities and user avatar thumbnail
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="userId">The user identifier (is required when getting the avatar thumbnail).</param>
        /// <param name="maxThumbWidth">Maximum width of the thumb.</param>
        /// <param name="maxThumbHeight">Maximum height of the thumb.</param>
        /// <param name="useFlatDefaultIcon">if set to <c>true</c> flat icons are retrieved for non user entities, otherwise the normal ones.</param>
        /// <returns>
        /// The path to the thumbnail
        /// </returns>
        public virtual async Task<GetThumbnailPreviewResult> GetAvatarThumbnailAsync(Guid sessionId, Guid userId, int maxThumbWidth, int maxThumbHeight, bool useFlatDefaultIcon)
        {
            // True sends "flat" as the default type and false sends an empty string; the value is
            // passed to the server as is.
            var defaultType = useFlatDefaultIcon ? "flat" : string.Empty;
            // The argument order differs from GetThumbnailPreviewAsync: the size limits come
            // before userId here, followed by the default type.
            var result = AutoMapperWrapper.Mapper.Map<GetThumbnailPreviewResult>(
                await fileTransferWcfClient.GetAvatarThumbnailWithDefaultTypeAsync(sessionId, maxThumbWidth, maxThumbHeight, userId, defaultType));

            var id = string.Empty;
            var sb = new StringBuilder();
            sb.AppendFormat("maxThumbWidth = {0} | ", maxThumbWidth);
            sb.AppendFormat("maxThumbHeight = {0} | ", maxThumbHeight);
            // userId is recorded in the diagnostic string where GetThumbnailPreviewAsync records
            // fileId.
            sb.AppendFormat("userId = {0} | ", userId);
            sb.AppendFormat("result = {0} | ", result);
            id = sb.ToString();

            // The cases match GetThumbnailPreviewAsync code for code, since both return
            // GetThumbnailPreviewResult. Only the description resource differs.
            switch (result.Status)
            {
                case GetThumbnailPreviewResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.ServerResultReasonDescriptionGetAvatarThumbnail, true, false, false, id);
                    break;
                case GetThumbnailPreviewResultCode.UnknownResult:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.ServerResultReasonDescriptionGetAvatarThumbnail, true, false, false, id);
                    break;
                case GetThumbnailPreviewResultCode.Successful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.ServerResultReasonDescriptionGetAvatarThumbnail, id);
                    break;
                case GetThumbnailPreviewResultCode.FailedDatabaseNotReachable:
                    // As in GetThumbnailPreviewAsync, the database failure uses the overload
                    // without a failure-reason resource.
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.ServerResultReasonDescriptionGetAvatarThumbnail, false, LogType.Error, false, false, id);
                    break;
                case GetThumbnailPreviewResultCode.FailedInvalidSessionId:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.ServerResultReasonDescriptionGetAvatarThumbnail, false, id);
                    break;
                case GetThumbnailPreviewResultCode.FailedInsufficientRights:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.ServerResultReasonDescriptionGetAvatarThumbnail, false, false, id);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Get the file
        /// </summary>
        /// <param name="sessionId">Current SessionId</param>
        /// <param name="fileId">File Id</param>
        /// <param name="notifyUserOnNegativeResult">Set to true to notify the user of a negative result</param>
        /// <returns>The path to the file</returns>
        public virtual async Task<GetFileResult> GetFileAsync(Guid sessionId, Guid fileId, bool notifyUserOnNegativeResult)
        {
            // Only fileId travels to the server with the session; the reply is mapped into
            // GetFileResult.
            var result = AutoMapperWrapper.Mapper.Map<GetFileResult>(await fileTransferWcfClient.GetFileAsync(sessionId, fileId));

            var id = string.Empty;
            var sb = new StringBuilder();
            // For example, fileId F and result R give "fileId = F | result = R | ".
            sb.AppendFormat("fileId = {0} | ", fileId);
            sb.AppendFormat("result = {0} | ", result);
            id = sb.ToString();

            // Every case uses the ServerResultReasonDescriptionSetRasterPreview resource.
            // notifyUserOnNegativeResult is forwarded only to the unknown-error, unknown-result
            // and database failure handlers.
            switch (result.Status)
            {
                case GetFileResultCode.UnknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.ServerResultReasonDescriptionSetRasterPreview, notifyUserOnNegativeResult, false, false, id);
                    break;
                case GetFileResultCode.UnknownResult:
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.ServerResultReasonDescriptionSetRasterPreview, notifyUserOnNegativeResult, false, false, id);
                    break;
                case GetFileResultCode.Successful:
                    messageHandler.HandleResultSuccessful(SiEStringResource.ServerResultReasonDescriptionSetRasterPreview, id);
                    break;
                case GetFileResultCode.FailedDatabaseNotReachable:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.ServerResultReasonDescriptionSetRasterPreview, SiEStringResource.ServerResultFailedNoDatabaseConnection, notifyUserOnNegativeResult, true, LogType.Error, false, false, id);
                    break;
                case GetFileResultCode.FailedInvalidSessionId:
                    // Invalid session and insufficient rights take a fixed false, whatever
                    // notifyUserOnNegativeResult is set to.
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.ServerResultReasonDescriptionSetRasterPreview, false, id);
                    break;
                case GetFileResultCode.FailedInsufficientRights:
                    await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.ServerResultReasonDescriptionSetRasterPreview, false, false, id);
                    break;
            }

            // Returned without any status change, since this method has no cancellation token to
            // check.
            return result;
        }
    }
}
