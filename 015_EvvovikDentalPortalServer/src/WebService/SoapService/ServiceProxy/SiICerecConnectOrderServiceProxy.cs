/*
 * Client-side WCF proxy for the SiICerecConnectOrder contract. Each public method passes its
 * arguments unchanged, in declared order, to the operation of the same name on the inherited
 * Channel, and returns the service's result object without looking at it. The constructors only
 * decide how the endpoint is found: by name from application configuration, or from a binding and
 * address given in code. ClientBase sets up the channel for the first operation called. Every
 * operation takes the session Guid as its first argument, so callers need a session before using
 * the proxy. If a call leaves the client in the Faulted state, later calls on the same instance
 * fail, so callers should abort it and create a new proxy.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ServiceModel;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy {
    /// <summary>
    /// Implements the contract interface itself, so code written against SiICerecConnectOrder can
    /// take this proxy or any other implementation. ClientBase supplies Channel, opening and
    /// closing, and disposal.
    /// </summary>
    public class SiICerecConnectOrderServiceProxy : System.ServiceModel.ClientBase<SiICerecConnectOrder>, SiICerecConnectOrder {
        
        /// <summary>
        /// Uses the default client endpoint configured for this contract in the application
        /// configuration file. The base constructor throws if no such endpoint element is found.
        /// </summary>
        public SiICerecConnectOrderServiceProxy() {
        }
        
        /// <summary>
        /// Picks the client endpoint by its name in configuration, which is needed when more than
        /// one endpoint is defined for this contract.
        /// </summary>
        public SiICerecConnectOrderServiceProxy(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <summary>
        /// Keeps the binding and behaviours from the named configuration entry but replaces its
        /// address with this string, which must be a valid absolute URI.
        /// </summary>
        public SiICerecConnectOrderServiceProxy(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Same as the string overload, but an EndpointAddress can carry identity and headers as
        /// well as the URI.
        /// </summary>
        public SiICerecConnectOrderServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Needs no configuration file. Timeouts, message size limits and security come only from
        /// the binding object passed in.
        /// </summary>
        public SiICerecConnectOrderServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        /// <summary>
        /// Returns the same result type as CreateOrder. The only difference at this layer is that a
        /// wsScanMode value is sent after the session id.
        /// </summary>
        public wsCreateOrderResult CreateOrderWithScanningInfo(System.Guid sessionId, wsScanMode scanMode) {
            return base.Channel.CreateOrderWithScanningInfo(sessionId, scanMode);
        }
        
        public wsCreateOrderResult CreateOrder(System.Guid sessionId) {
            return base.Channel.CreateOrder(sessionId);
        }
        
        /// <summary>
        /// The eight string arguments after the restoration list all share one type. Reordering
        /// them here or at a call site still compiles, but sends, for example, the stump shade
        /// colour in the final shade slot, so keep the order identical to the contract.
        /// </summary>
        public wsAddRestorationResult AddRestoration(System.Guid sessionId, System.Guid orderId, System.Collections.Generic.List<wsRestorationElement> restorationElements, string restorationType, string material, string materialClass, string materialCompany, string finalShadeGuide, string finalShadeColor, string stumpShadeGuide, string stumpShadeColor) {
            return base.Channel.AddRestoration(sessionId, orderId, restorationElements, restorationType, material, materialClass, materialCompany, finalShadeGuide, finalShadeColor, stumpShadeGuide, stumpShadeColor);
        }

        /// <summary>
        /// Identical to AddRestoration, except that metaInfo is appended as the last argument.
        /// </summary>
        public wsAddRestorationResult AddRestorationWithMetaInfo(System.Guid sessionId, System.Guid orderId, System.Collections.Generic.List<wsRestorationElement> restorationElements, string restorationType, string material, string materialClass, string materialCompany, string finalShadeGuide, string finalShadeColor, string stumpShadeGuide, string stumpShadeColor, string metaInfo) {
            return base.Channel.AddRestorationWithMetaInfo(sessionId, orderId, restorationElements, restorationType, material, materialClass, materialCompany, finalShadeGuide, finalShadeColor, stumpShadeGuide, stumpShadeColor, metaInfo);
        }

        /// <summary>
        /// Material class and both shades are passed as Guids instead of strings, and there are no
        /// material or material company fields.
        /// </summary>
        public wsAddRestorationResult ProxyAddRestoration(System.Guid sessionId, System.Guid orderId, System.Collections.Generic.List<wsRestorationElement> restorationElements, string restorationType, System.Guid materialClassUid, System.Guid finalShadeUid, System.Guid stumpShadeUid) {
            return base.Channel.ProxyAddRestoration(sessionId, orderId, restorationElements, restorationType, materialClassUid, finalShadeUid, stumpShadeUid);
        }
        
        /// <summary>
        /// Takes the same arguments as ProxyAddRestoration plus the restorationId, which is placed
        /// third, right after orderId.
        /// </summary>
        public wsReplaceRestorationResult ProxyReplaceRestoration(System.Guid sessionId, System.Guid orderId, System.Guid restorationId, System.Collections.Generic.List<wsRestorationElement> restorationElements, string restorationType, System.Guid materialClassUid, System.Guid finalShadeUid, System.Guid stumpShadeUid) {
            return base.Channel.ProxyReplaceRestoration(sessionId, orderId, restorationId, restorationElements, restorationType, materialClassUid, finalShadeUid, stumpShadeUid);
        }
        
        /// <summary>
        /// AddAdditionalFile and AddDentalCaseFile have identical signatures, so the compiler
        /// cannot catch a call sent to the wrong one. Only the operation name tells them apart.
        /// </summary>
        public wsAddFileResult AddAdditionalFile(System.Guid sessionId, System.Guid orderId, string fileName, string filePath, long fileSize, System.DateTime fileDate, string checksum) {
            return base.Channel.AddAdditionalFile(sessionId, orderId, fileName, filePath, fileSize, fileDate, checksum);
        }
        
        /// <summary>
        /// Three Guids come in a row here: session, order, restoration. Swapping orderId and
        /// restorationId compiles without error.
        /// </summary>
        public wsRemoveRestorationResult RemoveRestoration(System.Guid sessionId, System.Guid orderId, System.Guid restorationId) {
            return base.Channel.RemoveRestoration(sessionId, orderId, restorationId);
        }
        
        /// <summary>
        /// Takes the same arguments and returns the same result type as RemoveDentalCaseFile. The
        /// two differ only in which operation is invoked.
        /// </summary>
        public wsRemoveFileResult RemoveAdditionalFile(System.Guid sessionId, System.Guid orderId, System.Guid fileId) {
            return base.Channel.RemoveAdditionalFile(sessionId, orderId, fileId);
        }
        
        public wsRemoveFileResult RemoveDentalCaseFile(System.Guid sessionId, System.Guid orderId, System.Guid fileId) {
            return base.Channel.RemoveDentalCaseFile(sessionId, orderId, fileId);
        }
        
        /// <summary>
        /// Compared with AddOrderToCart, this variant has no dentalCaseFileId, patientNumber or
        /// patientInternalId. The remaining arguments keep the same relative order.
        /// </summary>
        public wsAddOrderToCartResult ProxyAddOrderToCart(System.Guid sessionId, System.Guid orderId, System.Guid labId, System.DateTime returnDate, bool returnTimeIsMandatory, string instruction, string firstName, string lastName, char gender, System.DateTime dateOfBirth, string insurance) {
            return base.Channel.ProxyAddOrderToCart(sessionId, orderId, labId, returnDate, returnTimeIsMandatory, instruction, firstName, lastName, gender, dateOfBirth, insurance);
        }
        
        /// <summary>
        /// Has the same argument list as ProxyAddOrderToCart, with patientFirstName and
        /// patientLastName in the name slots, but returns wsUpdateOrderResult.
        /// </summary>
        public wsUpdateOrderResult ProxyUpdateOrder(System.Guid sessionId, System.Guid orderId, System.Guid labId, System.DateTime returnDate, bool returnTimeIsMandatory, string instruction, string patientFirstName, string patientLastName, char gender, System.DateTime dateOfBirth, string insurance) {
            return base.Channel.ProxyUpdateOrder(sessionId, orderId, labId, returnDate, returnTimeIsMandatory, instruction, patientFirstName, patientLastName, gender, dateOfBirth, insurance);
        }
        
        /// <summary>
        /// Forwards fourteen arguments. dentalCaseFileId sits between orderId and labId,
        /// patientNumber comes before the two name strings, and patientInternalId follows them.
        /// </summary>
        public wsAddOrderToCartResult AddOrderToCart(System.Guid sessionId, System.Guid orderId, System.Guid dentalCaseFileId, System.Guid labId, System.DateTime returnDate, bool returnTimeIsMandatory, string instruction, string patientNumber, string firstName, string lastName, string patientInternalId, char gender, System.DateTime dateOfBirth, string insurance) {
            return base.Channel.AddOrderToCart(sessionId, orderId, dentalCaseFileId, labId, returnDate, returnTimeIsMandatory, instruction, patientNumber, firstName, lastName, patientInternalId, gender, dateOfBirth, insurance);
        }
        
        /// <summary>
        /// Same layout as AddOrderToCart without dentalCaseFileId.
        /// </summary>
        public wsUpdateOrderResult UpdateOrder(System.Guid sessionId, System.Guid orderId, System.Guid labId, System.DateTime returnDate, bool returnTimeIsMandatory, string instruction, string patientNumber, string firstName, string lastName, string patientInternalId, char gender, System.DateTime dateOfBirth, string insurance) {
            return base.Channel.UpdateOrder(sessionId, orderId, labId, returnDate, returnTimeIsMandatory, instruction, patientNumber, firstName, lastName, patientInternalId, gender, dateOfBirth, insurance);
        }
        
        public wsAddFileResult AddDentalCaseFile(System.Guid sessionId, System.Guid orderId, string fileName, string filePath, long fileSize, System.DateTime fileDate, string checksum) {
            return base.Channel.AddDentalCaseFile(sessionId, orderId, fileName, filePath, fileSize, fileDate, checksum);
        }

        public wsRemoveOrderFromCartResult RemoveOrderFromCart(System.Guid sessionId, System.Guid orderId) {
            return base.Channel.RemoveOrderFromCart(sessionId, orderId);
        }
        
        /// <summary>
        /// Paging, sorting and filter arguments are passed through as given. The proxy does not
        /// check pageIndex, resultsPerPage or orderBy, so any bad value is left to the service to
        /// handle.
        /// </summary>
        public wsGetCartResult GetCart(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter) {
            return base.Channel.GetCart(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }
        
        /// <summary>
        /// Adds the free-text searchstring as a final argument to the GetCart parameter list.
        /// </summary>
        public wsGetCartResult GetCartWithFinder(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter, string searchstring) {
            return base.Channel.GetCartWithFinder(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchstring);
        }
        
        /// <summary>
        /// filterStates comes second, before onlyTotalCount. In GetCart the paging flag follows the
        /// session id directly.
        /// </summary>
        public wsGetOrderListResult GetOrderList(System.Guid sessionId, System.Collections.Generic.List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter) {
            return base.Channel.GetOrderList(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }
        
        /// <summary>
        /// Adds searchstring last, in the same way GetCartWithFinder extends GetCart.
        /// </summary>
        public wsGetOrderListResult GetOrderListWithFinder(System.Guid sessionId, System.Collections.Generic.List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter, string searchstring) {
            return base.Channel.GetOrderListWithFinder(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchstring);
        }
        
        public wsGetOrderResult GetOrder(System.Guid sessionId, System.Guid orderId) {
            return base.Channel.GetOrder(sessionId, orderId);
        }
        
        /// <summary>
        /// username and password are sent as ordinary operation arguments along with the session
        /// id. How they are protected on the wire depends on the binding chosen at construction.
        /// </summary>
        public wsSubmitCartResult SubmitCart(System.Guid sessionId, string username, string password) {
            return base.Channel.SubmitCart(sessionId, username, password);
        }
        
        /// <summary>
        /// selectedOrders is forwarded as given. The proxy neither removes duplicates nor checks it
        /// for null.
        /// </summary>
        public wsSubmitCartResult SubmitSelectedOrdersFromCart(System.Guid sessionId, string username, string password, System.Collections.Generic.List<System.Guid> selectedOrders) {
            return base.Channel.SubmitSelectedOrdersFromCart(sessionId, username, password, selectedOrders);
        }

        public wsGetOrderIdResult GetOrderId(System.Guid sessionId) {
            return base.Channel.GetOrderId(sessionId);
        }
        
        /// <summary>
        /// Takes the order as a long number and returns a Guid result type.
        /// </summary>
        public wsGetOrderGuidResult GetOrderGuid(System.Guid sessionId, long orderNumber) {
            return base.Channel.GetOrderGuid(sessionId, orderNumber);
        }
        
        /// <summary>
        /// Unlike most operations here, this one addresses the order and the file by long numbers
        /// rather than Guids.
        /// </summary>
        public wsSetDentalCaseFileResult SetDentalCaseFile(System.Guid sessionId, long orderNumber, long fileNumber) {
            return base.Channel.SetDentalCaseFile(sessionId, orderNumber, fileNumber);
        }
        
        public wsGetAllMaterialClassesResult GetAllMaterialClasses(System.Guid sessionId) {
            return base.Channel.GetAllMaterialClasses(sessionId);
        }
        
        public wsGetAllShadesResult GetAllShades(System.Guid sessionId) {
            return base.Channel.GetAllShades(sessionId);
        }
        
        public wsSetPatientResult SetPatient(System.Guid sessionId, System.Guid orderId, string patientFirstName, string patientLastName) {
            return base.Channel.SetPatient(sessionId, orderId, patientFirstName, patientLastName);
        }
        
        public wsGetOrdersInCartCountResult GetOrdersInCartCount(System.Guid sessionId) {
            return base.Channel.GetOrdersInCartCount(sessionId);
        }
        
        public wsGetFavoriteLabsSelectListResult GetFavoriteLabsSelectList(System.Guid sessionId) {
            return base.Channel.GetFavoriteLabsSelectList(sessionId);
        }
        
        /// <summary>
        /// Shares the wsGetFavoriteLabsSelectListResult type with GetFavoriteLabsSelectList and
        /// adds a labIdentifier string.
        /// </summary>
        public wsGetFavoriteLabsSelectListResult GetOrthoLabsSelectList(System.Guid sessionId, string labIdentifier) {
            return base.Channel.GetOrthoLabsSelectList(sessionId, labIdentifier);
        }
        
        /// <summary>
        /// Returns a bare bool instead of a result object, so there is nowhere to carry a
        /// service-side status. A transport error or fault arrives as an exception, never as false.
        /// </summary>
        public bool FunctionEnabled(System.Guid sessionId, string functionName) {
            return base.Channel.FunctionEnabled(sessionId, functionName);
        }

        public wsGetLabIconResult GetLabIcon(System.Guid sessionId, System.Guid labId) {
            return base.Channel.GetLabIcon(sessionId, labId);
        }
        
        /// <summary>
        /// The catalog list type is written fully qualified, but it is the same Interface namespace
        /// type imported by the using directive above.
        /// </summary>
        public wsAddImageCatalogsResult AddImageCatalogs(System.Guid sessionId, System.Guid orderId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsImageCatalog> imageCatalogs) {
            return base.Channel.AddImageCatalogs(sessionId, orderId, imageCatalogs);
        }
    }
}
