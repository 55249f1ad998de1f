/*
 * Declares the WCF service contract for building and submitting dental orders. A client creates an
 * order, then refers to it by orderId to attach restorations, additional files, dental case files
 * and image catalogs. It then places the order in a cart with lab, return-date and patient data
 * and submits the cart with a username and password. The contract also offers paged cart and
 * order-list queries and lookups for material classes, shades, labs, and numeric order and file
 * numbers. Each operation takes a session Guid first, and each returns a ws*Result type except
 * FunctionEnabled, which returns a bool.
 */
using System;
using System.ServiceModel;
using wsScanMode = Evvovik.DentalPortal.Server.Interface.wsScanMode;
using wsRestorationElement = Evvovik.DentalPortal.Server.Interface.wsRestorationElement;
using wsCreateOrderResult = Evvovik.DentalPortal.Server.Interface.wsCreateOrderResult;
using wsAddRestorationResult = Evvovik.DentalPortal.Server.Interface.wsAddRestorationResult;
using wsAddFileResult = Evvovik.DentalPortal.Server.Interface.wsAddFileResult;
using wsRemoveRestorationResult = Evvovik.DentalPortal.Server.Interface.wsRemoveRestorationResult;
using wsRemoveFileResult = Evvovik.DentalPortal.Server.Interface.wsRemoveFileResult;
using wsAddOrderToCartResult = Evvovik.DentalPortal.Server.Interface.wsAddOrderToCartResult;
using wsUpdateOrderResult = Evvovik.DentalPortal.Server.Interface.wsUpdateOrderResult;
using wsAddImageCatalogsResult = Evvovik.DentalPortal.Server.Interface.wsAddImageCatalogsResult;
using wsRemoveOrderFromCartResult = Evvovik.DentalPortal.Server.Interface.wsRemoveOrderFromCartResult;
using wsGetCartResult = Evvovik.DentalPortal.Server.Interface.wsGetCartResult;
using wsGetOrderListResult = Evvovik.DentalPortal.Server.Interface.wsGetOrderListResult;
using wsGetOrderResult = Evvovik.DentalPortal.Server.Interface.wsGetOrderResult;
using wsOrderState = Evvovik.DentalPortal.Server.Interface.wsOrderState;
using wsSortDirection = Evvovik.DentalPortal.Server.Interface.wsSortDirection;
using wsWhereFilter = Evvovik.DentalPortal.Server.Interface.wsWhereFilter;
using wsSubmitCartResult = Evvovik.DentalPortal.Server.Interface.wsSubmitCartResult;
using wsGetOrderIdResult = Evvovik.DentalPortal.Server.Interface.wsGetOrderIdResult;
using wsGetOrderGuidResult = Evvovik.DentalPortal.Server.Interface.wsGetOrderGuidResult;
using wsSetDentalCaseFileResult = Evvovik.DentalPortal.Server.Interface.wsSetDentalCaseFileResult;
using wsGetAllMaterialClassesResult = Evvovik.DentalPortal.Server.Interface.wsGetAllMaterialClassesResult;
using wsGetAllShadesResult = Evvovik.DentalPortal.Server.Interface.wsGetAllShadesResult;
using wsSetPatientResult = Evvovik.DentalPortal.Server.Interface.wsSetPatientResult;
using wsGetOrdersInCartCountResult = Evvovik.DentalPortal.Server.Interface.wsGetOrdersInCartCountResult;
using wsGetFavoriteLabsSelectListResult = Evvovik.DentalPortal.Server.Interface.wsGetFavoriteLabsSelectListResult;
using wsGetLabIconResult = Evvovik.DentalPortal.Server.Interface.wsGetLabIconResult;

using wsReplaceRestorationResult = Evvovik.DentalPortal.Server.Interface.wsReplaceRestorationResult;
using System.Collections.Generic;
using wsImageCatalog = Evvovik.DentalPortal.Server.Interface.wsImageCatalog;

namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    /// <summary>
    /// ServiceContract has no Name here, so the contract is published under the interface name
    /// SiICerecConnectOrder, and renaming the interface changes the contract that clients bind to.
    /// </summary>
    [ServiceContract]
    public interface SiICerecConnectOrder
    {
        #region CreateOrderWithScanningInfo

        /// <summary>
        /// This is CreateOrder with an added wsScanMode. WCF does not allow two operations with the
        /// same name in one contract, so each variant in this interface needs its own method name.
        /// </summary>
        [OperationContract]
        wsCreateOrderResult CreateOrderWithScanningInfo(Guid sessionId, wsScanMode scanMode);

        #endregion

        #region CreateOrder

        /// <summary>
        /// The parameter is spelled SessionId here while the other operations use sessionId.
        /// Parameter names become element names in the SOAP message, so changing this casing would
        /// change what callers must send.
        /// </summary>
        [OperationContract]
        wsCreateOrderResult CreateOrder(Guid SessionId);

        #endregion

        #region AddRestoration

        /// <summary>
        /// Material, material class, company and both shades are passed as free strings, with each
        /// shade given as a guide plus a color, alongside the list of restoration elements for the
        /// order named by orderId.
        /// </summary>
        [OperationContract]
        wsAddRestorationResult AddRestoration(Guid sessionId, Guid orderId,
            List<wsRestorationElement> restorationElements, string restorationType, string material,
            string materialClass, string materialCompany, string finalShadeGuide, string finalShadeColor,
            string stumpShadeGuide, string stumpShadeColor);

        #endregion

        #region AddRestoration

        /// <summary>
        /// Takes the same parameters as AddRestoration plus a trailing metaInfo string, published
        /// under a separate operation name so AddRestoration keeps its message shape.
        /// </summary>
        [OperationContract]
        wsAddRestorationResult AddRestorationWithMetaInfo(Guid sessionId, Guid orderId,
            List<wsRestorationElement> restorationElements, string restorationType, string material,
            string materialClass, string materialCompany, string finalShadeGuide, string finalShadeColor,
            string stumpShadeGuide, string stumpShadeColor, string metaInfo);

        #endregion

        #region ProxyAddRestoration

        /// <summary>
        /// Unlike AddRestoration, the material class and both shades are given as Guid identifiers
        /// instead of strings, and there is no material or company argument.
        /// </summary>
        [OperationContract]
        wsAddRestorationResult ProxyAddRestoration(Guid sessionId, Guid orderId,
                                                   List<wsRestorationElement> restorationElements, string restorationType,
                                                   Guid materialClassUid, Guid finalShadeUid, Guid stumpShadeUid);

        #endregion

        #region ProxyReplaceRestoration

        /// <summary>
        /// Takes the same Guid-based arguments as ProxyAddRestoration plus the restorationId of the
        /// entry being replaced.
        /// </summary>
        [OperationContract]
        wsReplaceRestorationResult ProxyReplaceRestoration(Guid sessionId, Guid orderId, Guid restorationId,
                                                           List<wsRestorationElement> restorationElements, string restorationType,
                                                           Guid materialClassUid, Guid finalShadeUid, Guid stumpShadeUid);

        #endregion

        #region AddAdditionalFile

        /// <summary>
        /// Sends only file metadata, not the file contents: a name, a path, a size as a long, a
        /// date and a checksum string.
        /// </summary>
        [OperationContract]
        wsAddFileResult AddAdditionalFile(Guid sessionId, Guid orderId, string fileName, string filePath, long fileSize,
            DateTime fileDate, string checksum);

        #endregion

        #region RemoveRestoration

        [OperationContract]
        wsRemoveRestorationResult RemoveRestoration(Guid sessionId, Guid orderId, Guid restorationId);

        #endregion

        #region RemoveAdditionalFile

        [OperationContract]
        wsRemoveFileResult RemoveAdditionalFile(Guid sessionId, Guid orderId, Guid fileId);

        #endregion

        #region RemoveDentalCaseFile

        /// <summary>
        /// Shares wsRemoveFileResult with RemoveAdditionalFile, and both identify the file by
        /// orderId plus fileId.
        /// </summary>
        [OperationContract]
        wsRemoveFileResult RemoveDentalCaseFile(Guid sessionId, Guid orderId, Guid fileId);

        #endregion

        #region ProxyAddOrderToCart

        /// <summary>
        /// Compared with AddOrderToCart, this variant has no dentalCaseFileId, patientNumber or
        /// patientInternalId. It keeps the lab, return date, mandatory-return flag, instruction,
        /// and patient name, gender, birth date and insurance.
        /// </summary>
        [OperationContract]
        wsAddOrderToCartResult ProxyAddOrderToCart(Guid sessionId, Guid orderId, Guid labId, DateTime returnDate, bool returnTimeIsMandatory, string instruction, string firstName, string lastName,
            char gender, DateTime dateOfBirth, string insurance);

        #endregion

        #region ProxyUpdateOrder

        /// <summary>
        /// Carries the same fields as ProxyAddOrderToCart, but the names are patientFirstName and
        /// patientLastName, which appear as different SOAP element names from that operation's
        /// firstName and lastName.
        /// </summary>
        [OperationContract]
        wsUpdateOrderResult ProxyUpdateOrder(Guid sessionId, Guid orderId, Guid labId, DateTime returnDate, bool returnTimeIsMandatory, string instruction, string patientFirstName,
            string patientLastName, char gender, DateTime dateOfBirth, string insurance);

        #endregion

        #region AddOrderToCart

        /// <summary>
        /// returnDate and dateOfBirth are non-nullable DateTime values, so every call must supply
        /// both, and gender is a single char.
        /// </summary>
        [OperationContract]
        wsAddOrderToCartResult AddOrderToCart(Guid sessionId, Guid orderId, Guid dentalCaseFileId, Guid labId, DateTime returnDate, bool returnTimeIsMandatory,
            string instruction, string patientNumber, string firstName, string lastName,
            string patientInternalId, char gender, DateTime dateOfBirth, string insurance);

        #endregion

        #region UpdateOrder

        /// <summary>
        /// Matches AddOrderToCart's lab, return and patient fields but has no dentalCaseFileId
        /// parameter.
        /// </summary>
        [OperationContract]
        wsUpdateOrderResult UpdateOrder(Guid sessionId, Guid orderId, Guid labId, DateTime returnDate, bool returnTimeIsMandatory,
                                        string instruction, string patientNumber, string firstName,
                                        string lastName, string patientInternalId, char gender, DateTime dateOfBirth, string insurance);

        #endregion

        #region AddDentalCaseFile

        /// <summary>
        /// Has the same parameters and result type as AddAdditionalFile, so only the operation name
        /// tells the two kinds of file apart.
        /// </summary>
        [OperationContract]
        wsAddFileResult AddDentalCaseFile(Guid sessionId, Guid orderId, string fileName, string filePath, long fileSize,
            DateTime fileDate, string checksum);

        #endregion

        #region AddImageCatalog

        /// <summary>
        /// Adds a whole list of wsImageCatalog entries in one call and reports them in a single
        /// result object.
        /// </summary>
        [OperationContract]
        wsAddImageCatalogsResult AddImageCatalogs(Guid sessionId, Guid orderId, List<wsImageCatalog> imageCatalogs);

        #endregion

        #region RemoveOrderFromCart

        [OperationContract]
        wsRemoveOrderFromCartResult RemoveOrderFromCart(Guid sessionId, Guid orderId);

        #endregion

        #region GetCart

        /// <summary>
        /// onlyTotalCount, pageIndex and resultsPerPage page the cart. orderBy is a string paired
        /// with sortDirection, and whereFilter adds wsWhereFilter conditions.
        /// </summary>
        [OperationContract]
        wsGetCartResult GetCart(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage,
            string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter);

        #endregion

        #region GetCartWithFinder

        /// <summary>
        /// Identical to GetCart except for the trailing searchString, and returns the same
        /// wsGetCartResult.
        /// </summary>
        [OperationContract]
        wsGetCartResult GetCartWithFinder(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage,
            string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, string searchString);

        #endregion

        #region GetOrderList

        /// <summary>
        /// Adds a list of wsOrderState values in front of the same paging, sorting and filter
        /// parameters that GetCart takes.
        /// </summary>
        [OperationContract]
        wsGetOrderListResult GetOrderList(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount,
            int pageIndex, int resultsPerPage,
            string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter);

        #endregion

        #region GetOrderListWithFinder

        /// <summary>
        /// Is GetOrderList plus a searchString, in the same way that GetCartWithFinder extends
        /// GetCart.
        /// </summary>
        [OperationContract]
        wsGetOrderListResult GetOrderListWithFinder(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount,
            int pageIndex, int resultsPerPage,
            string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, string searchString);

        #endregion

        #region GetOrder

        [OperationContract]
        wsGetOrderResult GetOrder(Guid sessionId, Guid orderId);

        #endregion

        #region SubmitCart

        /// <summary>
        /// Besides the session, this takes a username and a password, so submitting carries its own
        /// credentials.
        /// </summary>
        [OperationContract]
        wsSubmitCartResult SubmitCart(Guid sessionId, string username, string password);

        #endregion

        #region SubmitSelectedOrdersFromCart

        /// <summary>
        /// Takes the same credentials as SubmitCart plus a list of order Guids, and returns the
        /// same wsSubmitCartResult.
        /// </summary>
        [OperationContract]
        wsSubmitCartResult SubmitSelectedOrdersFromCart(Guid sessionId, string username, string password, List<Guid> selectedOrders);

        #endregion

        #region FunctionEnabled

        /// <summary>
        /// Returns a bare bool instead of a result object, so apart from a SOAP fault no status
        /// detail can come back.
        /// </summary>
        [OperationContract]
        bool FunctionEnabled(Guid sessionId, string functionName);

        #endregion

        #region GetOrderId

        [OperationContract]
        wsGetOrderIdResult GetOrderId(Guid sessionId);

        #endregion

        #region GetOrderGuid

        /// <summary>
        /// Takes a long orderNumber instead of a Guid; SetDentalCaseFile likewise addresses both
        /// the order and the file by long numbers.
        /// </summary>
        [OperationContract]
        wsGetOrderGuidResult GetOrderGuid(Guid sessionId, long orderNumber);

        #endregion

        #region SetDentalCaseFile

        [OperationContract]
        wsSetDentalCaseFileResult SetDentalCaseFile(Guid sessionId, long orderNumber, long fileNumber);

        #endregion

        #region GetAllMaterialClasses

        [OperationContract]
        wsGetAllMaterialClassesResult GetAllMaterialClasses(Guid sessionId);

        #endregion

        #region GetAllShades

        [OperationContract]
        wsGetAllShadesResult GetAllShades(Guid sessionId);

        #endregion

        #region wsSetPatient

        /// <summary>
        /// Sets only the patient's first and last name, without the gender, birth date or insurance
        /// that the cart operations carry.
        /// </summary>
        [OperationContract]
        wsSetPatientResult SetPatient(Guid sessionId, Guid orderId, string patientFirstName, string patientLastName);

        #endregion

        #region GetOrderInCartCount

        [OperationContract]
        wsGetOrdersInCartCountResult GetOrdersInCartCount(Guid sessionId);

        #endregion
		
        #region GetFavoriteLabsSelectList

        [OperationContract]
        wsGetFavoriteLabsSelectListResult GetFavoriteLabsSelectList(Guid sessionId);

        #endregion

        #region wsGetFavoriteLabsSelectList

        /// <summary>
        /// Returns the same result type as GetFavoriteLabsSelectList but also takes a labIdentifier
        /// string.
        /// </summary>
        [OperationContract]
        wsGetFavoriteLabsSelectListResult GetOrthoLabsSelectList(Guid sessionId, string labIdentifier);

        #endregion

        #region GetLabIcon

        /// <summary>
        /// Identifies the lab by a Guid labId, the same kind of value that AddOrderToCart and
        /// UpdateOrder take.
        /// </summary>
        [OperationContract]
        wsGetLabIconResult GetLabIcon(Guid sessionId, Guid labId);

        #endregion

    }
}
