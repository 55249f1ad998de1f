/*
 * Declares a WCF service contract of task-returning order operations, published under the contract
 * name SiICerecConnectOrder instead of the interface's own name. Every operation takes a session
 * Guid first. Operations on a single order then take that order's Guid, so one order Guid threads
 * through the restoration, file, patient and cart calls. Results come back as ws-prefixed result
 * types, except the plain bool of FunctionEnabledAsync. Parameter names and order become the
 * element names and order of the SOAP messages, so renaming or reordering a parameter changes what
 * callers must send.
 */
using Evvovik.DentalPortal.Server.Interface;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    /// <summary>
    /// The explicit Name fixes the contract name WCF exposes, so the interface's Async suffix does
    /// not appear in it and any interface declared with the same Name describes the same wire
    /// contract.
    /// </summary>
    [ServiceContract(Name = "SiICerecConnectOrder")]
    public interface SiICerecConnectOrderAsync
    {
        /// <summary>
        /// WCF drops the Async suffix from the names of Task-returning operations, so this one is
        /// exposed as CreateOrderWithScanningInfo, and likewise for every method below.
        /// </summary>
        [OperationContract]
        Task<wsCreateOrderResult> CreateOrderWithScanningInfoAsync(Guid sessionId, wsScanMode scanMode);

        [OperationContract]
        Task<wsCreateOrderResult> CreateOrderAsync(Guid SessionId);

        /// <summary>
        /// Material and shade are given as free strings here, with guide and color sent separately
        /// for both the final and the stump shade; the Proxy variants below identify material class
        /// and shades by Guid instead.
        /// </summary>
        [OperationContract]
        Task<wsAddRestorationResult> AddRestorationAsync(Guid sessionId, Guid orderId, List<wsRestorationElement> restorationElements, string restorationType, string material, string materialClass, string materialCompany, string finalShadeGuide, string finalShadeColor, string stumpShadeGuide, string stumpShadeColor);

        /// <summary>
        /// Takes the same parameters in the same order as AddRestorationAsync, plus one trailing
        /// metaInfo string, so the two messages differ only in that last element.
        /// </summary>
        [OperationContract]
        Task<wsAddRestorationResult> AddRestorationWithMetaInfoAsync(Guid sessionId, Guid orderId, List<wsRestorationElement> restorationElements, string restorationType, string material, string materialClass, string materialCompany, string finalShadeGuide, string finalShadeColor, string stumpShadeGuide, string stumpShadeColor, string metaInfo);

        [OperationContract]
        Task<wsAddRestorationResult> ProxyAddRestorationAsync(Guid sessionId, Guid orderId, List<wsRestorationElement> restorationElements, string restorationType, Guid materialClassUid, Guid finalShadeUid, Guid stumpShadeUid);

        /// <summary>
        /// Unlike ProxyAddRestorationAsync, it also takes the Guid of the restoration being
        /// replaced and returns a replace-specific result type.
        /// </summary>
        [OperationContract]
        Task<wsReplaceRestorationResult> ProxyReplaceRestorationAsync(Guid sessionId, Guid orderId, Guid restorationId, List<wsRestorationElement> restorationElements, string restorationType, Guid materialClassUid, Guid finalShadeUid, Guid stumpShadeUid);

        /// <summary>
        /// AddAdditionalFileAsync and AddDentalCaseFileAsync have identical parameters and are told
        /// apart only by the operation called. The file is described by name, path, size, date and
        /// checksum rather than sent as content.
        /// </summary>
        [OperationContract]
        Task<wsAddFileResult> AddAdditionalFileAsync(Guid sessionId, Guid orderId, string fileName, string filePath, long fileSize, DateTime fileDate, string checksum);

        [OperationContract]
        Task<wsRemoveRestorationResult> RemoveRestorationAsync(Guid sessionId, Guid orderId, Guid restorationId);

        [OperationContract]
        Task<wsRemoveFileResult> RemoveAdditionalFileAsync(Guid sessionId, Guid orderId, Guid fileId);

        [OperationContract]
        Task<wsRemoveFileResult> RemoveDentalCaseFileAsync(Guid sessionId, Guid orderId, Guid fileId);

        /// <summary>
        /// The proxy form lacks the dentalCaseFileId, patientNumber and patientInternalId that
        /// AddOrderToCartAsync carries; gender is a single char in all cart and update operations.
        /// </summary>
        [OperationContract]
        Task<wsAddOrderToCartResult> ProxyAddOrderToCartAsync(Guid sessionId, Guid orderId, Guid labId, DateTime returnDate, bool returnTimeIsMandatory, string instruction, string firstName, string lastName, char gender, DateTime dateOfBirth, string insurance);

        /// <summary>
        /// The patient name parameters here are patientFirstName and patientLastName, unlike
        /// firstName and lastName in ProxyAddOrderToCartAsync, so their SOAP element names differ
        /// between the two messages.
        /// </summary>
        [OperationContract]
        Task<wsUpdateOrderResult> ProxyUpdateOrderAsync(Guid sessionId, Guid orderId, Guid labId, DateTime returnDate, bool returnTimeIsMandatory, string instruction, string patientFirstName, string patientLastName, char gender, DateTime dateOfBirth, string insurance);

        [OperationContract]
        Task<wsAddOrderToCartResult> AddOrderToCartAsync(Guid sessionId, Guid orderId, Guid dentalCaseFileId, Guid labId, DateTime returnDate, bool returnTimeIsMandatory, string instruction, string patientNumber, string firstName, string lastName, string patientInternalId, char gender, DateTime dateOfBirth, string insurance);

        /// <summary>
        /// Takes the same parameters as AddOrderToCartAsync without the dentalCaseFileId.
        /// </summary>
        [OperationContract]
        Task<wsUpdateOrderResult> UpdateOrderAsync(Guid sessionId, Guid orderId, Guid labId, DateTime returnDate, bool returnTimeIsMandatory, string instruction, string patientNumber, string firstName, string lastName, string patientInternalId, char gender, DateTime dateOfBirth, string insurance);

        [OperationContract]
        Task<wsAddFileResult> AddDentalCaseFileAsync(Guid sessionId, Guid orderId, string fileName, string filePath, long fileSize, DateTime fileDate, string checksum);

        [OperationContract]
        Task<wsAddImageCatalogsResult> AddImageCatalogsAsync(Guid sessionId, Guid orderId, List<wsImageCatalog> imageCatalogs);

        [OperationContract]
        Task<wsRemoveOrderFromCartResult> RemoveOrderFromCartAsync(Guid sessionId, Guid orderId);

        /// <summary>
        /// onlyTotalCount, pageIndex and resultsPerPage shape the paging. orderBy is a free string
        /// with its direction passed separately, and whereFilter is a list of filter entries.
        /// </summary>
        [OperationContract]
        Task<wsGetCartResult> GetCartAsync(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter);

        /// <summary>
        /// Each WithFinder variant repeats its base operation's parameters and appends a single
        /// searchString, both here and for the order lists.
        /// </summary>
        [OperationContract]
        Task<wsGetCartResult> GetCartWithFinderAsync(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, string searchString);

        /// <summary>
        /// Order lists take a list of order states ahead of the same paging, sorting and filter
        /// parameters as the cart queries.
        /// </summary>
        [OperationContract]
        Task<wsGetOrderListResult> GetOrderListAsync(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter);

        [OperationContract]
        Task<wsGetOrderListResult> GetOrderListWithFinderAsync(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, string searchString);

        [OperationContract]
        Task<wsGetOrderResult> GetOrderAsync(Guid sessionId, Guid orderId);

        /// <summary>
        /// Both submit operations take a username and password in addition to the session Guid. The
        /// selected-orders form adds a list of order Guids.
        /// </summary>
        [OperationContract]
        Task<wsSubmitCartResult> SubmitCartAsync(Guid sessionId, string username, string password);

        [OperationContract]
        Task<wsSubmitCartResult> SubmitSelectedOrdersFromCartAsync(Guid sessionId, string username, string password, List<Guid> selectedOrders);

        [OperationContract]
        Task<wsGetOrderIdResult> GetOrderIdAsync(Guid sessionId);

        /// <summary>
        /// Unlike the Guid-based operations, this one and SetDentalCaseFileAsync address orders,
        /// and files, by long numbers.
        /// </summary>
        [OperationContract]
        Task<wsGetOrderGuidResult> GetOrderGuidAsync(Guid sessionId, long orderNumber);

        [OperationContract]
        Task<wsSetDentalCaseFileResult> SetDentalCaseFileAsync(Guid sessionId, long orderNumber, long fileNumber);

        [OperationContract]
        Task<wsGetAllMaterialClassesResult> GetAllMaterialClassesAsync(Guid sessionId);

        [OperationContract]
        Task<wsGetAllShadesResult> GetAllShadesAsync(Guid sessionId);

        [OperationContract]
        Task<wsSetPatientResult> SetPatientAsync(Guid sessionId, Guid orderId, string patientFirstName, string patientLastName);

        [OperationContract]
        Task<wsGetOrdersInCartCountResult> GetOrdersInCartCountAsync(Guid sessionId);

        [OperationContract]
        Task<wsGetFavoriteLabsSelectListResult> GetFavoriteLabsSelectListAsync(Guid sessionId);

        /// <summary>
        /// Returns the same result type as GetFavoriteLabsSelectListAsync and adds a labIdentifier
        /// string.
        /// </summary>
        [OperationContract]
        Task<wsGetFavoriteLabsSelectListResult> GetOrthoLabsSelectListAsync(Guid sessionId, string labIdentifier);

        /// <summary>
        /// This is the only operation returning a bare bool rather than a ws result type;
        /// functionName is a free string.
        /// </summary>
        [OperationContract]
        Task<bool> FunctionEnabledAsync(Guid sessionId, string functionName);
        [OperationContract]
        Task<wsGetLabIconResult> GetLabIconAsync(Guid sessionId, Guid labId);
    }
}
