/*
 * Wraps an asynchronous file transfer service client and turns its replies into domain results.
 * Each public method follows the same path: call the service, convert the reply with
 * AutoMapperWrapper.Mapper, build a pipe-separated log text of the inputs and the mapped result,
 * pass that text to the handler for the status, then return the result. The only state is the two
 * injected collaborators, fixed at construction, so calls need no set order. Exceptions from the
 * service call are not caught here and reach the caller. A status not listed in a method's switch
 * gets no handler call and is returned unchanged.
 */
using AutoMapper;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using System;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GetFileResultCode = Evvovik.PortalClient.Domain.Model.Enum.GetFileResultCode;
using GetThumbnailPreviewResultCode = Evvovik.PortalClient.Domain.Model.Enum.GetThumbnailPreviewResultCode;
using GetWorkTicketResultCode = Evvovik.PortalClient.Domain.Model.Enum.GetWorkTicketResultCode;
using PrepareDownloadResultCode = Evvovik.PortalClient.Domain.Model.Enum.PrepareDownloadResultCode;

namespace Evvovik.PortalClient.DataService.Repository
{
    /// <summary>
    /// Implements IFileTransferRepository. All methods are virtual and async, and each returns the
    /// mapped domain result whether or not the status reports success.
    /// </summary>
    public class FileTransferRepository : IFileTransferRepository
    {
        /// <summary>
        /// Service proxy that every method calls first; its reply types are mapped into domain
        /// result types before any status is checked.
        /// </summary>
        private readonly SiIFileTransferAsync fileTransferWcfClient;
        /// <summary>
        /// Receives the outcome of every call: success goes through a synchronous method, every
        /// negative status through an awaited async one.
        /// </summary>
        private readonly IMessageHandler messageHandler;

        #region Construction

        /// <summary>
        /// Stores both dependencies as given, with no null check, so a null argument only fails
        /// when a method first uses it.
        /// </summary>
        public FileTransferRepository(SiIFileTransferAsync fileTransferWcfClient, IMessageHandler messageHandler)
        {
            this.fileTransferWcfClient = fileTransferWcfClient;
            this.messageHandler = messageHandler;
        }

        #endregion

        #region IFileTransferRepository Members

        /// <summary>
        /// Requests a work ticket for an order, converting the domain WorkTicketType to the service
        /// enum before the call.
        /// </summary>
        public virtual async Task<GetWorkTicketResult> GetWorkTicketAsync(Guid sessionId, Guid orderId, WorkTicketType workTicketType)
        {
            // Both directions go through the shared mapper, so a missing enum or result mapping
            // fails here, before anything is logged or handled.
            var wsGetWorkTicketResult = await this.fileTransferWcfClient.GetWorkTicketAsync(sessionId, orderId, AutoMapperWrapper.Mapper.Map<WorkTicketType, wsWorkTicketType>(workTicketType));
            GetWorkTicketResult result = AutoMapperWrapper.Mapper.Map<GetWorkTicketResult>(wsGetWorkTicketResult);

            // For example, this yields "orderId = <guid> | workTicketType = <type> | result =
            // <result text> | ", with a trailing separator that is kept.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("orderId = {0} | ", orderId);
            sb.AppendFormat("workTicketType = {0} | ", workTicketType);
            sb.AppendFormat("result = {0} | ", result);
            var logText = sb.ToString();

            // Every negative status here is handled with notification set to true; only
            // InvalidOrderId adds a specific "no order" message resource.
            switch (result.Status)
            {
                case GetWorkTicketResultCode.GetWorkTicketSuccessful:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.GetWorkTicket, logText);
                    break;
                case GetWorkTicketResultCode.InvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.GetWorkTicket, parameters: logText);
                    break;
                case GetWorkTicketResultCode.InvalidOrderId:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.GetWorkTicket, SiEStringResource.GetWorkTicket_Failed_NoOrder, true, parameters: logText);
                    break;
                case GetWorkTicketResultCode.InsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.GetWorkTicket, parameters: logText);
                    break;
                case GetWorkTicketResultCode.unknownError:
                    await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.GetWorkTicket, true, parameters: logText);
                    break;
                case GetWorkTicketResultCode.unknown:
                    await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.GetWorkTicket, true, parameters: logText);
                    break;
            }

            return result;
        }

        /// <summary>
        /// The cancellation token is not passed to the service; it is only read after the reply
        /// arrives, to choose the notification flag and the final status.
        /// </summary>
        public virtual async Task<PrepareDownloadResult> PrepareDownloadAsync(Guid sessionId, Domain.Model.File file, CancellationToken cancellationToken)
        {
            // Only the file's Uid is sent; the whole file object appears in the log text through
            // its string form.
            var wsPrepareDownloadResult = await this.fileTransferWcfClient.PrepareDownloadAsync(sessionId, file.Uid);
            PrepareDownloadResult result = AutoMapperWrapper.Mapper.Map<PrepareDownloadResult>(wsPrepareDownloadResult);

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("file = {0} | ", file);
            sb.AppendFormat("result = {0} | ", result);
            var logText = sb.ToString();

            switch (result.Status)
            {
                case PrepareDownloadResultCode.PrepareDownloadSuccessful:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.PrepareDownload, logText);
                    break;
                case PrepareDownloadResultCode.PrepareDownloadFailed:
                    // The third argument is false once cancellation is requested, the same
                    // position that GetFileAsync fills with notifyUserOnNegativeResult; the extra
                    // true follows it as in GetFileAsync.
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.PrepareDownload, SiEStringResource.PrepareDownload_Failed_Default, !cancellationToken.IsCancellationRequested, true, parameters: logText);
                    break;
                case PrepareDownloadResultCode.InvalidFileId:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.PrepareDownload, SiEStringResource.PrepareDownload_Failed_FileNotFound, !cancellationToken.IsCancellationRequested, true, parameters: logText);
                    break;
                case PrepareDownloadResultCode.InsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.PrepareDownload, parameters: logText);
                    break;
                case PrepareDownloadResultCode.InvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.PrepareDownload, parameters: logText);
                    break;
                case PrepareDownloadResultCode.unknownError:
                    await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.PrepareDownload, true, parameters: logText);
                    break;
                case PrepareDownloadResultCode.unknown:
                    await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.PrepareDownload, true, parameters: logText);
                    break;
            }

            // If cancellation was triggered, the result is reported as cancelled by the user
            if (cancellationToken.IsCancellationRequested)
            {
                // The handler for the service status has already run, so a cancelled call that the
                // service reported as PrepareDownloadSuccessful is logged as a success first and
                // then returned as UserCancelled.
                this.messageHandler.LogInfo("User cancelled, change result.Status to UserCancelled");
                // This overrides whatever status the service gave, so callers only need to test
                // for UserCancelled to detect cancellation.
                result.Status = PrepareDownloadResultCode.UserCancelled;
            }

            return result;
        }

        /// <summary>
        /// Requests a preview of a file limited to the given width and height; the limits go to the
        /// service unchanged, without any range check here.
        /// </summary>
        public virtual async Task<GetThumbnailPreviewResult> GetThumbnailPreviewAsync(Guid sessionId, Guid fileId, int maxThumbWidth, int maxThumbHeight)
        {
            var wsGetThumbnailPreviewResult = await this.fileTransferWcfClient.GetThumbnailPreviewAsync(sessionId, fileId, maxThumbWidth, maxThumbHeight);
            GetThumbnailPreviewResult result = AutoMapperWrapper.Mapper.Map<GetThumbnailPreviewResult>(wsGetThumbnailPreviewResult);

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("maxThumbWidth = {0} | ", maxThumbWidth);
            sb.AppendFormat("maxThumbHeight = {0} | ", maxThumbHeight);
            sb.AppendFormat("fileId = {0} | ", fileId);
            sb.AppendFormat("result = {0} | ", result);
            var logText = sb.ToString();

            switch (result.Status)
            {
                case GetThumbnailPreviewResultCode.GetThumbnailPreviewSuccessful:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.GetThumbnail, logText);
                    break;
                case GetThumbnailPreviewResultCode.InvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.GetThumbnail, parameters: logText);
                    break;
                case GetThumbnailPreviewResultCode.GetThumbnailPreviewFailed:
                    // Unlike the download case, the failure is reported with only the operation
                    // resource and log text, with no specific message or flag.
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.GetThumbnail, parameters: logText);
                    break;
                case GetThumbnailPreviewResultCode.InsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.GetThumbnail, parameters: logText);
                    break;
                case GetThumbnailPreviewResultCode.unknownError:
                    await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.GetThumbnail, true, parameters: logText);
                    break;
                case GetThumbnailPreviewResultCode.unknown:
                    await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.GetThumbnail, true, parameters: logText);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Same flow and status handling as GetThumbnailPreviewAsync, but targets a user's avatar
        /// and reports under the GetAvatar resource.
        /// </summary>
        public virtual async Task<GetThumbnailPreviewResult> GetAvatarThumbnailAsync(Guid sessionId, Guid userId, int maxThumbWidth, int maxThumbHeight, bool useFlatDefaultIcon)
        {
            // Sends the literal "flat" when the flag is set; otherwise an empty string is sent
            // instead.
            string defaultType = useFlatDefaultIcon ? "flat" : string.Empty;
            // Argument order differs from the file preview call: the size limits come before
            // userId, followed by the default-type string.
            var wsGetThumbnailPreviewResult = await this.fileTransferWcfClient.GetAvatarThumbnailWithDefaultTypeAsync(sessionId, maxThumbWidth, maxThumbHeight, userId, defaultType);
            GetThumbnailPreviewResult result = AutoMapperWrapper.Mapper.Map<GetThumbnailPreviewResult>(wsGetThumbnailPreviewResult);

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("maxThumbWidth = {0} | ", maxThumbWidth);
            sb.AppendFormat("maxThumbHeight = {0} | ", maxThumbHeight);
            sb.AppendFormat("userId = {0} | ", userId);
            sb.AppendFormat("result = {0} | ", result);
            var logText = sb.ToString();

            switch (result.Status)
            {
                case GetThumbnailPreviewResultCode.GetThumbnailPreviewSuccessful:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.GetAvatar, logText);
                    break;
                case GetThumbnailPreviewResultCode.InvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.GetAvatar, parameters: logText);
                    break;
                case GetThumbnailPreviewResultCode.GetThumbnailPreviewFailed:
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.GetAvatar, parameters: logText);
                    break;
                case GetThumbnailPreviewResultCode.InsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.GetAvatar, parameters: logText);
                    break;
                case GetThumbnailPreviewResultCode.unknownError:
                    await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.GetAvatar, true, parameters: logText);
                    break;
                case GetThumbnailPreviewResultCode.unknown:
                    await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.GetAvatar, true, parameters: logText);
                    break;
            }

            return result;
        }
        /// <summary>
        /// The caller decides through notifyUserOnNegativeResult whether failures and unknown
        /// outcomes are reported to the user; InvalidSession and InsufficientPermission are handled
        /// the same way either way.
        /// </summary>
        public virtual async Task<GetFileResult> GetFileAsync(Guid sessionId, Guid fileId, bool notifyUserOnNegativeResult)
        {
            // Fetches the file itself by id in one step, with no preparation call made here.
            var wsGetFileResult = await this.fileTransferWcfClient.GetFileAsync(sessionId, fileId);
            GetFileResult result = AutoMapperWrapper.Mapper.Map<GetFileResult>(wsGetFileResult);

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("fileId = {0} | ", fileId);
            sb.AppendFormat("result = {0} | ", result);
            var logText = sb.ToString();

            switch (result.Status)
            {
                case GetFileResultCode.GetFileSuccessful:
                    this.messageHandler.HandleResultSuccessful(SiEStringResource.GetFile, logText);
                    break;
                case GetFileResultCode.InvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.GetFile, parameters: logText);
                    break;
                case GetFileResultCode.GetFileFailed:
                    // The failure message resource is the default download-failure one shared with
                    // PrepareDownloadAsync, while the operation is reported as GetFile.
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.GetFile, SiEStringResource.PrepareDownload_Failed_Default, notifyUserOnNegativeResult, true, parameters: logText);
                    break;
                case GetFileResultCode.InsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.GetFile, parameters: logText);
                    break;
                case GetFileResultCode.unknownError:
                    // Both unknown outcomes pass the caller's flag, so with
                    // notifyUserOnNegativeResult false they still reach the handler but with that
                    // flag set to false.
                    await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.GetFile, notifyUserOnNegativeResult, parameters: logText);
                    break;
                case GetFileResultCode.unknown:
                    await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.GetFile, notifyUserOnNegativeResult, parameters: logText);
                    break;
            }

            // The result is returned even on failure, so callers must check Status before using
            // any file data it carries.
            return result;
        }

        #endregion
    }
}
