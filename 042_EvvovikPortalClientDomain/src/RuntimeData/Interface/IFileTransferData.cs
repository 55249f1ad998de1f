namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Media.Imaging;
    using Evvovik.PortalClient.Domain.Model;
    using Evvovik.PortalClient.Domain.Model.Enum;
    using Evvovik.PortalClient.Domain.Model.Results;

    /// <summary>
    /// Server calls return result objects with codes. The Download and Get thumbnail methods
    /// instead return an image or nothing.
    /// </summary>
    public interface IFileTransferData
    {
        /// <summary>
        /// Cleans up the temporary files according to the given value
        /// </summary>
        /// <param name="additionalFilesExpirationDuration">The time in minutes after which the temporary file is deleted</param>
        void CleanUpTemporaryFiles(int additionalFilesExpirationDuration);

        /// <summary>
        /// Requests a GetWorkTicket instance while passing on both parameters for pdf file generation as well as xps.
        /// </summary>
        /// <param name="orderId"><see cref="Guid" /> id of the order you want to request the workticket for.</param>
        /// <param name="workTicketType">Possible types are XPS and PDF (<see cref="WorkTicketType" />)</param>
        /// <returns><see cref="GetWorkTicketResult" /> result</returns>
        Task<GetWorkTicketResult> GetWorkTicketAsync(Guid orderId, WorkTicketType workTicketType);

        /// <summary>
        /// This method calls the prepare download method of the central server. If file is existing in the server's cache, cached file informations are returned.
        /// If not, the file has to be processed before set as ready for download<br />
        /// <b>This method will not call the slave computers process method!</b>
        /// </summary>
        /// <param name="file"><see cref="Model.File" /> You can extract the <see cref="Model.File.FileId" /> for which you want to request a download for.</param>
        /// <param name="cancellationToken">Use this token in order to cancel further download operations.</param>
        /// <returns><see cref="PrepareDownloadResult" /> result</returns>
        Task<PrepareDownloadResult> PrepareDownloadAsync(Model.File file, CancellationToken cancellationToken);

        /// <summary>
        /// Requests a thumbnail image from the portal server as base64 encoded string. If method succeeds <see cref="Model.Enum.GetThumbnailPreviewResultCode.GetThumbnailPreviewSuccessful"/>
        /// is returned within GetThumbnailPreviewResult.ReturnCode.<br />
        /// In this case the image is stored in GetThumbnailPreview.ThumbnailPreview. Otherwise the ReturnCode enum gives you an idea why the method failed.
        /// </summary>
        /// <param name="fileId">unique identifier of the attachment to read </param>
        /// <param name="maxThumbWidth">maximum width of the thumbnail to return</param>
        /// <param name="maxThumbHeight">maximum height of the thumbnail to return</param>
        /// <returns><see cref="GetThumbnailPreviewResult" /> result</returns>
        Task<GetThumbnailPreviewResult> GetThumbnailPreviewAsync(Guid fileId, int maxThumbWidth, int maxThumbHeight);

        /// <summary>
        /// Requests a thumbnail image from the portal server as base64 encoded string. If method succeeds <see cref="Model.Enum.GetThumbnailPreviewResultCode.GetThumbnailPreviewSuccessful"/> 
        /// is returned within GetThumbnailPreviewResult. <br />
        /// In this case the image is stored in GetThumbnailPreview.ThumbnailPreview. Otherwise the ReturnCode enum gives you an idea why the method failed.
        /// </summary>
        /// <param name="userId">unique identifier of the user/avatar image to read </param>
        /// <param name="maxThumbWidth">maximum width of the thumbnail to return</param>
        /// <param name="maxThumbHeight">maximum height of the thumbnail to return</param>
        /// <param name="useFlatDefaultIcon">Use this parameter if you want to request the default colored image for non existing avatar images.</param>
        /// <returns><see cref="GetThumbnailPreviewResult" /> result</returns>
        Task<GetThumbnailPreviewResult> GetAvatarThumbnailAsync(Guid userId, int maxThumbWidth, int maxThumbHeight, bool useFlatDefaultIcon);

        /// <summary>
        /// Requests a GetFile instance. Therefore a portal session is needed. You can extract the file id from OrderAttachment instances which hold file id information accordingly.
        /// </summary>
        /// <param name="fileId"><see cref="Guid" /> id of the file you want to request.</param>
        /// <param name="notifyUserOnNegativeResult">show message box when called and result is negative</param>
        /// <returns><see cref="GetFileResult" /> result</returns>
        Task<GetFileResult> GetFileAsync(Guid fileId, bool notifyUserOnNegativeResult = true);

        /// <summary>
        /// Returns a list, so several files can be added at once.
        /// </summary>
        List<Model.File> CreateAdditionalFiles();
        Model.File CreateAdditionalChatFile();
        Model.File CreateInfiniDentFile();

        /// <summary>
        /// Shows the work ticket of the given order.
        /// </summary>
        /// <param name="order">the order for which will be shown the work ticket</param>
        Task ShowWorkticket(Order order);

        /// <summary>
        /// Adds an additional file to the order.
        /// </summary>
        /// <param name="order">the order</param>
        /// <param name="file">the file to add</param>
        /// <returns>the result of the operation</returns>
        Task<AddFileResult> AddAdditionalFileAsync(Order order, Model.File file);

        /// <summary>
        /// Unlike AddAdditionalFileAsync, it takes no file, so the case file is derived from the
        /// order.
        /// </summary>
        Task<AddFileResult> AddDentalCaseFileAsync(Order order);

        /// <summary>
        /// Downloads the thumbnail preview of the file given as argument.
        /// </summary>
        /// <param name="file">the file to generate a preview for</param>
        /// <param name="maxThumbWidth">maximum thumbnail preview width</param>
        /// <param name="maxThumbHeight">maximum thumbnail preview height</param>
        Task<BitmapImage> DownloadThumbnailPreviewAsync(Model.File file, int maxThumbWidth, int maxThumbHeight);

        /// <summary>
        /// Downloads the thumbnail preview of the file given as argument.
        /// </summary>
        /// <param name="file">the file to generate a preview for</param>
        /// <param name="maxThumbnailWidth">maximum thumbnail preview width</param>
        /// <param name="maxThumbnailHeight">maximum thumbnail preview height</param>
        void GetFileThumbnail(Model.File file, int maxThumbnailWidth, int maxThumbnailHeight);

        /// <summary>
        /// Returns void, so callers cannot await it or see its outcome, unlike
        /// DownloadThumbnailPreviewAsync.
        /// </summary>
        void DownloadThumbnailPreview(Model.File file, int maxThumbWidth, int maxThumbHeight);
        /// <summary>
        /// The size limits work as in GetAvatarThumbnailAsync. The flag picks the default image
        /// when the user has no avatar.
        /// </summary>
        Task<BitmapImage> DownloadAvatarThumbnailAsync(Guid userId, int maxThumbWidth, int maxThumbHeight, bool useFlatDefaultIcon);
    }
}
