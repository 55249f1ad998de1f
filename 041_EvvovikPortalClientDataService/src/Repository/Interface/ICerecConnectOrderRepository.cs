using System;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.DataService.Repository.Interface
{
    /// <summary>
    /// Contract for building a lab order and sending it through the cart. Every call takes the
    /// session id of a logged-in session. After the order exists, its order id ties together
    /// restorations, additional files, dental case files, image catalogs and cart entries. Optional
    /// dates are nullable, and patient gender is a single char. Both file-adding calls send name,
    /// path, size, date and checksum, and the additional-file result says whether the client must
    /// start the upload itself. Removing a file can optionally show server errors to the user.
    /// SubmitSelectedOrdersFromCartAsync submits only the order ids passed in, not the whole cart.
    /// Only creating an order, adding restorations and loading favorite receivers can be cancelled.
    /// </summary>
    public interface ICerecConnectOrderRepository
    {

    /// <summary>
    /// Create order.
    /// </summary>
    /// <param name="sessionId">session id used for user identification</param>
    /// <param name="scanMode">Scan mode</param>
    /// <param name="ct">Cancellation token</param>
    Task<CreateOrderResult> CreateOrderAsync(Guid sessionId, ScanMode scanMode, CancellationToken ct = default);

    /// <summary>
    /// Add a restoration to the order.
    /// </summary>
    /// <param name="sessionId">session id used for user identification</param>
    /// <param name="orderId">Order id for which the restoration should be added to</param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>Response <see cref="AddRestorationResult"/></returns>
    Task<AddRestorationResult> AddRestorationAsync(Guid sessionId, Guid orderId, RestorationElement[] restorationElements, string restorationType,
                                                   string material, string materialClass, string materialCompany, string finalShadeGuide,
                                                   string finalShadeColor, string stumpShadeGuide, string stumpShadeColor, string metaInfo, CancellationToken ct = default);

    /// <summary>
    /// Add a file to the order
    /// </summary>
    /// <param name="sessionId">session id used for user identification</param>
    /// <param name="orderId">Order id for which the restoration should be added to</param>
    /// <param name="fileName">Name of the file</param>
    /// <param name="filePath">File path</param>
    /// <param name="fileSize">Size of the file</param>
    /// <param name="fileDate">Date of the file</param>
    /// <param name="checksum">Checksum of the file</param>
    /// <returns>Returns if file upload is to be initiated by client</returns>
    Task<AddFileResult> AddAdditionalFileAsync(Guid sessionId, Guid orderId, string fileName, string filePath,
                                               Int64 fileSize, DateTime fileDate, string checksum);


    /// <summary>
    /// Remove a file from the order
    /// </summary>
    /// <param name="sessionId">session id used for user identification</param>
    /// <param name="orderId">Order id for which the restoration should be added to</param>
    /// <param name="fileId">File identifier</param>
    /// <param name="showMessageOnErrors">if true show error messages</param>
    /// <returns>Response <see cref="RemoveFileResult"/></returns>
    Task<RemoveFileResult> RemoveAdditionalFileAsync(Guid sessionId, Guid orderId, Guid fileId, bool showMessageOnErrors);

    /// <summary>
    /// Adds an order to the shopping cart
    /// </summary>
    /// <param name="sessionId">session id used for user identification</param>
    /// <param name="orderId">order id</param>
    /// <param name="dentalCaseFileId">dental case file</param>
    /// <param name="receiverId">receiver id </param>
    /// <param name="returnDate">Optional return date</param>
    /// <param name="returnTimeIsMandatory">Indicated whether return time is mandatory</param>
    /// <param name="instruction">Optional return instructions</param>
    /// <param name="patientNumber">Optional patient number</param>
    /// <param name="firstName">Optional patient first name</param>
    /// <param name="lastName">Optional patient last name</param>
    /// <param name="patientInternalId">Optional patient internal ID</param>
    /// <param name="gender">Optional patient gender</param>
    /// <param name="dateOfBirth">Optional date of birth</param>
    /// <param name="insurance">Optional insurance</param>
    /// <returns>Response <see cref="AddOrderToCartResult"/></returns>
    Task<AddOrderToCartResult> AddOrderToCartAsync(Guid sessionId, Guid orderId, Guid dentalCaseFileId, Guid receiverId,
                                                   DateTime? returnDate, bool returnTimeIsMandatory, string instruction,
                                                   string patientNumber, string firstName, string lastName, string patientInternalId,
                                                   char gender, DateTime? dateOfBirth, string insurance);

    /// <summary>
    /// Updates an order.
    /// </summary>
    /// <param name="sessionId">session id used for user identification</param>
    /// <param name="orderId">order id</param>
    /// <param name="receiverId">receiver id</param>
    /// <param name="returnDate">Optional return date</param>
    /// <param name="returnTimeIsMandatory">Indicated whether return time is mandatory</param>
    /// <param name="instruction">Optional return instructions</param>
    /// <param name="patientNumber">Optional patient number</param>
    /// <param name="firstName">Optional patient first name</param>
    /// <param name="lastName">Optional patient last name</param>
    /// <param name="patientInternalId">Optional patient internal ID</param>
    /// <param name="gender">Optional patient gender</param>
    /// <param name="dateOfBirth">Optional date of birth</param>
    /// <param name="insurance">Optional insurance</param>
    /// <returns>Response <see cref="UpdateOrderResult"/></returns>
    Task<UpdateOrderResult> UpdateOrderAsync(Guid sessionId, Guid orderId, Guid receiverId,
                                             DateTime? returnDate, bool returnTimeIsMandatory, string instruction,
                                             string patientNumber, string firstName, string lastName, string patientInternalId,
                                             char gender, DateTime? dateOfBirth, string insurance);

    /// <summary>
    /// Add a file to the dental case file
    /// </summary>
    /// <param name="sessionId">Session id used for user identification</param
    /// <param name="orderId">Order id for which the restoration should be added to</param>
    /// <param name="fileName">Name of the file</param>
    /// <param name="filePath">File path</param>
    /// <param name="fileSize">Size of the file</param>
    /// <param name="fileDate">Date of the file</param>
    /// <param name="checksum">Checksum of the file</param>
    /// <returns>Response <see cref="AddFileResult"/></returns>
    Task<AddFileResult> AddDentalCaseFileAsync(Guid sessionId, Guid orderId, string fileName, string filePath,
                                               Int64 fileSize, DateTime fileDate, string checksum);

    /// <summary>
    /// removes an order from the shopping cart
    /// </summary>
    /// <param name="sessionId">session id used for user identification</param>
    /// <param name="orderId">order id</param>
    /// <returns>Response <see cref="RemoveOrderFromCartResult"/></returns>
    Task<RemoveOrderFromCartResult> RemoveOrderFromCartAsync(Guid sessionId, Guid orderId);

    /// <summary>
    /// Gets details of an order
    /// </summary>
    /// <param name="sessionId">session id used for user identification</param>
    /// <param name="orderId">order id</param>
    /// <returns>Response <see cref="GetOrderResult"/></returns>
    Task<GetOrderResult> GetOrderAsync(Guid sessionId, string baseAddress, Guid orderId);

    /// <summary>
    /// Gets the icon of a dental laboratory or the default icon if no icon has been uploaded
    /// </summary>
    /// <param name="sessionId">session id used for user identification</param>
    /// <param name="baseAddress">Server address </param>
    /// <param name="receiverId">dental laboratory id</param>
    /// <param name="useFlatIcon">Use flat icon if set to true</param>
    /// <returns>Response <see cref="GetReceiverIconResult"/></returns>
    Task<GetReceiverIconResult> GetReceiverIconAsync(Guid sessionId, string baseAddress, Guid receiverId, bool useFlatIcon);

    /// <summary>
    /// Submits all selected cart orders without entering the account password
    /// </summary>
    /// <param name="sessionId">Id of authentication session</param>
    /// <param name="username">User name</param>
    /// <param name="password">User password</param>
    /// <param name="selectedOrders">Array of order ids selected for submit</param>
    /// <returns>Response <see cref="SubmitCartResult"/></returns>
    Task<SubmitCartResult> SubmitSelectedOrdersFromCartAsync(Guid sessionId, string username, string password, Guid[] selectedOrders);

    /// <summary>
    /// Gets a according select list with all favorite receiver
    /// </summary>
    /// <param name="sessionId">session id used for user identification</param>
    /// <param name="baseAddress">Server address</param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>Response <see cref="GetFavoriteReceiversSelectListResult"/></returns>
    Task<GetFavoriteReceiversSelectListResult> GetFavoriteReceiversSelectListAsync(Guid sessionId, string baseAddress, CancellationToken ct = default);


    /// <summary>
    /// Add a image catalogs to the order
    /// </summary>
    /// <param name="sessionId">session id used for user identification</param>
    /// <param name="orderId">Order id for which the catalog should be added to</param>
    /// <param name="imageCatalogs">file describing the catalog data</param>
    Task<AddImageCatalogsResult> AddImageCatalogsAsync(Guid sessionId, Guid orderId, ImageCatalog[] imageCatalogs);

    /// <summary>
    /// Returns a bare Boolean, unlike the result objects of the other calls. A failed validation
    /// therefore carries no detail beyond false or an exception.
    /// </summary>
    Task<Boolean> ValidateOrderForPartnerAsync(Guid sessionId, Guid orderId, string partnerName, string baseAddress);
    }
}
