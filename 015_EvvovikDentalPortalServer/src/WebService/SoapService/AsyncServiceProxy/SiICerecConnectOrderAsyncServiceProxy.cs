/*
 * Forwards order, restoration, file, cart and lab-lookup calls of SiICerecConnectOrderAsync to a
 * remote service through a WCF channel inherited from ClientBase. Each method passes its arguments
 * through in the same positional order to the same-named operation on Channel and returns its task
 * without awaiting it. As a result, all validation, paging and state changes happen on the
 * service. Every operation takes the session id as its first argument, and most order-level calls
 * also take an order Guid naming the order they act on. One channel serves all calls on an
 * instance, so a faulted channel means creating a new proxy.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy
{
    /// <summary>
    /// All contract members are implemented by delegation; the constructors only choose how
    /// ClientBase locates the endpoint.
    /// </summary>
    public class SiICerecConnectOrderAsyncServiceProxy : ClientBase<SiICerecConnectOrderAsync>, SiICerecConnectOrderAsync
    {
        /// <summary>
        /// Default endpoint from configuration; the overloads below pick a named endpoint, a named
        /// endpoint with an overridden address, or a binding and address built in code.
        /// </summary>
        public SiICerecConnectOrderAsyncServiceProxy()
        {
        }

        public SiICerecConnectOrderAsyncServiceProxy(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public SiICerecConnectOrderAsyncServiceProxy(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiICerecConnectOrderAsyncServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Reads no configuration file; binding and address fully define the client.
        /// </summary>
        public SiICerecConnectOrderAsyncServiceProxy(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// One of two order-creation calls, both returning wsCreateOrderResult; this one also sends
        /// a wsScanMode.
        /// </summary>
        public Task<wsCreateOrderResult> CreateOrderWithScanningInfoAsync(System.Guid sessionId, wsScanMode scanMode)
        {
            return Channel.CreateOrderWithScanningInfoAsync(sessionId, scanMode);
        }

        public Task<wsCreateOrderResult> CreateOrderAsync(System.Guid sessionId)
        {
            return Channel.CreateOrderAsync(sessionId);
        }

        /// <summary>
        /// Material and shades are given here as name strings. Eight consecutive strings follow the
        /// element list, so their order must match the contract exactly or the wrong values are
        /// sent.
        /// </summary>
        public Task<wsAddRestorationResult> AddRestorationAsync(System.Guid sessionId, System.Guid orderId, List<wsRestorationElement> restorationElements,
            string restorationType, string material, string materialClass, string materialCompany, string finalShadeGuide, string finalShadeColor,
            string stumpShadeGuide, string stumpShadeColor)
        {
            return Channel.AddRestorationAsync(sessionId, orderId, restorationElements, restorationType, material, materialClass, materialCompany,
                finalShadeGuide, finalShadeColor, stumpShadeGuide, stumpShadeColor);
        }

        /// <summary>
        /// Same as AddRestorationAsync plus a trailing metaInfo string.
        /// </summary>
        public Task<wsAddRestorationResult> AddRestorationWithMetaInfoAsync(
            System.Guid sessionId, System.Guid orderId, List<wsRestorationElement> restorationElements,
            string restorationType, string material, string materialClass, string materialCompany,
            string finalShadeGuide, string finalShadeColor, string stumpShadeGuide, string stumpShadeColor, string metaInfo)
        {
            return Channel.AddRestorationWithMetaInfoAsync(sessionId, orderId, restorationElements, restorationType, material, materialClass,
                materialCompany, finalShadeGuide, finalShadeColor, stumpShadeGuide, stumpShadeColor, metaInfo);
        }

        /// <summary>
        /// Identifies the material class and both shades by Guid instead of by the name strings
        /// used in AddRestorationAsync.
        /// </summary>
        public Task<wsAddRestorationResult> ProxyAddRestorationAsync(System.Guid sessionId, System.Guid orderId,
            List<wsRestorationElement> restorationElements,
            string restorationType, System.Guid materialClassUid, System.Guid finalShadeUid, System.Guid stumpShadeUid)
        {
            return Channel.ProxyAddRestorationAsync(sessionId, orderId, restorationElements, restorationType, materialClassUid, finalShadeUid, stumpShadeUid);
        }

        /// <summary>
        /// Like ProxyAddRestorationAsync but also names the restorationId to replace, and returns
        /// wsReplaceRestorationResult.
        /// </summary>
        public Task<wsReplaceRestorationResult> ProxyReplaceRestorationAsync(System.Guid sessionId, System.Guid orderId, System.Guid restorationId,
            List<wsRestorationElement> restorationElements,
            string restorationType, System.Guid materialClassUid, System.Guid finalShadeUid, System.Guid stumpShadeUid)
        {
            return Channel.ProxyReplaceRestorationAsync(sessionId, orderId, restorationId, restorationElements, restorationType,
                materialClassUid, finalShadeUid, stumpShadeUid);
        }

        /// <summary>
        /// fileSize, fileDate and checksum are sent as the caller supplies them; nothing here reads
        /// the file at filePath. AddDentalCaseFileAsync has the same signature and result type and
        /// differs only in the operation called.
        /// </summary>
        public Task<wsAddFileResult> AddAdditionalFileAsync(System.Guid sessionId, System.Guid orderId, string fileName, string filePath, long fileSize,
            System.DateTime fileDate, string checksum)
        {
            return Channel.AddAdditionalFileAsync(sessionId, orderId, fileName, filePath, fileSize, fileDate, checksum);
        }

        public Task<wsRemoveRestorationResult> RemoveRestorationAsync(System.Guid sessionId, System.Guid orderId, System.Guid restorationId)
        {
            return Channel.RemoveRestorationAsync(sessionId, orderId, restorationId);
        }

        /// <summary>
        /// RemoveAdditionalFileAsync and RemoveDentalCaseFileAsync share a signature and differ
        /// only in the server operation they reach.
        /// </summary>
        public Task<wsRemoveFileResult> RemoveAdditionalFileAsync(System.Guid sessionId, System.Guid orderId, System.Guid fileId)
        {
            return Channel.RemoveAdditionalFileAsync(sessionId, orderId, fileId);
        }

        public Task<wsRemoveFileResult> RemoveDentalCaseFileAsync(System.Guid sessionId, System.Guid orderId, System.Guid fileId)
        {
            return Channel.RemoveDentalCaseFileAsync(sessionId, orderId, fileId);
        }

        /// <summary>
        /// The proxy variant carries patient names, gender as a single char, date of birth and
        /// insurance. It lacks the dentalCaseFileId, patientNumber and patientInternalId that
        /// AddOrderToCartAsync adds.
        /// </summary>
        public Task<wsAddOrderToCartResult> ProxyAddOrderToCartAsync(System.Guid sessionId, System.Guid orderId, System.Guid labId,
            System.DateTime returnDate, bool returnTimeIsMandatory, string instruction, string firstName, string lastName,
            char gender, System.DateTime dateOfBirth, string insurance)
        {
            return Channel.ProxyAddOrderToCartAsync(sessionId, orderId, labId, returnDate, returnTimeIsMandatory, instruction, firstName, lastName, gender, dateOfBirth, insurance);
        }

        /// <summary>
        /// Takes the same arguments as ProxyAddOrderToCartAsync but returns wsUpdateOrderResult.
        /// </summary>
        public Task<wsUpdateOrderResult> ProxyUpdateOrderAsync(System.Guid sessionId, System.Guid orderId, System.Guid labId, System.DateTime returnDate,
            bool returnTimeIsMandatory, string instruction, string patientFirstName, string patientLastName, char gender, System.DateTime dateOfBirth,
            string insurance)
        {
            return Channel.ProxyUpdateOrderAsync(sessionId, orderId, labId, returnDate, returnTimeIsMandatory, instruction, patientFirstName, patientLastName,
                gender, dateOfBirth, insurance);
        }

        /// <summary>
        /// Fourteen positional arguments, including four adjacent strings (patientNumber,
        /// firstName, lastName, patientInternalId) that compile in any order, so transposing them
        /// silently sends wrong data.
        /// </summary>
        public Task<wsAddOrderToCartResult> AddOrderToCartAsync(
            System.Guid sessionId, System.Guid orderId, System.Guid dentalCaseFileId, System.Guid labId, System.DateTime returnDate,
            bool returnTimeIsMandatory, string instruction, string patientNumber, string firstName, string lastName, string patientInternalId, char gender,
            System.DateTime dateOfBirth, string insurance)
        {
            return Channel.AddOrderToCartAsync(sessionId, orderId, dentalCaseFileId, labId, returnDate, returnTimeIsMandatory, instruction, patientNumber,
                firstName, lastName, patientInternalId, gender, dateOfBirth, insurance);
        }

        /// <summary>
        /// Matches AddOrderToCartAsync without dentalCaseFileId, thirteen arguments in all.
        /// </summary>
        public Task<wsUpdateOrderResult> UpdateOrderAsync(
            System.Guid sessionId, System.Guid orderId, System.Guid labId, System.DateTime returnDate,
            bool returnTimeIsMandatory, string instruction, string patientNumber, string firstName, string lastName, string patientInternalId,
            char gender, System.DateTime dateOfBirth, string insurance)
        {
            return Channel.UpdateOrderAsync(sessionId, orderId, labId, returnDate, returnTimeIsMandatory, instruction, patientNumber, firstName, lastName, patientInternalId, gender, dateOfBirth, insurance);
        }

        public Task<wsAddFileResult> AddDentalCaseFileAsync(System.Guid sessionId, System.Guid orderId, string fileName, string filePath, long fileSize,
            System.DateTime fileDate, string checksum)
        {
            return Channel.AddDentalCaseFileAsync(sessionId, orderId, fileName, filePath, fileSize, fileDate, checksum);
        }

        public Task<wsRemoveOrderFromCartResult> RemoveOrderFromCartAsync(System.Guid sessionId, System.Guid orderId)
        {
            return Channel.RemoveOrderFromCartAsync(sessionId, orderId);
        }

        /// <summary>
        /// Paging, sorting and filter values go through untouched; how pages are counted and what
        /// onlyTotalCount omits from the result is decided by the service. GetCartWithFinderAsync
        /// adds only a trailing searchString.
        /// </summary>
        public Task<wsGetCartResult> GetCartAsync(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy,
            wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return Channel.GetCartAsync(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        public Task<wsGetCartResult> GetCartWithFinderAsync(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, string searchString)
        {
            return Channel.GetCartWithFinderAsync(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchString);
        }

        /// <summary>
        /// Same paging arguments as GetCartAsync, preceded by a list of wsOrderState values; the
        /// WithFinder variant again appends searchString.
        /// </summary>
        public Task<wsGetOrderListResult> GetOrderListAsync(System.Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex,
            int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return Channel.GetOrderListAsync(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        public Task<wsGetOrderListResult> GetOrderListWithFinderAsync(
            System.Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage,
            string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, string searchString)
        {
            return Channel.GetOrderListWithFinderAsync(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection,
                whereFilter, searchString);
        }

        public Task<wsGetOrderResult> GetOrderAsync(System.Guid sessionId, System.Guid orderId)
        {
            return Channel.GetOrderAsync(sessionId, orderId);
        }

        /// <summary>
        /// Sends username and password again alongside the session id;
        /// SubmitSelectedOrdersFromCartAsync additionally passes a list of order Guids.
        /// </summary>
        public Task<wsSubmitCartResult> SubmitCartAsync(System.Guid sessionId, string username, string password)
        {
            return Channel.SubmitCartAsync(sessionId, username, password);
        }

        public Task<wsSubmitCartResult> SubmitSelectedOrdersFromCartAsync(System.Guid sessionId, string username, string password, List<System.Guid> selectedOrders)
        {
            return Channel.SubmitSelectedOrdersFromCartAsync(sessionId, username, password, selectedOrders);
        }

        public Task<wsGetOrderIdResult> GetOrderIdAsync(System.Guid sessionId)
        {
            return Channel.GetOrderIdAsync(sessionId);
        }

        /// <summary>
        /// Looks up by a long order number rather than a Guid, and SetDentalCaseFileAsync likewise
        /// addresses order and file by long numbers.
        /// </summary>
        public Task<wsGetOrderGuidResult> GetOrderGuidAsync(System.Guid sessionId, long orderNumber)
        {
            return Channel.GetOrderGuidAsync(sessionId, orderNumber);
        }

        public Task<wsSetDentalCaseFileResult> SetDentalCaseFileAsync(System.Guid sessionId, long orderNumber, long fileNumber)
        {
            return Channel.SetDentalCaseFileAsync(sessionId, orderNumber, fileNumber);
        }

        public Task<wsGetAllMaterialClassesResult> GetAllMaterialClassesAsync(System.Guid sessionId)
        {
            return Channel.GetAllMaterialClassesAsync(sessionId);
        }

        public Task<wsGetAllShadesResult> GetAllShadesAsync(System.Guid sessionId)
        {
            return Channel.GetAllShadesAsync(sessionId);
        }

        public Task<wsSetPatientResult> SetPatientAsync(System.Guid sessionId, System.Guid orderId, string patientFirstName, string patientLastName)
        {
            return Channel.SetPatientAsync(sessionId, orderId, patientFirstName, patientLastName);
        }

        public Task<wsGetOrdersInCartCountResult> GetOrdersInCartCountAsync(System.Guid sessionId)
        {
            return Channel.GetOrdersInCartCountAsync(sessionId);
        }

        public Task<wsGetFavoriteLabsSelectListResult> GetFavoriteLabsSelectListAsync(System.Guid sessionId)
        {
            return Channel.GetFavoriteLabsSelectListAsync(sessionId);
        }

        /// <summary>
        /// Returns the same result type as GetFavoriteLabsSelectListAsync but takes an extra
        /// labIdentifier.
        /// </summary>
        public Task<wsGetFavoriteLabsSelectListResult> GetOrthoLabsSelectListAsync(System.Guid sessionId, string labIdentifier)
        {
            return Channel.GetOrthoLabsSelectListAsync(sessionId, labIdentifier);
        }

        /// <summary>
        /// The only operation returning a bare bool instead of a ws result object, so its result
        /// carries no separate status or error details.
        /// </summary>
        public Task<bool> FunctionEnabledAsync(System.Guid sessionId, string functionName)
        {
            return Channel.FunctionEnabledAsync(sessionId, functionName);
        }

        public Task<wsGetLabIconResult> GetLabIconAsync(System.Guid sessionId, System.Guid labId)
        {
            return Channel.GetLabIconAsync(sessionId, labId);
        }

        /// <summary>
        /// The whole list of image catalogs goes in a single call for one order.
        /// </summary>
        public Task<wsAddImageCatalogsResult> AddImageCatalogsAsync(System.Guid sessionId, System.Guid orderId, List<wsImageCatalog> imageCatalogs)
        {
            return Channel.AddImageCatalogsAsync(sessionId, orderId, imageCatalogs);
        }
    }
}
