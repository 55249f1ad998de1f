/*
 * Forwards order, cart, file, restoration and image catalog operations to a portal server and
 * turns each reply into a domain result plus a user or log report. Write-style operations go
 * through the injected asynchronous SOAP client. Order lookup, receiver icon, favourite receiver
 * list and partner validation are HTTP GETs through the inherited getAsync, with bodies read by
 * ReadAsAsync. Most methods follow one path: call the server, map the wire result with
 * AutoMapperWrapper.Mapper, build a "name = value | " log string, pick one messageHandler method
 * by result status (and for HTTP calls by HTTP status code), then return the mapped result.
 * ValidateOrderForPartnerAsync returns a bool instead. The two injected readonly fields are the
 * only state, so the calls share nothing else.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using wsScanMode = Evvovik.DentalPortal.Server.Interface.wsScanMode;
using RestModels = Evvovik.DentalPortal.Server.WebService.SoapService.RestModels;
using AddFileResultCode = Evvovik.PortalClient.Domain.Model.Enum.AddFileResultCode;
using AddImageCatalogsResultCode = Evvovik.PortalClient.Domain.Model.Enum.AddImageCatalogsResultCode;
using AddOrderToCartResultCode = Evvovik.PortalClient.Domain.Model.Enum.AddOrderToCartResultCode;
using AddRestorationResultCode = Evvovik.PortalClient.Domain.Model.Enum.AddRestorationResultCode;
using CreateOrderResultCode = Evvovik.PortalClient.Domain.Model.Enum.CreateOrderResultCode;
using GetFavoriteLabsResultCode = Evvovik.PortalClient.Domain.Model.Enum.GetFavoriteLabsResultCode;
using GetOrderResultCode = Evvovik.PortalClient.Domain.Model.Enum.GetOrderResultCode;
using RemoveFileResultCode = Evvovik.PortalClient.Domain.Model.Enum.RemoveFileResultCode;
using RemoveOrderFromCartResultCode = Evvovik.PortalClient.Domain.Model.Enum.RemoveOrderFromCartResultCode;
using SubmitCartResultCode = Evvovik.PortalClient.Domain.Model.Enum.SubmitCartResultCode;
using UpdateOrderResultCode = Evvovik.PortalClient.Domain.Model.Enum.UpdateOrderResultCode;
using GetLabIconResultCode = Evvovik.PortalClient.Domain.Model.Enum.GetLabIconResultCode;

namespace Evvovik.PortalClient.DataService.Repository
{
    /// <summary>
    /// Derives from HttpBaseRepository, which receives the same message handler and supplies
    /// getAsync for the REST-style methods. The SOAP-style methods use only the WCF client field.
    /// Every public method except AddImageCatalogsAsync is virtual, so a subclass or test double
    /// can override them one at a time.
    /// </summary>
    public class CerecConnectOrderRepository : HttpBaseRepository, ICerecConnectOrderRepository
    {
        #region fields

        /// <summary>
        /// Asynchronous SOAP client used by CreateOrder, AddRestoration, AddAdditionalFile,
        /// AddDentalCaseFile, RemoveAdditionalFile, AddOrderToCart, UpdateOrder,
        /// RemoveOrderFromCart, SubmitSelectedOrdersFromCart and AddImageCatalogs. The four
        /// GET-based methods never touch it.
        /// </summary>
        private readonly SiICerecConnectOrderAsync cerecConnectOrderWcfClient;
        /// <summary>
        /// The same handler instance is also handed to the base constructor, so this class and
        /// HttpBaseRepository report through one object.
        /// </summary>
        private readonly IMessageHandler messageHandler;

        #endregion

        #region constructor

        /// <summary>
        /// Neither argument is checked for null here. A null client only shows up as an exception
        /// when the first SOAP-style method awaits it.
        /// </summary>
        public CerecConnectOrderRepository(
            SiICerecConnectOrderAsync cerecConnectOrderWcfClient,
            IMessageHandler messageHandler) : base(messageHandler)
        {
            this.cerecConnectOrderWcfClient = cerecConnectOrderWcfClient;
            this.messageHandler = messageHandler;
        }

        #endregion

        #region methods

        #region create

        /// <inheritdoc />
        public virtual async Task<CreateOrderResult> CreateOrderAsync(Guid sessionId, ScanMode scanMode,
            CancellationToken ct = default(CancellationToken))
        {
            // Cancellation is honoured only at this method's own checkpoints, because the token is
            // not passed to the SOAP call. A cancelled run returns status unknown without calling
            // messageHandler, so no message is shown or logged for it.
            if (ct.IsCancellationRequested)
            {
                return new CreateOrderResult {Status = CreateOrderResultCode.unknown};
            }

            // The domain ScanMode is converted to the service's wsScanMode by the shared mapper
            // before the request is sent.
            wsCreateOrderResult webServiceResult = await cerecConnectOrderWcfClient
                .CreateOrderWithScanningInfoAsync(sessionId, AutoMapperWrapper.Mapper.Map<wsScanMode>(scanMode));
            // Second checkpoint. If cancellation arrived while the server call ran, the server's
            // result, even a successful one, is discarded and unknown is returned instead.
            if (ct.IsCancellationRequested)
            {
                return new CreateOrderResult {Status = CreateOrderResultCode.unknown};
            }

            // The mapped Status drives the switch below. The whole result object is also written
            // into the log text through its ToString.
            CreateOrderResult repositoryResult = AutoMapperWrapper.Mapper.Map<CreateOrderResult>(webServiceResult);
            // The session id is the only input besides the scan mode, and neither is logged, hence
            // the fixed "no parameters" prefix before the result.
            var message = string.Format("no parameters | result = {0} | ", repositoryResult);

            // Each status gets exactly one handler call, and every boolean flag on every failure
            // path here is true. A status value without a case reaches no handler, and the result
            // is still returned unchanged.
            switch (repositoryResult.Status)
            {
                case CreateOrderResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(
                        SiEStringResource.CreateOrderFailed,
                        true,
                        true,
                        true,
                        message);
                    break;
                case CreateOrderResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(
                        SiEStringResource.CreateOrderFailed,
                        true,
                        true,
                        true,
                        message);
                    break;
                case CreateOrderResultCode.CreateOrderSuccessful:
                    // HandleResultSuccessful is synchronous and is not awaited. It receives the
                    // same resource key as the failure paths, together with the log text.
                    messageHandler.HandleResultSuccessful(
                        SiEStringResource.CreateOrderFailed,
                        message);
                    break;
                case CreateOrderResultCode.CreateOrderFailed:
                    // The second resource is the reason text for a generic failure. LogType.Warn
                    // is the log level chosen for this outcome.
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.CreateOrderFailed,
                        SiEStringResource.CreateOrderFailedReasonOccurred,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        message);
                    break;
                case CreateOrderResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(
                        SiEStringResource.CreateOrderFailed,
                        true,
                        message);
                    break;
                case CreateOrderResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(
                        SiEStringResource.CreateOrderFailed,
                        true,
                        true,
                        message);
                    break;
            }

            return repositoryResult;
        }

        #endregion

        #region add

        #region restoration

        /// <inheritdoc />
        public virtual async Task<AddRestorationResult> AddRestorationAsync(Guid sessionId, Guid orderId,
            RestorationElement[] restorationElements,
            string restorationType, string material, string materialClass, string materialCompany,
            string finalShadeGuide, string finalShadeColor,
            string stumpShadeGuide, string stumpShadeColor, string metaInfo,
            CancellationToken ct = default(CancellationToken))
        {
            // Same two-checkpoint cancellation as CreateOrderAsync. The token never reaches the
            // SOAP call, and a cancelled run returns unknown without reporting anything.
            if (ct.IsCancellationRequested)
            {
                return new AddRestorationResult {Status = AddRestorationResultCode.unknown};
            }

            // The element array is mapped to a List of wsRestorationElement because the SOAP
            // method takes a list. The nine descriptive strings are forwarded unchanged in the
            // service's parameter order.
            wsAddRestorationResult webServiceResult = await cerecConnectOrderWcfClient
                .AddRestorationWithMetaInfoAsync(sessionId, orderId,
                    AutoMapperWrapper.Mapper.Map<RestorationElement[], System.Collections.Generic.List<wsRestorationElement>>(restorationElements),
                    restorationType, material, materialClass, materialCompany, finalShadeGuide, finalShadeColor,
                    stumpShadeGuide, stumpShadeColor, metaInfo);
            if (ct.IsCancellationRequested)
            {
                return new AddRestorationResult {Status = AddRestorationResultCode.unknown};
            }

            // Mapping happens before the log string is built so the final "result = " field can
            // show the mapped result.
            AddRestorationResult repositoryResult = AutoMapperWrapper.Mapper.Map<AddRestorationResult>(webServiceResult);
            // The log text lists every argument except the session id and the token, in
            // declaration order, then the result. A null string argument simply appears as an
            // empty value after "=".
            var stringValue = new StringBuilder();
            stringValue.AppendFormat("orderId = {0} | ", orderId);
            stringValue.AppendFormat("restorationElements = {0} | ", restorationElements.ToSeparatedString(", "));
            stringValue.AppendFormat("restorationType = {0} | ", restorationType);
            stringValue.AppendFormat("material = {0} | ", material);
            stringValue.AppendFormat("materialClass = {0} | ", materialClass);
            stringValue.AppendFormat("materialCompany = {0} | ", materialCompany);
            stringValue.AppendFormat("finalShadeGuide = {0} | ", finalShadeGuide);
            stringValue.AppendFormat("finalShadeColor = {0} | ", finalShadeColor);
            stringValue.AppendFormat("stumpShadeGuide = {0} | ", stumpShadeGuide);
            stringValue.AppendFormat("stumpShadeColor = {0} | ", stumpShadeColor);
            stringValue.AppendFormat("metaInfo = {0} | ", metaInfo);
            stringValue.AppendFormat("result = {0} | ", repositoryResult);
            var message = stringValue.ToString();

            // Same routing and all-true flags as CreateOrderAsync. The only specific failure
            // reason used here is the invalid-restoration-element text.
            switch (repositoryResult.Status)
            {
                case AddRestorationResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(
                        SiEStringResource.AddRestorationFailed,
                        true,
                        true,
                        true,
                        message);
                    break;
                case AddRestorationResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(
                        SiEStringResource.AddRestorationFailed,
                        true,
                        true,
                        true,
                        message);
                    break;
                case AddRestorationResultCode.AddRestorationSuccessful:
                    messageHandler.HandleResultSuccessful(
                        SiEStringResource.AddRestorationFailed,
                        message);
                    break;
                case AddRestorationResultCode.AddRestorationFailed:
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.AddRestorationFailed,
                        SiEStringResource.AddRestorationFailedReasonInvalidRestorationElement,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        message);
                    break;
                case AddRestorationResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(
                        SiEStringResource.AddRestorationFailed,
                        true,
                        message);
                    break;
                case AddRestorationResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(
                        SiEStringResource.AddRestorationFailed,
                        true,
                        true,
                        message);
                    break;
            }

            return repositoryResult;
        }

        #endregion

        #region additionalFile

        /// <inheritdoc />
        public virtual async Task<AddFileResult> AddAdditionalFileAsync(Guid sessionId, Guid orderId, string fileName,
            string filePath, long fileSize, DateTime fileDate, string checksum)
        {
            // No cancellation token and no checkpoints: once started, the method always awaits the
            // server reply before mapping and reporting it.
            wsAddFileResult webServiceResult = await cerecConnectOrderWcfClient
                .AddAdditionalFileAsync(sessionId, orderId, fileName, filePath, fileSize, fileDate, checksum);
            AddFileResult repositoryResult = AutoMapperWrapper.Mapper.Map<AddFileResult>(webServiceResult);
            var stringValue = new StringBuilder();
            stringValue.AppendFormat("orderId = {0} | ", orderId);
            stringValue.AppendFormat("fileName = {0} | ", fileName);
            stringValue.AppendFormat("filePath = {0} | ", filePath);
            // AppendFormat without a format provider uses the current culture, so fileSize and
            // fileDate look different in logs from machines with different regional settings.
            stringValue.AppendFormat("fileSize = {0} | ", fileSize);
            stringValue.AppendFormat("fileDate = {0} | ", fileDate);
            stringValue.AppendFormat("checksum = {0} | ", checksum);
            stringValue.AppendFormat("result = {0} | ", repositoryResult);
            var message = stringValue.ToString();

            // Unlike CreateOrderAsync, every failure path here passes false for the trailing two
            // flags, and InvalidSession and InsufficientPermission pass false for all their flags.
            // The unknown and failed paths keep their first flag true.
            switch (repositoryResult.Status)
            {
                case AddFileResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(
                        SiEStringResource.AddFileFailed,
                        true,
                        false,
                        false,
                        message);
                    break;
                case AddFileResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(
                        SiEStringResource.AddFileFailed,
                        true,
                        false,
                        false,
                        message);
                    break;
                case AddFileResultCode.AddFileSuccessful:
                    messageHandler.HandleResultSuccessful(
                        SiEStringResource.AddFileFailed,
                        message);
                    break;
                case AddFileResultCode.AddFileFailed:
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.AddFileFailed,
                        SiEStringResource.AddFileFailedReasonOccurred,
                        true,
                        true,
                        LogType.Warn,
                        false,
                        false,
                        message);
                    break;
                case AddFileResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(
                        SiEStringResource.AddFileFailed,
                        false,
                        message);
                    break;
                case AddFileResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(
                        SiEStringResource.AddFileFailed,
                        false,
                        false,
                        message);
                    break;
            }

            return repositoryResult;
        }

        #endregion

        #endregion

        #region remove

        #region additionalFile

        /// <inheritdoc />
        public virtual async Task<RemoveFileResult> RemoveAdditionalFileAsync(Guid sessionId, Guid orderId, Guid fileId,
            bool showMessageOnErrors)
        {
            // showMessageOnErrors sets the first flag of the unknown, failed, permission and
            // invalid-file paths. The InvalidSession path always passes false, and the success
            // path takes no flag.
            wsRemoveFileResult webServiceResult = await cerecConnectOrderWcfClient
                .RemoveAdditionalFileAsync(sessionId, orderId, fileId);
            // The log string holds only orderId and fileId; the session id is left out, as in the
            // other SOAP-style methods except AddImageCatalogsAsync.
            RemoveFileResult repositoryResult = AutoMapperWrapper.Mapper.Map<RemoveFileResult>(webServiceResult);
            var stringValue = new StringBuilder();
            stringValue.AppendFormat("orderId = {0} | ", orderId);
            stringValue.AppendFormat("fileId = {0} | ", fileId);
            stringValue.AppendFormat("result = {0} | ", repositoryResult);
            var message = stringValue.ToString();

            switch (repositoryResult.Status)
            {
                case RemoveFileResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(
                        SiEStringResource.RemoveFileFailed,
                        showMessageOnErrors,
                        false,
                        false,
                        message);
                    break;
                case RemoveFileResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(
                        SiEStringResource.RemoveFileFailed,
                        showMessageOnErrors,
                        false,
                        false,
                        message);
                    break;
                case RemoveFileResultCode.RemoveFileSuccessful:
                    messageHandler.HandleResultSuccessful(
                        SiEStringResource.RemoveFileFailed,
                        message);
                    break;
                case RemoveFileResultCode.RemoveFileFailed:
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.RemoveFileFailed,
                        SiEStringResource.RemoveFileFailedReasonOccurred,
                        showMessageOnErrors,
                        true,
                        LogType.Warn,
                        false,
                        false,
                        message);
                    break;
                case RemoveFileResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(
                        SiEStringResource.RemoveFileFailed,
                        false,
                        message);
                    break;
                case RemoveFileResultCode.InsufficientPermission:
                    // Permission denial goes through HandleResultFailedAsync with the not-allowed
                    // reason instead of HandleResultInsufficientPermissionAsync. That way it
                    // follows showMessageOnErrors like the other failures of this method.
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.RemoveFileFailed,
                        SiEStringResource.RemoveFileFailedReasonNotAllowed,
                        showMessageOnErrors,
                        true,
                        LogType.Warn,
                        false,
                        false,
                        message);
                    break;
                case RemoveFileResultCode.InvalidFileId:
                    // InvalidFileId is a status only this method handles. It is reported with the
                    // not-found reason and the same flags as the permission case.
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.RemoveFileFailed,
                        SiEStringResource.RemoveFileFailedReasonNotFound,
                        showMessageOnErrors,
                        true,
                        LogType.Warn,
                        false,
                        false,
                        message);
                    break;
            }

            return repositoryResult;
        }

        #endregion

        #endregion

        #region cart

        #region order

        /// <inheritdoc />
        public virtual async Task<AddOrderToCartResult> AddOrderToCartAsync(Guid sessionId, Guid orderId, Guid dentalCaseFileId, Guid receiverId, DateTime? returnDate, bool returnTimeIsMandatory,
            string instruction, string patientNumber, string firstName, string lastName, string patientInternalId, char gender, DateTime? dateOfBirth,
            string insurance)
        {
            // The SOAP method takes non-nullable dates, so a null returnDate or dateOfBirth is
            // sent as DateTime.MinValue (year 1, January 1, midnight). The server therefore sees
            // that value, not an absent one.
            wsAddOrderToCartResult webServiceResult = await cerecConnectOrderWcfClient
                .AddOrderToCartAsync(sessionId, orderId, dentalCaseFileId, receiverId, returnDate ?? DateTime.MinValue,
                    returnTimeIsMandatory, instruction, patientNumber,
                    firstName, lastName,
                    patientInternalId, gender, dateOfBirth ?? DateTime.MinValue, insurance);
            // The result is mapped first so its text can close the log line built below.
            AddOrderToCartResult repositoryResult = AutoMapperWrapper.Mapper.Map<AddOrderToCartResult>(webServiceResult);
            // Patient number, name, internal id, gender, date of birth and insurance are written
            // into the log text as given. This differs from SubmitSelectedOrdersFromCartAsync,
            // which replaces its password with asterisks.
            var stringValue = new StringBuilder();
            stringValue.AppendFormat("orderId = {0} | ", orderId);
            stringValue.AppendFormat("dentalCaseFileId = {0} | ", dentalCaseFileId);
            stringValue.AppendFormat("receiverId = {0} | ", receiverId);
            // The same MinValue substitution is repeated for the log, so the logged date matches
            // what was actually sent.
            stringValue.AppendFormat("returnDate = {0} | ", returnDate ?? DateTime.MinValue);
            stringValue.AppendFormat("returnTimeIsMandatory = {0} | ", returnTimeIsMandatory);
            stringValue.AppendFormat("instruction = {0} | ", instruction);
            stringValue.AppendFormat("patientNumber = {0} | ", patientNumber);
            stringValue.AppendFormat("firstName = {0} | ", firstName);
            stringValue.AppendFormat("lastName = {0} | ", lastName);
            stringValue.AppendFormat("patientInternalId = {0} | ", patientInternalId);
            stringValue.AppendFormat("gender = {0} | ", gender);
            stringValue.AppendFormat("dateOfBirth = {0} | ", dateOfBirth ?? DateTime.MinValue);
            stringValue.AppendFormat("insurance = {0} | ", insurance);
            stringValue.AppendFormat("result = {0} | ", repositoryResult);
            var message = stringValue.ToString();

            // Every failure flag here is true, as in CreateOrderAsync. InvalidOrderId and
            // InvalidLabId reuse the shared order-not-found and receiver-not-found reasons that
            // UpdateOrderAsync also uses.
            switch (repositoryResult.Status)
            {
                case AddOrderToCartResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(
                        SiEStringResource.AddOrderToCartFailed,
                        true,
                        true,
                        true,
                        message);
                    break;
                case AddOrderToCartResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(
                        SiEStringResource.AddOrderToCartFailed,
                        true,
                        true,
                        true,
                        message);
                    break;
                case AddOrderToCartResultCode.AddOrderToCartSuccessful:
                    messageHandler.HandleResultSuccessful(
                        SiEStringResource.AddOrderToCartFailed,
                        message);
                    break;
                case AddOrderToCartResultCode.AddOrderToCartFailed:
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.AddOrderToCartFailed,
                        SiEStringResource.AddOrderToCartFailedReasonOccurred,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        message);
                    break;
                case AddOrderToCartResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(
                        SiEStringResource.AddOrderToCartFailed,
                        true,
                        message);
                    break;
                case AddOrderToCartResultCode.InvalidOrderId:
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.AddOrderToCartFailed,
                        SiEStringResource.OrderFailedReasonOrderNotFound,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        message);
                    break;
                case AddOrderToCartResultCode.InvalidLabId:
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.AddOrderToCartFailed,
                        SiEStringResource.OrderFailedReasonReceiverNotFound,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        message);
                    break;
                // NotFound differs from the other failures in this method. Its second flag and
                // last two flags are false.
                // AlreadyInCart is reported as a warning-level failure. The status is still
                // returned, so callers can treat the order as already present.
                case AddOrderToCartResultCode.OrderAlreadyInCart:
                    // Uses the same flag pattern as InvalidOrderId and InvalidLabId; only the
                    // reason resource differs. The caller still receives OrderAlreadyInCart in the
                    // returned status and can act on it.
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.AddOrderToCartFailed,
                        SiEStringResource.AddOrderToCartFailedReasonAlreadyInCart,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        message);
                    break;
                case AddOrderToCartResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(
                        SiEStringResource.AddOrderToCartFailed,
                        true,
                        true,
                        message);
                    break;
            }

            return repositoryResult;
        }

        #endregion

        #endregion

        #region update

        #region order

        /// <inheritdoc />
        public virtual async Task<UpdateOrderResult> UpdateOrderAsync(Guid sessionId, Guid orderId, Guid receiverId, DateTime? returnDate, bool returnTimeIsMandatory,
            string instruction, string patientNumber, string firstName, string lastName, string patientInternalId, char gender, DateTime? dateOfBirth,
            string insurance)
        {
            // Same argument list as AddOrderToCartAsync minus dentalCaseFileId. Missing dates get
            // the same DateTime.MinValue substitution.
            wsUpdateOrderResult webServiceResult = await cerecConnectOrderWcfClient
                .UpdateOrderAsync(sessionId, orderId, receiverId, returnDate ?? DateTime.MinValue,
                    returnTimeIsMandatory, instruction, patientNumber,
                    firstName, lastName, patientInternalId,
                    gender, dateOfBirth ?? DateTime.MinValue, insurance);
            UpdateOrderResult repositoryResult = AutoMapperWrapper.Mapper.Map<UpdateOrderResult>(webServiceResult);

            // Fields are appended in the same order as in AddOrderToCartAsync, so the two log
            // lines can be compared side by side.
            var stringValue = new StringBuilder();
            stringValue.AppendFormat("orderId = {0} | ", orderId);
            stringValue.AppendFormat("receiverId = {0} | ", receiverId);
            stringValue.AppendFormat("returnDate = {0} | ", returnDate ?? DateTime.MinValue);
            stringValue.AppendFormat("returnTimeIsMandatory = {0} | ", returnTimeIsMandatory);
            stringValue.AppendFormat("instruction = {0} | ", instruction);
            stringValue.AppendFormat("patientNumber = {0} | ", patientNumber);
            stringValue.AppendFormat("firstName = {0} | ", firstName);
            stringValue.AppendFormat("lastName = {0} | ", lastName);
            stringValue.AppendFormat("patientInternalId = {0} | ", patientInternalId);
            stringValue.AppendFormat("gender = {0} | ", gender);
            stringValue.AppendFormat("dateOfBirth = {0} | ", dateOfBirth ?? DateTime.MinValue);
            stringValue.AppendFormat("insurance = {0} | ", insurance);

            stringValue.AppendFormat("result = {0} | ", repositoryResult);
            var message = stringValue.ToString();

            // Unlike AddOrderToCartAsync, the trailing two flags are false on every failure path.
            // InvalidSession and InsufficientPermission also pass false for their first flags.
            switch (repositoryResult.Status)
            {
                case UpdateOrderResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(
                        SiEStringResource.UpdateOrderFailed,
                        true,
                        false,
                        false,
                        message);
                    break;
                case UpdateOrderResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(
                        SiEStringResource.UpdateOrderFailed,
                        true,
                        false,
                        false,
                        message);
                    break;
                case UpdateOrderResultCode.UpdateOrderSuccessful:
                    messageHandler.HandleResultSuccessful(
                        SiEStringResource.UpdateOrderFailed,
                        message);
                    break;
                case UpdateOrderResultCode.UpdateOrderFailed:
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.UpdateOrderFailed,
                        SiEStringResource.UpdateOrderFailedReasonOccurred,
                        true,
                        true,
                        LogType.Warn,
                        false,
                        false,
                        message);
                    break;
                case UpdateOrderResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(
                        SiEStringResource.UpdateOrderFailed,
                        false,
                        message);
                    break;
                case UpdateOrderResultCode.InvalidOrderId:
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.UpdateOrderFailed,
                        SiEStringResource.OrderFailedReasonOrderNotFound,
                        true,
                        true,
                        LogType.Warn,
                        false,
                        false,
                        message);
                    break;
                case UpdateOrderResultCode.InvalidLabId:
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.UpdateOrderFailed,
                        SiEStringResource.OrderFailedReasonReceiverNotFound,
                        true,
                        true,
                        LogType.Warn,
                        false,
                        false,
                        message);
                    break;
                // DeliveryTimePassed is a distinct code with its own reason text, reported at
                // Warning like the other failures.
                // Only the ...OnBase permission code is handled in this switch. Any other code not
                // listed here is returned silently.
                case UpdateOrderResultCode.InsufficientPermission:
                    // Permission denial passes false for both flags, the same as
                    // RemoveOrderFromCartAsync. Any status without a case in this switch is
                    // returned with no handler call.
                    await messageHandler.HandleResultInsufficientPermissionAsync(
                        SiEStringResource.UpdateOrderFailed,
                        false,
                        false,
                        message);
                    break;
            }

            return repositoryResult;
        }

        #endregion

        #endregion

        #region add

        #region mainDentalCaseFile

        /// <inheritdoc />
        public virtual async Task<AddFileResult> AddDentalCaseFileAsync(Guid sessionId, Guid orderId, string fileName, string filePath, long fileSize, DateTime fileDate,
            string checksum)
        {
            // Sends the same file fields as AddAdditionalFileAsync but to the service's
            // AddDentalCaseFileAsync, and reports under the SetMainDentalCaseFileFailed key.
            wsAddFileResult webServiceResult = await cerecConnectOrderWcfClient
                .AddDentalCaseFileAsync(sessionId, orderId, fileName, filePath, fileSize, fileDate, checksum);
            // Shares the AddFileResult type and AddFileResultCode values with
            // AddAdditionalFileAsync, so callers read both outcomes the same way.
            AddFileResult repositoryResult = AutoMapperWrapper.Mapper.Map<AddFileResult>(webServiceResult);
            var stringValue = new StringBuilder();
            stringValue.AppendFormat("orderId = {0} | ", orderId);
            stringValue.AppendFormat("fileName = {0} | ", fileName);
            stringValue.AppendFormat("filePath = {0} | ", filePath);
            stringValue.AppendFormat("fileSize = {0} | ", fileSize);
            stringValue.AppendFormat("fileDate = {0} | ", fileDate);
            stringValue.AppendFormat("checksum = {0} | ", checksum);
            stringValue.AppendFormat("result = {0} | ", repositoryResult);
            var message = stringValue.ToString();

            // The flag pattern differs from AddAdditionalFileAsync: here every failure path passes
            // true for all flags, as CreateOrderAsync does.
            switch (repositoryResult.Status)
            {
                case AddFileResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(
                        SiEStringResource.SetMainDentalCaseFileFailed,
                        true,
                        true,
                        true,
                        message);
                    break;
                case AddFileResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(
                        SiEStringResource.SetMainDentalCaseFileFailed,
                        true,
                        true,
                        true,
                        message);
                    break;
                case AddFileResultCode.AddFileSuccessful:
                    messageHandler.HandleResultSuccessful(
                        SiEStringResource.SetMainDentalCaseFileFailed,
                        message);
                    break;
                case AddFileResultCode.AddFileFailed:
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.SetMainDentalCaseFileFailed,
                        SiEStringResource.AddFileFailedReasonOccurred,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        message);
                    break;
                case AddFileResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.SetMainDentalCaseFileFailed,
                        true,
                        message);
                    break;
                case AddFileResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(
                        SiEStringResource.SetMainDentalCaseFileFailed,
                        true,
                        true,
                        message);
                    break;
            }

            return repositoryResult;
        }

        #endregion

        #endregion

        #region remove

        #region order

        /// <inheritdoc />
        public virtual async Task<RemoveOrderFromCartResult> RemoveOrderFromCartAsync(Guid sessionId, Guid orderId)
        {
            // Only the session and order id are sent. The log line therefore carries just orderId
            // and the result.
            wsRemoveOrderFromCartResult webServiceResult = await cerecConnectOrderWcfClient
                .RemoveOrderFromCartAsync(sessionId, orderId);
            RemoveOrderFromCartResult repositoryResult = AutoMapperWrapper.Mapper.Map<RemoveOrderFromCartResult>(webServiceResult);
            var stringValue = new StringBuilder();
            stringValue.AppendFormat("orderId = {0} | ", orderId);
            stringValue.AppendFormat("result = {0} | ", repositoryResult);
            var message = stringValue.ToString();

            // Same flag pattern as UpdateOrderAsync. The first flag is true on the unknown and
            // failed paths, the trailing flags are false, and InvalidSession and
            // InsufficientPermission pass false throughout.
            switch (repositoryResult.Status)
            {
                case RemoveOrderFromCartResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(
                        SiEStringResource.RemoveOrderFromCartFailed,
                        true,
                        false,
                        false,
                        message);
                    break;
                case RemoveOrderFromCartResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(
                        SiEStringResource.RemoveOrderFromCartFailed,
                        true,
                        false,
                        false,
                        message);
                    break;
                case RemoveOrderFromCartResultCode.RemoveOrderFromCartSuccessful:
                    messageHandler.HandleResultSuccessful(
                        SiEStringResource.RemoveOrderFromCartFailed,
                        message);
                    break;
                case RemoveOrderFromCartResultCode.RemoveOrderFromCartFailed:
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.RemoveOrderFromCartFailed,
                        SiEStringResource.RemoveOrderFromCartFailedReasonOccurred,
                        true,
                        true,
                        LogType.Warn,
                        false,
                        false,
                        message);
                    break;
                case RemoveOrderFromCartResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(
                        SiEStringResource.RemoveOrderFromCartFailed,
                        false,
                        message);
                    break;
                case RemoveOrderFromCartResultCode.InvalidOrderId:
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.RemoveOrderFromCartFailed,
                        SiEStringResource.RemoveOrderFromCartFailedReasonNotFound,
                        true,
                        true,
                        LogType.Warn,
                        false,
                        false,
                        message);
                    break;
                case RemoveOrderFromCartResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(
                        SiEStringResource.RemoveOrderFromCartFailed,
                        false,
                        false,
                        message);
                    break;
            }

            return repositoryResult;
        }

        #endregion

        #endregion

        #region get

        #region order

        /// <inheritdoc />
        public virtual async Task<GetOrderResult> GetOrderAsync(Guid sessionId, string baseAddress, Guid orderId)
        {
            // Query values for the GET. Guid.ToString yields the hyphenated form, and
            // true.ToString() is "True", so the dictionary always asks for
            // mapAnonymizedPatientNames=True.
            var parameter = new System.Collections.Generic.Dictionary<string, string>
            {
                {"sessionId", sessionId.ToString()},
                {"orderId", orderId.ToString()},
                {"mapAnonymizedPatientNames", true.ToString()}
            };

            // The URL is built by plain concatenation before getAsync sees it. baseAddress must
            // therefore already end with "/", or the path merges into the last segment.
            HttpResponseMessage response = await getAsync(baseAddress + "Order/GetOrder",
                parameter);
            // Default returned when no body is read or mapping yields null. Its status is unknown.
            var repositoryResult = new GetOrderResult {Status = GetOrderResultCode.unknown};

            // Three outer branches. A body that parses is routed by HTTP code and then by status.
            // A body that reads as null gets a generic client or server error. No Content object
            // at all gets the same generic error, chosen by the status code.
            if (response.Content != null)
            {
                // ReadAsAsync is the Web API client formatting extension and deserialises
                // according to the response content type. Its exceptions are not caught here and
                // propagate to the caller.
                RestModels.GetOrderResult containerResult =
                    await response.Content.ReadAsAsync<RestModels.GetOrderResult>();
                // A body that deserialises to null keeps the Unknown default and gets the
                // generic failure below.
                repositoryResult = AutoMapperWrapper.Mapper.Map<GetOrderResult>(containerResult) ?? repositoryResult;

                // Logging and routing run only for a parsed body. The Status inside the body picks
                // the handler, and the HTTP code limits which statuses are considered at all.
                if (containerResult != null)
                {
                    var stringValue = new StringBuilder();
                    stringValue.AppendFormat("orderId = {0} | ", orderId);
                    stringValue.AppendFormat("result = {0} | ", repositoryResult);
                    var message = stringValue.ToString();

                    // On 200, only GetOrderSuccessful is reported. Any other status inside a 200
                    // body is returned without a message.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (repositoryResult.Status == GetOrderResultCode.GetOrderSuccessful)
                        {
                            messageHandler.HandleResultSuccessful(
                                SiEStringResource.GetOrderFailed,
                                message);
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // The GetOrderSuccessful case is empty, so a 500 whose body claims success
                        // produces no message. The returned status still says success.
                        switch (repositoryResult.Status)
                        {
                            case GetOrderResultCode.unknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(
                                    SiEStringResource.GetOrderFailed,
                                    true,
                                    false,
                                    false,
                                    message);
                                break;
                            case GetOrderResultCode.unknown:
                                await messageHandler.HandleResultUnknownAsync(
                                    SiEStringResource.GetOrderFailed,
                                    true,
                                    false,
                                    false,
                                    message);
                                break;
                            case GetOrderResultCode.GetOrderSuccessful:
                                break;
                            case GetOrderResultCode.GetOrderFailed:
                                await messageHandler.HandleResultFailedAsync(
                                    SiEStringResource.GetOrderFailed,
                                    SiEStringResource.GetOrderFailedReasonOccurred,
                                    true,
                                    true,
                                    LogType.Warn,
                                    false,
                                    false,
                                    message);
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // Under 401, only InvalidSession and InsufficientPermission are reported,
                        // both with false flags. Other statuses pass silently.
                        switch (repositoryResult.Status)
                        {
                            case GetOrderResultCode.InvalidSession:
                                await messageHandler.HandleResultInvalidSessionAsync(
                                    SiEStringResource.GetOrderFailed,
                                    false,
                                    message);
                                break;
                            case GetOrderResultCode.InsufficientPermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(
                                    SiEStringResource.GetOrderFailed,
                                    false,
                                    false,
                                    message);
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.BadRequest &&
                             repositoryResult.Status == GetOrderResultCode.InvalidOrderId)
                    {
                        // Only a 400 that carries InvalidOrderId is reported, with the
                        // invalid-input reason rather than order-not-found. Any other HTTP code
                        // with a parsed body, such as 403 or 404, produces no message.
                        await messageHandler.HandleResultFailedAsync(
                            SiEStringResource.GetOrderFailed,
                            SiEStringResource.OrderFailedReasonInvalidInputData,
                            true,
                            true,
                            LogType.Warn,
                            false,
                            false,
                            message);
                    }
                }
                else
                {
                    // The body exists but reads as null, so there is no result to log and the
                    // reason phrase is logged instead. The first digit of the numeric code picks
                    // the reason: 404 gives "404", which starts with "4", so client error; 503
                    // gives server error. A 200 with a null body also lands on server error
                    // because "200" does not start with "4".
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.GetOrderFailed,
                        ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.HttpRequestResultClientError : SiEStringResource.HttpRequestResultServerError,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else
            {
                // No Content object: the same first-digit rule as above, written as an explicit
                // if/else.
                var statusCode = ((int)response.StatusCode).ToString();
                if (statusCode.StartsWith("4"))
                {
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.GetOrderFailed,
                        SiEStringResource.HttpRequestResultClientError,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.GetOrderFailed,
                        SiEStringResource.HttpRequestResultServerError,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            return repositoryResult;
        }

        #endregion

        #region iconOfReceiver

        /// <inheritdoc />
        public virtual async Task<GetReceiverIconResult> GetReceiverIconAsync(Guid sessionId, string baseAddress, Guid receiverId, bool useFlatIcon)
        {
            // iconType is "flat" when useFlatIcon is set and an empty string otherwise, so the key
            // is always present in the dictionary.
            var parameter = new System.Collections.Generic.Dictionary<string, string>
            {
                {"sessionId", sessionId.ToString()},
                {"receiverId", receiverId.ToString()},
                {"iconType", useFlatIcon ? "flat" : string.Empty}
            };

            // The path prefix here is CerecConnectOrder/, while GetOrderAsync and
            // ValidateOrderForPartnerAsync use Order/.
            string requestUri = baseAddress + "CerecConnectOrder/GetReceiverIcon";
            HttpResponseMessage response = await getAsync(requestUri, parameter);
            // This result enum uses capitalised member names (Unknown, UnknownError), unlike the
            // other result codes in this class.
            var repositoryResult = new GetReceiverIconResult {Status = GetLabIconResultCode.Unknown};

            if (response.Content != null)
            {
                RestModels.GetReceiverIconResult containerResult = await response.Content
                    .ReadAsAsync<RestModels.GetReceiverIconResult>();
                // If the mapper returns null, the Unknown default above is kept.
                repositoryResult = AutoMapperWrapper.Mapper.Map<GetReceiverIconResult>(containerResult) ?? repositoryResult;

                if (containerResult != null)
                {
                    var stringValue = new StringBuilder();
                    // The receiver id is written under the label labId in the log.
                    stringValue.AppendFormat("labId = {0} | ", receiverId);
                    stringValue.AppendFormat("result = {0} | ", repositoryResult);
                    var message = stringValue.ToString();

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // On 200 both success and IconNotFound are handled. IconNotFound uses the
                        // HandleResultFailedAsync overload without a reason resource, with its
                        // first flag false and LogType.Warn.
                        switch (repositoryResult.Status)
                        {
                            case GetLabIconResultCode.GetLabIconSuccessful:
                                messageHandler.HandleResultSuccessful(
                                    SiEStringResource.GetReceiverIconFailed,
                                    message);
                                break;
                            case GetLabIconResultCode.IconNotFound:
                                await messageHandler.HandleResultFailedAsync(
                                    SiEStringResource.GetReceiverIconFailed,
                                    false,
                                    LogType.Warn,
                                    false,
                                    false,
                                    message);
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // A 500 has no failed-status case here, only the two unknown codes. A body
                        // claiming success under 500 is left unreported.
                        switch (repositoryResult.Status)
                        {
                            case GetLabIconResultCode.UnknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(
                                    SiEStringResource.GetReceiverIconFailed,
                                    true,
                                    false,
                                    false,
                                    message);
                                break;
                            case GetLabIconResultCode.Unknown:
                                await messageHandler.HandleResultUnknownAsync(
                                    SiEStringResource.GetReceiverIconFailed,
                                    true,
                                    false,
                                    false,
                                    message);
                                break;
                            case GetLabIconResultCode.GetLabIconSuccessful:
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // The 401 handling matches GetOrderAsync, including false flags for both
                        // statuses.
                        switch (repositoryResult.Status)
                        {
                            case GetLabIconResultCode.InvalidSession:
                                await messageHandler.HandleResultInvalidSessionAsync(
                                    SiEStringResource.GetReceiverIconFailed,
                                    false,
                                    message);
                                break;
                            case GetLabIconResultCode.InsufficientPermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(
                                    SiEStringResource.GetReceiverIconFailed,
                                    false,
                                    false,
                                    message);
                                break;
                        }
                    }
                }
                else
                {
                    // A body that reads as null gets the same first-digit rule as GetOrderAsync: a
                    // code starting with "4" is a client error, anything else a server error.
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.GetReceiverIconFailed,
                        ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.HttpRequestResultClientError : SiEStringResource.HttpRequestResultServerError,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else
            {
                // No Content object: the same rule, split into two explicit calls.
                var statusCode = ((int)response.StatusCode).ToString();
                if (statusCode.StartsWith("4"))
                {
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.GetReceiverIconFailed,
                        SiEStringResource.HttpRequestResultClientError,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.GetReceiverIconFailed,
                        SiEStringResource.HttpRequestResultServerError,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            return repositoryResult;
        }

        #endregion

        #endregion

        #region submit

        #region cart

        /// <inheritdoc />
        public virtual async Task<SubmitCartResult> SubmitSelectedOrdersFromCartAsync(Guid sessionId, string username,
            string password, Guid[] selectedOrders)
        {
            // selectedOrders.ToList() throws ArgumentNullException for a null array, before any
            // request is sent. An empty array is forwarded as an empty list.
            wsSubmitCartResult webServiceResult = await cerecConnectOrderWcfClient
                .SubmitSelectedOrdersFromCartAsync(sessionId, username, password, selectedOrders.ToList());
            // Mapped before logging so the result text can end the log line.
            SubmitCartResult repositoryResult = AutoMapperWrapper.Mapper.Map<SubmitCartResult>(webServiceResult);
            var stringValue = new StringBuilder();
            // The password is sent to the server as given. The log text writes "***" in its place,
            // so it never appears in messages from this method.
            stringValue.AppendFormat("username = {0} | ", username);
            stringValue.AppendFormat("password = {0} | ", "***");
            stringValue.AppendFormat("selectedOrders = {0} | ", selectedOrders);
            stringValue.AppendFormat("result = {0} | ", repositoryResult);
            var message = stringValue.ToString();

            // Except for permission denial, routing and all-true flags follow CreateOrderAsync.
            switch (repositoryResult.Status)
            {
                case SubmitCartResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(
                        SiEStringResource.SubmitCartFailed,
                        true,
                        true,
                        true,
                        message);
                    break;
                case SubmitCartResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(
                        SiEStringResource.SubmitCartFailed,
                        true,
                        true,
                        true,
                        message);
                    break;
                case SubmitCartResultCode.SubmitCartSuccessful:
                    messageHandler.HandleResultSuccessful(
                        SiEStringResource.SubmitCartFailed,
                        message);
                    break;
                case SubmitCartResultCode.SubmitCartFailed:
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.SubmitCartFailed,
                        SiEStringResource.SubmitCartFailedReasonOccurred,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        message);
                    break;
                case SubmitCartResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(
                        SiEStringResource.SubmitCartFailed,
                        true,
                        message);
                    break;
                case SubmitCartResultCode.InsufficientPermission:
                    // Permission denial uses HandleResultMessageAsync at LogType.Info with a
                    // base-specific reason. Most SOAP-style methods here use
                    // HandleResultInsufficientPermissionAsync instead.
                    await messageHandler.HandleResultMessageAsync(
                        SiEStringResource.SubmitCartFailed,
                        SiEStringResource.SubmitCartFailedReasonInsufficientPermissionOnBase,
                        true, false, LogType.Info, false,
                        false, true, message);
                    break;
            }

            return repositoryResult;
        }

        #endregion

        #region atLaborSelectList

        /// <inheritdoc />
        public virtual async Task<GetFavoriteReceiversSelectListResult> GetFavoriteReceiversSelectListAsync(Guid sessionId,
            string baseAddress,
            CancellationToken ct = default(CancellationToken))
        {
            // The only GET-based method that takes a token. The token reaches both getAsync and
            // ReadAsAsync, and three checkpoints return unknown without reporting anything.
            if (ct.IsCancellationRequested)
            {
                return new GetFavoriteReceiversSelectListResult {Status = GetFavoriteLabsResultCode.unknown};
            }

            // Only the session id is sent as a query value.
            var parameter = new System.Collections.Generic.Dictionary<string, string>
            {
                {"sessionId", sessionId.ToString()}
            };

            string requestUri = baseAddress + "CerecConnectOrder/GetFavoriteReceiversSelectList";
            // Passing ct here lets a cancel abort the HTTP request itself, not just skip the
            // processing afterwards.
            HttpResponseMessage response = await getAsync(requestUri, parameter, ct);
            var repositoryResult =
                new GetFavoriteReceiversSelectListResult {Status = GetFavoriteLabsResultCode.unknown};

            // Checked after the response arrives but before its body is read, so a late cancel
            // skips reading and reporting.
            if (ct.IsCancellationRequested)
            {
                return new GetFavoriteReceiversSelectListResult {Status = GetFavoriteLabsResultCode.unknown};
            }

            if (response.Content != null)
            {
                RestModels.GetFavoriteReceiversSelectListResult containerResult = await response.Content
                    .ReadAsAsync<RestModels.GetFavoriteReceiversSelectListResult>(ct);
                // If the mapper returns null, the unknown default is kept.
                repositoryResult =
                    AutoMapperWrapper.Mapper.Map<GetFavoriteReceiversSelectListResult>(containerResult) ?? repositoryResult;

                // Checked after mapping. A cancel that arrives while the body is being read
                // discards the mapped list and returns a fresh unknown result.
                if (ct.IsCancellationRequested)
                {
                    return new GetFavoriteReceiversSelectListResult { Status = GetFavoriteLabsResultCode.unknown };
                }

                if (containerResult != null)
                {
                    // Uses the same "no parameters" form as CreateOrderAsync, since the session id
                    // is not logged.
                    var message = string.Format("no parameters | result = {0} | ", repositoryResult);

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // As in GetOrderAsync, a 200 only reports the success status; any other
                        // status in a 200 body passes silently.
                        if (repositoryResult.Status == GetFavoriteLabsResultCode.GetFavoriteLabsSuccessful)
                        {
                            messageHandler.HandleResultSuccessful(
                                SiEStringResource.GetFavoriteLabsListFailed,
                                message);
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // Flags here are all true, unlike GetOrderAsync, whose 500 and 401 paths
                        // pass false for the trailing flags.
                        switch (repositoryResult.Status)
                        {
                            case GetFavoriteLabsResultCode.unknownError:
                                await messageHandler.HandleResultUnknownErrorAsync(
                                    SiEStringResource.GetFavoriteLabsListFailed,
                                    true,
                                    true,
                                    true,
                                    message);
                                break;
                            case GetFavoriteLabsResultCode.unknown:
                                await messageHandler.HandleResultUnknownAsync(
                                    SiEStringResource.GetFavoriteLabsListFailed,
                                    true,
                                    true,
                                    true,
                                    message);
                                break;
                            case GetFavoriteLabsResultCode.GetFavoriteLabsSuccessful:
                                break;
                            case GetFavoriteLabsResultCode.GetFavoriteLabsFailed:
                                await messageHandler.HandleResultFailedAsync(
                                    SiEStringResource.GetFavoriteLabsListFailed,
                                    SiEStringResource.GetFavoriteLabsListFailedReasonOccurred,
                                    true,
                                    true,
                                    LogType.Warn,
                                    true,
                                    true,
                                    message);
                                break;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // Under 401 both statuses pass true flags, again unlike GetOrderAsync.
                        switch (repositoryResult.Status)
                        {
                            case GetFavoriteLabsResultCode.InvalidSession:
                                await messageHandler.HandleResultInvalidSessionAsync(
                                    SiEStringResource.GetFavoriteLabsListFailed,
                                    true,
                                    message);
                                break;
                            case GetFavoriteLabsResultCode.InsufficientPermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(
                                    SiEStringResource.GetFavoriteLabsListFailed,
                                    true,
                                    true,
                                    message);
                                break;
                        }
                    }
                }
                else
                {
                    // A body that reads as null uses the first-digit rule: codes whose text starts
                    // with "4" are client errors, all others server errors.
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.GetFavoriteLabsListFailed,
                        ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.HttpRequestResultClientError : SiEStringResource.HttpRequestResultServerError,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        "reasonPhrase: " + response.ReasonPhrase);
                }
            }
            else
            {
                // No Content object: the same rule as explicit branches. The reason phrase is
                // logged because there is no result to show.
                var statusCode = ((int)response.StatusCode).ToString();
                if (statusCode.StartsWith("4"))
                {
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.GetFavoriteLabsListFailed,
                        SiEStringResource.HttpRequestResultClientError,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.GetFavoriteLabsListFailed,
                        SiEStringResource.HttpRequestResultServerError,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            return repositoryResult;
        }

        #endregion

        #endregion

        #region validate

        #region order

        /// <inheritdoc />
        public virtual async Task<bool> ValidateOrderForPartnerAsync(Guid sessionId, Guid orderId,
            string partnerName, string baseAddress)
        {
            // Starts false, and only the 200-with-Valid branch sets it to true. Every error,
            // missing body or other status returns false, so this value alone cannot separate a
            // rejected order from a failed request.
            bool retVal = false;

            // partnerName is forwarded as given. The two ids use the hyphenated Guid format.
            var parameter = new System.Collections.Generic.Dictionary<string, string>
            {
                { "sessionId", sessionId.ToString() }, { "orderId", orderId.ToString() },
                { "partnerName", partnerName }
            };

            // No token is accepted, so this request cannot be cancelled by the caller.
            HttpResponseMessage response = await getAsync(
                baseAddress + "Order/ValidateOrderForPartner",
                parameter);
            if (response.Content != null)
            {
                // The REST model is used directly, without AutoMapper. Its Status is compared with
                // ValidateOrderForPartnerResultCode values.
                RestModels.ValidateOrderForPartnerResult containerResult = await response.Content
                    .ReadAsAsync<RestModels.ValidateOrderForPartnerResult>();
                // A body that reads as null is not reported and leads to a false return.
                if (containerResult != null)
                {
                    // Unlike the StringBuilder-based methods, the message is built with
                    // interpolation, but it keeps the same "name = value | " layout.
                    string message = $"orderId = {orderId} | " +
                                     $"partnerName = {partnerName} | " +
                                     $"result = {containerResult} | ";

                    // Every 200 body goes to HandleResultSuccessful, whatever its status. The
                    // return value then depends on Status alone, so a 200 with a non-Valid status
                    // returns false after a success log.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        messageHandler.HandleResultSuccessful(SiEStringResource.ValidateOrderForPartnerFailed,
                            message);

                        if (containerResult.Status == ValidateOrderForPartnerResultCode.Valid)
                        {
                            retVal = true;
                        }
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // Under 401, only InvalidSession and InsufficientPermission are reported,
                        // both with true flags. Other statuses pass silently.
                        switch (containerResult.Status)
                        {
                            case ValidateOrderForPartnerResultCode.InvalidSession:
                                await messageHandler.HandleResultInvalidSessionAsync(
                                    SiEStringResource.ValidateOrderForPartnerFailed,
                                    true,
                                    message);
                                break;
                            case ValidateOrderForPartnerResultCode.InsufficientPermission:
                                await messageHandler.HandleResultInsufficientPermissionAsync(
                                    SiEStringResource.ValidateOrderForPartnerFailed,
                                    true,
                                    true,
                                    message);
                                break;
                        }
                    }
                    else
                    {
                        // Any other HTTP code with a parsed body, such as 400 or 500, goes to the
                        // reason-less failure overload with its first flag false.
                        await messageHandler.HandleResultFailedAsync(
                            SiEStringResource.ValidateOrderForPartnerFailed,
                            false,
                            LogType.Warn,
                            false,
                            false,
                            message);
                    }
                }
            }
            else if (((int)response.StatusCode).ToString().StartsWith("4"))
            {
                // No Content object: a code whose decimal text starts with "4" is a client error,
                // so 403 is reported as client error and 500 as server error.
                await messageHandler.HandleResultFailedAsync(
                    SiEStringResource.ValidateOrderForPartnerFailed,
                    SiEStringResource.HttpRequestResultClientError,
                    true,
                    true,
                    LogType.Warn,
                    true,
                    true,
                    "reasonPhrase: " + response.ReasonPhrase);
            }
            else
            {
                await messageHandler.HandleResultFailedAsync(
                    SiEStringResource.ValidateOrderForPartnerFailed,
                    SiEStringResource.HttpRequestResultServerError,
                    true,
                    true,
                    LogType.Warn,
                    true,
                    true,
                    "reasonPhrase: " + response.ReasonPhrase);
            }
            
            // The handler calls above only report outcomes; this boolean is the only thing the
            // caller gets back.
            return retVal;
        }

        #endregion

        #endregion

        #region image catalog

        /// <summary>
        /// Not virtual, unlike every other public method of the class. It still follows the
        /// SOAP-style pattern: map the input, call the server, map back, log, then route by status.
        /// </summary>
        public async Task<AddImageCatalogsResult> AddImageCatalogsAsync(Guid sessionId, Guid orderId,
            ImageCatalog[] imageCatalogs)
        {
            // The catalog array is converted by the shared mapper to a List of wsImageCatalog to
            // match the SOAP parameter type.
            wsAddImageCatalogsResult webServiceResult = await cerecConnectOrderWcfClient
                .AddImageCatalogsAsync(sessionId, orderId, AutoMapperWrapper.Mapper.Map<ImageCatalog[], System.Collections.Generic.List<wsImageCatalog>>(imageCatalogs));
            AddImageCatalogsResult repositoryResult = AutoMapperWrapper.Mapper.Map<AddImageCatalogsResult>(webServiceResult);

            var stringValue = new StringBuilder();
            // The only method in this class whose log text includes the session id.
            stringValue.AppendFormat("sessionId = {0} | ", sessionId);
            stringValue.AppendFormat("orderId = {0} | ", orderId);
            stringValue.AppendFormat("imageCatalogs = {0} | ", imageCatalogs.ToSeparatedString(", "));
            stringValue.AppendFormat("result = {0} | ", repositoryResult);
            var message = stringValue.ToString();

            // Only the five listed statuses produce a message; any other is returned silently.
            // Failure flags are all true, as in CreateOrderAsync.
            switch (repositoryResult.Status)
            {
                case AddImageCatalogsResultCode.unknownError:
                    await messageHandler.HandleResultUnknownErrorAsync(
                        SiEStringResource.AddImageCatalogFailed,
                        true,
                        true,
                        true,
                        message);
                    break;
                case AddImageCatalogsResultCode.unknown:
                    await messageHandler.HandleResultUnknownAsync(
                        SiEStringResource.AddImageCatalogFailed,
                        true,
                        true,
                        true,
                        message);
                    break;
                case AddImageCatalogsResultCode.AddImageCatalogsSuccessful:
                    messageHandler.HandleResultSuccessful(
                        SiEStringResource.AddImageCatalogFailed,
                        message);
                    break;
                case AddImageCatalogsResultCode.AddImageCatalogsFailed:
                    await messageHandler.HandleResultFailedAsync(
                        SiEStringResource.AddImageCatalogFailed,
                        SiEStringResource.AddImageCatalogFailedReasonOccurred,
                        true,
                        true,
                        LogType.Warn,
                        true,
                        true,
                        message);
                    break;
                // There is no permission case after this one, so a permission-related status would
                // end this switch without a report.
                case AddImageCatalogsResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(
                        SiEStringResource.AddImageCatalogFailed,
                        true,
                        message);
                    break;
            }
            
            return repositoryResult;
        }

        #endregion

        #endregion
    }
}
