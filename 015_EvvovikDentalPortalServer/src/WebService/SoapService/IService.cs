/*
 * Declares the WCF service contracts for the SOAP endpoint: dashboard operations, file transfer,
 * InfiniDent ordering, Inlab order handling and messaging. Each interface carries
 * [ServiceContract] and each of its methods [OperationContract], so every method becomes a SOAP
 * operation whose parameter names, order and types form the wire message. The file transfer,
 * InfiniDent and Inlab contracts each come as a synchronous interface plus a Task-based one. The
 * Task-based one sets Name to the synchronous interface's name, so both describe a single contract
 * on the wire. Nearly every operation takes a session Guid, and the list operations share one
 * paging, sorting and filtering parameter shape.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    /// <summary>
    /// Service contract for serviceclass 'DashboardApp'.
    /// </summary>
    [ServiceContract]
    public interface SiIDashboardApp
    {
        /// <summary>
        /// The session Guid is the only input this operation receives; no filter or paging
        /// arguments are passed.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.moGetDentistListFromOrdersResult GetDentistListFromOrders(System.Guid sessionId);

        /// <summary>
        /// Same single-argument shape as GetDentistListFromOrders, but it returns a lab list result
        /// instead of a dentist list.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.moGetLabListFromOrdersResult GetLabListFromOrders(System.Guid sessionId);

        /// <summary>
        /// Paged, sorted and filtered order query: state filter list, a count-only switch, page
        /// index and size, an orderBy column string, a direction enum, where-filters and a free
        /// search string. SiIInlabOrder declares an operation with the same name and parameters
        /// that returns wsGetOrderListResult. The two live in separate contracts, so they do not
        /// clash. Parameter names become message element names, so renaming one here breaks
        /// existing clients.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.moGetFlatOrderListResult GetOrderListWithFinder(System.Guid sessionId, List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string searchString);

        /// <summary>
        /// Identical to GetOrderListWithFinder except for the trailing List&lt;int&gt;
        /// rangeOfOrderNumbers, and it returns the same flat order list result type.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.moGetFlatOrderListResult GetOrderListRangeWithFinder(System.Guid sessionId, List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string searchString, List<int> rangeOfOrderNumbers);

        /// <summary>
        /// Single-order counterpart of the flat list result. SiIInlabOrder.GetOrder takes the same
        /// arguments but returns wsGetOrderResult.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.moGetFlatOrderResult GetOrder(System.Guid sessionId, System.Guid orderId);

        /// <summary>
        /// Unlike SiIInlabOrder.DeclineOrder, this takes no comment string. Comments on this
        /// contract go through the separate SaveOrderComment operation.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.moDeclineOrderResult DeclineOrder(System.Guid sessionId, System.Guid orderId);

        /// <summary>
        /// Mirrors DeclineOrder: session and order Guid only, with a mo-prefixed result type
        /// distinct from the Inlab contract's wsAcceptOrderResult.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.moAcceptOrderResult AcceptOrder(System.Guid sessionId, System.Guid orderId);

        /// <summary>
        /// Ties a free comment string to one order Guid. Nothing else about the order is passed.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.moSaveOrderCommentResult SaveOrderComment(System.Guid sessionId, System.Guid orderId, string comment);

        /// <summary>
        /// Same signature as SiIFileTransfer.DownloadFileChunk. Because offset and chunkLength are
        /// long, a request can address positions past int.MaxValue (2,147,483,647); for example,
        /// offset 3,000,000,000 is representable.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsDownloadFileChunkResult DownloadFileChunk(System.Guid sessionId, System.Guid fileId, Evvovik.DentalPortal.Server.Interface.wsFileType requiredFileType, long offset, long chunkLength);

        /// <summary>
        /// Same signature as SiIFileTransfer.PrepareDownload. It takes the file Guid only, with no
        /// offset or length.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsPrepareDownloadResult PrepareDownload(System.Guid sessionId, System.Guid fileId);

        /// <summary>
        /// The thumbnail bounds are plain ints in the order width, height. The same operation
        /// appears with an identical signature in SiIFileTransfer.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetThumbnailPreviewResult GetThumbnailPreview(System.Guid sessionId, System.Guid fileId, int maxThumbWidth, int maxThumbHeight);

        /// <summary>
        /// The signature requires a session Guid alongside the username and password, so a caller
        /// must already hold a session id when logging a user in.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsUserLoginResult UserLogin(System.Guid sessionId, string username, string password);

        /// <summary>
        /// Besides the session it takes apnsToken, a parameter that also appears in
        /// WorkstationLoginMobile.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsUserLogoutResult UserLogout(System.Guid sessionId, string apnsToken);

        /// <summary>
        /// This and WorkstationLoginMobile are the two operations in this contract without a
        /// sessionId. It takes eleven strings describing the application, machine and acquisition
        /// unit.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsDashboardWorkstationLoginResult WorkstationLogin(string applicationName, string applicationVersion, string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress, string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName, string portalClientAssemblyVersion);

        /// <summary>
        /// Returns the same result type as WorkstationLogin but takes fifteen parameters: thirteen
        /// strings and two doubles. Because latitude and longitude are double rather than double?,
        /// a client cannot send them as absent and must always pass numbers.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsDashboardWorkstationLoginResult WorkstationLoginMobile(string webserviceVersion, string applicationName, string applicationVersion, string udId, string deviceType, string systemName, string systemVersion, string deviceName, string connectionInfo, string apnsToken, string apnsSound, double geoLatitude, double geoLongitude, string deviceCulture, string deviceRegion);

        /// <summary>
        /// Takes only the session Guid, unlike UserLogout, which also carries an apnsToken.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsWorkstationLogoutResult WorkstationLogout(System.Guid sessionId);

        /// <summary>
        /// Language and region travel as separate strings, the same split as deviceCulture and
        /// deviceRegion in WorkstationLoginMobile.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsSetSessionCultureResult SetSessionCulture(System.Guid sessionId, string languageCode, string regionCode);

        /// <summary>
        /// The timestamp is a caller-supplied DateTime parameter. Alongside the wsLogType enum, the
        /// entry carries four strings: code, message, data and dataFormat.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsAddLogEntryResult AddLogEntry(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsLogType logType, string code, string message, string data, string dataFormat, System.DateTime timestamp);

        /// <summary>
        /// Takes a token and sound string for the session. The Android variant below has the
        /// identical shape with its own result type.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.moRegisterForApplePushNotificationResult RegisterForApplePushNotification(System.Guid sessionId, string token, string sound);

        /// <summary>
        /// Same parameters as RegisterForApplePushNotification; only the operation name and result
        /// type differ.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.moRegisterForAndroidPushNotificationResult RegisterForAndroidPushNotification(System.Guid sessionId, string token, string sound);

        /// <summary>
        /// Session-only, like GetDentistListFromOrders; its result is a wsGetUrlResult.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetUrlResult GetKeyList(System.Guid sessionId);


    }

    /// <summary>
    /// Service contract for serviceclass 'FileTransfer'.
    /// </summary>
    [ServiceContract]
    public interface SiIFileTransfer
    {
        /// <summary>
        /// The chunk is positioned by offset and closed by lastChunk, with a checksum string per
        /// chunk. With WCF's default text encoding, byte[] is carried as base64, so 3 bytes become
        /// 4 characters. For example, a 1,048,576-byte chunk becomes 1,398,104 characters. Here
        /// offset precedes lastChunk, while the InfiniDent upload operations take lastChunk first.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsUploadFileChunkResult UploadFileChunk(System.Guid sessionId, System.Guid fileId, long offset, bool lastChunk, byte[] chunkData, string chunkChecksum);

        /// <summary>
        /// Identical to SiIDashboardApp.DownloadFileChunk, so a client can read chunks through
        /// either contract with the same arguments.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsDownloadFileChunkResult DownloadFileChunk(System.Guid sessionId, System.Guid fileId, Evvovik.DentalPortal.Server.Interface.wsFileType requiredFileType, long offset, long chunkLength);

        /// <summary>
        /// Addresses the file by a long file number instead of a Guid; all other parameters and the
        /// result type match DownloadFileChunk.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsDownloadFileChunkResult DownloadFileChunkByFileNumber(System.Guid sessionId, long fileNumber, Evvovik.DentalPortal.Server.Interface.wsFileType requiredFileType, long offset, long chunkLength);

        /// <summary>
        /// Adds a trailing int sortOrder to DownloadFileChunkByFileNumber, the same extra argument
        /// PrepareDownloadWithSortOrder adds to PrepareDownload.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsDownloadFileChunkResult DownloadFileChunkByFileNumberWithSortOrder(System.Guid sessionId, long fileNumber, Evvovik.DentalPortal.Server.Interface.wsFileType requiredFileType, long offset, long chunkLength, int sortOrder);

        /// <summary>
        /// Guid-addressed file lookup. GetFileByFileNumber returns the same wsGetFileResult for a
        /// numeric file reference.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetFileResult GetFile(System.Guid sessionId, System.Guid fileId);

        /// <summary>
        /// Number-addressed twin of GetFile, with the same result type.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetFileResult GetFileByFileNumber(System.Guid sessionId, long fileNumber);

        /// <summary>
        /// Selects a ticket for an order through the wsWorkTicketType enum rather than through a
        /// file id.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetWorkTicketResult GetWorkTicket(System.Guid sessionId, System.Guid orderId, Evvovik.DentalPortal.Server.Interface.wsWorkTicketType workTicketType);

        /// <summary>
        /// Takes a long file number and returns a wsGetFileGuidResult. It bridges the two ways
        /// files are addressed in this contract: Guid fileId and long fileNumber.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetFileGuidResult GetFileGuid(System.Guid sessionId, long fileNumber);

        /// <summary>
        /// Same signature as the dashboard contract's PrepareDownload.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsPrepareDownloadResult PrepareDownload(System.Guid sessionId, System.Guid fileId);

        /// <summary>
        /// PrepareDownload with an extra trailing int sortOrder.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsPrepareDownloadResult PrepareDownloadWithSortOrder(System.Guid sessionId, System.Guid fileId, int sortOrder);

        /// <summary>
        /// Same signature as the dashboard contract's GetThumbnailPreview.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetThumbnailPreviewResult GetThumbnailPreview(System.Guid sessionId, System.Guid fileId, int maxThumbWidth, int maxThumbHeight);

        /// <summary>
        /// The size bounds come before userId here, whereas GetThumbnailPreview puts the fileId
        /// before the sizes. Positional callers must follow each order.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetThumbnailPreviewResult GetAvatarThumbnail(System.Guid sessionId, int maxThumbWidth, int maxThumbHeight, System.Guid userId);

        /// <summary>
        /// GetAvatarThumbnail with a trailing defaultType string and the same result type.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetThumbnailPreviewResult GetAvatarThumbnailWithDefaultType(System.Guid sessionId, int maxThumbWidth, int maxThumbHeight, System.Guid userId, string defaultType);


    }

    /// <summary>
    /// Service contract for serviceclass 'FileTransfer' (Asynchronous).
    /// </summary>
    [ServiceContract(Name = "SiIFileTransfer")]
    public interface SiIFileTransferAsync
    {
        /// <summary>
        /// For a Task-returning method, WCF drops the Async suffix when naming the operation, so
        /// this maps to UploadFileChunk. Combined with Name = "SiIFileTransfer", this interface
        /// describes the same contract as the synchronous one. Every parameter list here must stay
        /// identical to its synchronous counterpart, or the message shapes stop matching.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsUploadFileChunkResult> UploadFileChunkAsync(System.Guid sessionId, System.Guid fileId, long offset, bool lastChunk, byte[] chunkData, string chunkChecksum);

        /// <summary>
        /// Maps to DownloadFileChunk; the parameters match it one for one.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsDownloadFileChunkResult> DownloadFileChunkAsync(System.Guid sessionId, System.Guid fileId, Evvovik.DentalPortal.Server.Interface.wsFileType requiredFileType, long offset, long chunkLength);

        /// <summary>
        /// Maps to DownloadFileChunkByFileNumber.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsDownloadFileChunkResult> DownloadFileChunkByFileNumberAsync(System.Guid sessionId, long fileNumber, Evvovik.DentalPortal.Server.Interface.wsFileType requiredFileType, long offset, long chunkLength);

        /// <summary>
        /// Maps to DownloadFileChunkByFileNumberWithSortOrder, including the trailing sortOrder.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsDownloadFileChunkResult> DownloadFileChunkByFileNumberWithSortOrderAsync(System.Guid sessionId, long fileNumber, Evvovik.DentalPortal.Server.Interface.wsFileType requiredFileType, long offset, long chunkLength, int sortOrder);

        /// <summary>
        /// Maps to GetFile.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsGetFileResult> GetFileAsync(System.Guid sessionId, System.Guid fileId);

        /// <summary>
        /// Maps to GetFileByFileNumber.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsGetFileResult> GetFileByFileNumberAsync(System.Guid sessionId, long fileNumber);

        /// <summary>
        /// Maps to GetWorkTicket.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsGetWorkTicketResult> GetWorkTicketAsync(System.Guid sessionId, System.Guid orderId, Evvovik.DentalPortal.Server.Interface.wsWorkTicketType workTicketType);

        /// <summary>
        /// Maps to GetFileGuid.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsGetFileGuidResult> GetFileGuidAsync(System.Guid sessionId, long fileNumber);

        /// <summary>
        /// Maps to PrepareDownload.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsPrepareDownloadResult> PrepareDownloadAsync(System.Guid sessionId, System.Guid fileId);

        /// <summary>
        /// Maps to PrepareDownloadWithSortOrder.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsPrepareDownloadResult> PrepareDownloadWithSortOrderAsync(System.Guid sessionId, System.Guid fileId, int sortOrder);

        /// <summary>
        /// Maps to GetThumbnailPreview.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsGetThumbnailPreviewResult> GetThumbnailPreviewAsync(System.Guid sessionId, System.Guid fileId, int maxThumbWidth, int maxThumbHeight);

        /// <summary>
        /// Maps to GetAvatarThumbnail, keeping userId after the size bounds.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsGetThumbnailPreviewResult> GetAvatarThumbnailAsync(System.Guid sessionId, int maxThumbWidth, int maxThumbHeight, System.Guid userId);

        /// <summary>
        /// Maps to GetAvatarThumbnailWithDefaultType.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsGetThumbnailPreviewResult> GetAvatarThumbnailWithDefaultTypeAsync(System.Guid sessionId, int maxThumbWidth, int maxThumbHeight, System.Guid userId, string defaultType);


    }

    /// <summary>
    /// Service contract for serviceclass 'InfiniDentService'.
    /// </summary>
    [ServiceContract]
    public interface SiIInfiniDentService
    {
        /// <summary>
        /// Takes the same five parameters as UploadInfiniDentModel: order Guid, model type enum,
        /// material enum and comment. It is a separate operation with its own result type.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsCreateInfiniDentOrderResult CreateInfiniDentOrder(System.Guid sessionId, System.Guid orderId, Evvovik.DentalPortal.Server.Interface.wsInfiniDentModelType modelType, Evvovik.DentalPortal.Server.Interface.wsInfiniDentModelMaterial modelMaterial, string comment);

        /// <summary>
        /// Chunks are keyed by order Guid, not by a file Guid. Each call carries both a per-chunk
        /// checksum and a whole-file checksum. Here lastChunk comes before offset, the reverse of
        /// SiIFileTransfer.UploadFileChunk.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsUploadInfiniDentFileChunkResult UploadInfiniDentFileChunk(System.Guid sessionId, System.Guid orderId, bool lastChunk, long offset, byte[] chunkData, string chunkChecksum, string fileChecksum);

        /// <summary>
        /// UploadInfiniDentFileChunk with a trailing uploadedFilename; the result type is the same.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsUploadInfiniDentFileChunkResult UploadInfiniDentFileChunkWithFilename(System.Guid sessionId, System.Guid orderId, bool lastChunk, long offset, byte[] chunkData, string chunkChecksum, string fileChecksum, string uploadedFilename);

        /// <summary>
        /// Same parameter list as CreateInfiniDentOrder, but it returns
        /// wsUploadInfiniDentModelResult.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsUploadInfiniDentModelResult UploadInfiniDentModel(System.Guid sessionId, System.Guid orderId, Evvovik.DentalPortal.Server.Interface.wsInfiniDentModelType modelType, Evvovik.DentalPortal.Server.Interface.wsInfiniDentModelMaterial modelMaterial, string comment);

        /// <summary>
        /// The operation name spells Infinident with a lowercase d while the types use InfiniDent.
        /// SOAP operation names are case-sensitive, so clients must use this exact spelling.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetInfiniDentPortalUrlResult GetInfinidentPortalUrl(System.Guid sessionId);

        /// <summary>
        /// Session-only, like GetInfinidentPortalUrl, and shares its lowercase-d operation name
        /// spelling.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetInfiniDentRegistrationUrlResult GetInfinidentRegistrationUrl(System.Guid sessionId);

        /// <summary>
        /// Besides the session, it takes a lab user Guid and a username and password pair.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsCheckInfiniDentLoginDataResult CheckInfiniDentLoginData(System.Guid sessionId, System.Guid labUserId, string username, string password);


    }

    /// <summary>
    /// Service contract for serviceclass 'InfiniDentService' (Asynchronous).
    /// </summary>
    [ServiceContract(Name = "SiIInfiniDentService")]
    public interface SiIInfiniDentServiceAsync
    {
        /// <summary>
        /// Task form of CreateInfiniDentOrder. With the Async suffix dropped and Name =
        /// "SiIInfiniDentService", it maps to the same operation.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsCreateInfiniDentOrderResult> CreateInfiniDentOrderAsync(System.Guid sessionId, System.Guid orderId, Evvovik.DentalPortal.Server.Interface.wsInfiniDentModelType modelType, Evvovik.DentalPortal.Server.Interface.wsInfiniDentModelMaterial modelMaterial, string comment);

        /// <summary>
        /// Maps to UploadInfiniDentFileChunk, keeping lastChunk before offset.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsUploadInfiniDentFileChunkResult> UploadInfiniDentFileChunkAsync(System.Guid sessionId, System.Guid orderId, bool lastChunk, long offset, byte[] chunkData, string chunkChecksum, string fileChecksum);

        /// <summary>
        /// Maps to UploadInfiniDentFileChunkWithFilename.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsUploadInfiniDentFileChunkResult> UploadInfiniDentFileChunkWithFilenameAsync(System.Guid sessionId, System.Guid orderId, bool lastChunk, long offset, byte[] chunkData, string chunkChecksum, string fileChecksum, string uploadedFilename);

        /// <summary>
        /// Maps to UploadInfiniDentModel.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsUploadInfiniDentModelResult> UploadInfiniDentModelAsync(System.Guid sessionId, System.Guid orderId, Evvovik.DentalPortal.Server.Interface.wsInfiniDentModelType modelType, Evvovik.DentalPortal.Server.Interface.wsInfiniDentModelMaterial modelMaterial, string comment);

        /// <summary>
        /// Maps to GetInfinidentPortalUrl. The lowercase-d spelling must stay in step with the
        /// synchronous name.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsGetInfiniDentPortalUrlResult> GetInfinidentPortalUrlAsync(System.Guid sessionId);

        /// <summary>
        /// Maps to GetInfinidentRegistrationUrl.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsGetInfiniDentRegistrationUrlResult> GetInfinidentRegistrationUrlAsync(System.Guid sessionId);

        /// <summary>
        /// Maps to CheckInfiniDentLoginData.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsCheckInfiniDentLoginDataResult> CheckInfiniDentLoginDataAsync(System.Guid sessionId, System.Guid labUserId, string username, string password);


    }

    /// <summary>
    /// Service contract for serviceclass 'InlabOrder'.
    /// </summary>
    [ServiceContract]
    public interface SiIInlabOrder
    {
        /// <summary>
        /// Uses the shared paging shape without a search string. GetOrderListWithFinder is the same
        /// call plus a trailing searchString.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetOrderListResult GetOrderList(System.Guid sessionId, List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter);

        /// <summary>
        /// GetOrderList plus a trailing searchString, returning the same wsGetOrderListResult.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetOrderListResult GetOrderListWithFinder(System.Guid sessionId, List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string searchString);

        /// <summary>
        /// Guid-addressed order lookup. GetOrderByOrderNumber returns the same result type for a
        /// long order number.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetOrderResult GetOrder(System.Guid sessionId, System.Guid orderId);

        /// <summary>
        /// Number-addressed twin of GetOrder.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetOrderResult GetOrderByOrderNumber(System.Guid sessionId, long orderNumber);

        /// <summary>
        /// The dentist is requested through an order Guid, not a dentist id.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetDentistResult GetDentist(System.Guid sessionId, System.Guid orderId);

        /// <summary>
        /// Keyed by order Guid, like GetDentist and GetAdditionalFiles.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetDentalCaseFileResult GetDentalCaseFile(System.Guid sessionId, System.Guid orderId);

        /// <summary>
        /// Keyed by order Guid, returning a wsGetAdditionalFilesResult.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetAdditionalFilesResult GetAdditionalFiles(System.Guid sessionId, System.Guid orderId);


        /// <summary>
        /// Unlike the dashboard AcceptOrder, this takes a comment string and returns the
        /// ws-prefixed result type.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsAcceptOrderResult AcceptOrder(System.Guid sessionId, System.Guid orderId, string comment);

        /// <summary>
        /// Takes a comment like AcceptOrder here; the dashboard DeclineOrder has no comment
        /// parameter.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsDeclineOrderResult DeclineOrder(System.Guid sessionId, System.Guid orderId, string comment);

       
    }

    /// <summary>
    /// Service contract for serviceclass 'InlabOrder' (Asynchronous).
    /// </summary>
    [ServiceContract(Name = "SiIInlabOrder")]
    public interface SiIInlabOrderAsync
    {
        /// <summary>
        /// Task form of GetOrderList. Name = "SiIInlabOrder" plus the dropped Async suffix map it
        /// to the synchronous operation.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsGetOrderListResult> GetOrderListAsync(System.Guid sessionId, List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter);

        /// <summary>
        /// Maps to GetOrderListWithFinder.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsGetOrderListResult> GetOrderListWithFinderAsync(System.Guid sessionId, List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string searchString);

        /// <summary>
        /// Maps to GetOrder.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsGetOrderResult> GetOrderAsync(System.Guid sessionId, System.Guid orderId);

        /// <summary>
        /// Maps to GetOrderByOrderNumber.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsGetOrderResult> GetOrderByOrderNumberAsync(System.Guid sessionId, long orderNumber);

        /// <summary>
        /// Maps to GetDentist.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsGetDentistResult> GetDentistAsync(System.Guid sessionId, System.Guid orderId);

        /// <summary>
        /// Maps to GetDentalCaseFile.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsGetDentalCaseFileResult> GetDentalCaseFileAsync(System.Guid sessionId, System.Guid orderId);

        /// <summary>
        /// Maps to GetAdditionalFiles.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsGetAdditionalFilesResult> GetAdditionalFilesAsync(System.Guid sessionId, System.Guid orderId);

        /// <summary>
        /// Maps to AcceptOrder, including the comment.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsAcceptOrderResult> AcceptOrderAsync(System.Guid sessionId, System.Guid orderId, string comment);


        /// <summary>
        /// Maps to DeclineOrder, including the comment.
        /// </summary>
        [OperationContract]
        Task<Evvovik.DentalPortal.Server.Interface.wsDeclineOrderResult> DeclineOrderAsync(System.Guid sessionId, System.Guid orderId, string comment);


    }

    /// <summary>
    /// Service contract for serviceclass 'Message'.
    /// </summary>
    [ServiceContract]
    public interface SiIMessage
    {
        /// <summary>
        /// Uses the shared paging, sorting and where-filter shape, but with no state filter list
        /// and no search string.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetChatOrdersResult GetChatHistory(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter);


        /// <summary>
        /// Get user informations.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetMessagingUserResult GetMessagingUser(System.Guid userId, System.Guid sessionId);

        /// <summary>
        /// Get message content.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetMessageResult GetMessage(System.Guid messageId, System.Guid sessionId);

        /// <summary>
        /// Add File to Message
        /// </summary>
        /// <param name="messageId">Message Unique Identification</param>
        /// <param name="fileName">File Name (with extension)</param>
        /// <param name="filePath">File relative path (with file name)</param>
        /// <param name="fileSize">File Size in bytes</param>
        /// <param name="fileDate">File Date (date last modified)</param>
        /// <param name="checksum">File CRC 32 (0 if no CRC needed, or not support).</param>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsAddFileResult AddMessageFile(System.Guid sessionId, System.Guid messageId, string fileName, string filePath, long fileSize, System.DateTime fileDate, string checksum);


        /// <summary>
        /// Add File to Message
        /// </summary>
        /// <param name="fileName">File Name (with extension)</param>
        /// <param name="filePath">File relative path (with file name)</param>
        /// <param name="fileSize">File Size in bytes</param>
        /// <param name="fileDate">File Date (date last modified)</param>
        /// <param name="checksum">File CRC 32 (0 if no CRC needed, or not support).</param>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsAddFileResult AddMessageFileWithOrderReference(System.Guid sessionId, string fileName, string filePath, long fileSize, System.DateTime fileDate, string checksum, System.Guid orderId);


        /// <summary>
        /// Get chat of an order.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetChatResult GetChatByOrder(System.Guid orderId, System.Guid sessionId);


        /// <summary>
        /// Get Dentist chats
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetChatOrdersResult GetDentistChats(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter);


        /// <summary>
        /// In this contract, GetMessagingUser, GetMessage, GetChatByOrder, GetChat and the chat
        /// subscribe and unsubscribe calls put the session Guid last, while the others put it
        /// first. Positional callers must follow each signature.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetChatResult GetChat(System.Guid chatId, System.Guid sessionId);

        /// <summary>
        /// Subscribe user to chat
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsSubscribeUserToChatResult SubscribeUserToChat(System.Guid userUid, System.Guid chatUid, System.Guid sessionId);

        /// <summary>
        /// Unsubscribe user from chat
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsUnsubscribeUserFromChatResult UnsubscribeUserFromChat(System.Guid userUid, System.Guid chatUid, System.Guid sessionId);
        /// <summary>
        /// Subscribe customer to chat
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsSubscribeCustomerToChatResult SubscribeCustomerToChat(System.Guid customerId, System.Guid chatUid, System.Guid sessionId);


        /// <summary>
        /// Uses the same paging shape as GetChatHistory but returns a chat message list result, not
        /// a chat orders result.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetChatMessageListResult GetNotificationList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter);

        /// <summary>
        /// The boolean comes before the chat Guid.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsSetChatHistoryResult SetChatHistory(System.Guid sessionId, bool isInHistory, System.Guid chatId);

        /// <summary>
        /// Takes only the count-only switch; unlike the other chat lists, it has no paging, sorting
        /// or filter arguments.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetChatsWithUnreadMessagesResult GetChatsWithUnreadMessages(System.Guid sessionId, bool onlyTotalCount);

        /// <summary>
        /// Takes a nickname string for the session, with no user Guid.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsSetNicknameResult SetNickname(System.Guid sessionId, string nickname);

        /// <summary>
        /// Get unread messages.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetUnreadMessagesResult GetUnreadMessages(System.Guid sessionId, bool onlyTotalCount);

        /// <summary>
        /// Get chats where user is a lab
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetChatOrdersResult GetLabChats(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter);

        /// <summary>
        /// get user chats
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetChatOrdersResult GetCurrentUserChats(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter);

        /// <summary>
        /// Marks one chat by Guid for the session; the result type is wsSetChatReadStateResult.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsSetChatReadStateResult SetUserHasSeenChat(System.Guid sessionId, System.Guid chatId);
        /// <summary>
        /// Get Customer's online state
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetOnlineStateResult GetCustomerOnlineState(System.Guid sessionId, System.Guid customerId);

        /// <summary>
        /// Send Message.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsSendMessageResult SendMessage(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsChatMessage message, System.Guid clientIdentificationId);


        /// <summary>
        /// Unsubscribe.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsUnsubscriptionResult Unsubscribe(System.Guid sessionId, System.Guid clientId);

        /// <summary>
        /// Takes a message Guid, as AddMessageFile does, and returns the same wsSendMessageResult
        /// as SendMessage. Its session Guid comes second, after the message Guid.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsSendMessageResult SendFileMessage(System.Guid messageId, System.Guid sessionId, System.Guid clientIdentificationId);

        /// <summary>
        /// Set Customer's online state
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsSetOnlineStateResult SetOnlineState(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsOnlineStates onlineState);
        

    }

}
