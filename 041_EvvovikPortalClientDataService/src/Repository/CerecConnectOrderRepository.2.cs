/*
 * Sends order-related requests to a dental portal server and reports each outcome through a
 * message handler. Most operations go through an injected asynchronous service client. Four of
 * them are REST GET calls made with getAsync, which comes from HttpBaseRepository. Every method
 * has the same shape: send the request, map the wire result to a domain result with the shared
 * AutoMapper instance, and build a pipe-separated resultInfo text of the inputs and the result. It
 * then picks a handler call from the result status, and for the REST calls also from the HTTP
 * status code. The handler only reports, so callers must check Status or the returned bool
 * themselves.
 */
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using System;
using System.Collections.Generic;
using Wsintf = Evvovik.DentalPortal.Server.Interface;
using Wsmodels = Evvovik.DentalPortal.Server.WebService.SoapService.RestModels;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.DataService.Repository.Interface;

namespace Evvovik.PortalClient.DataService.Repository
{
	/// <summary>
	/// Implements ICerecConnectOrderRepository on top of HttpBaseRepository. All public methods
	/// except AddImageCatalogsAsync are virtual, so a subclass can override a single call. The
	/// class keeps no state beyond its two injected dependencies.
	/// </summary>
	public class CerecConnectOrderRepository : HttpBaseRepository, ICerecConnectOrderRepository
	{
		#region Private Fields

		/// <summary>
		/// This service proxy is used by every non-REST method. Its results arrive as Wsintf types
		/// and are mapped to domain result types before any status is inspected.
		/// </summary>
		private readonly SiICerecConnectOrderAsync cerecConnectOrderWcfClient;
		/// <summary>
		/// Receives every success, failure and session report from this class. The same instance is
		/// also handed to the base constructor, so this class and its base report through one
		/// handler.
		/// </summary>
		private readonly IMessageHandler messageHandler;

		#endregion

		#region Constructors

		/// <summary>
		/// Stores both dependencies as given, with no null checks. A null client or handler only
		/// shows up when a method first uses it.
		/// </summary>
		public CerecConnectOrderRepository
		(
			SiICerecConnectOrderAsync cerecConnectOrderWcfClient,
			IMessageHandler messageHandler
		)
			:
			base(messageHandler)
		{
			this.cerecConnectOrderWcfClient = cerecConnectOrderWcfClient;
			this.messageHandler = messageHandler;
		}

		#endregion

		#region Public Methods

		public virtual async Task<CreateOrderResult> CreateOrderAsync(Guid sessionId, ScanMode scanMode)
		{
			// The scan mode is mapped to the wire enum inside the argument list, so a mapping
			// failure throws before any request is sent. Exceptions from the client call are not
			// caught here and reach the caller.
			Wsintf.wsCreateOrderResult result = await cerecConnectOrderWcfClient.CreateOrderWithScanningInfoAsync(sessionId, AutoMapperWrapper.Mapper.Map<Wsintf.wsScanMode>(scanMode));

			// The mapped result is what the method returns. Its ToString supplies the text after
			// "result =" in the log line built next.
			CreateOrderResult retval = AutoMapperWrapper.Mapper.Map<CreateOrderResult>(result);

			// The session id is never written into resultInfo, so this call records only the
			// mapped result.
			string resultInfo = string.Format("no parameters | result = {0} | ", retval);
			// The switch only reports and never changes retval. A status outside the six listed
			// cases gets no message but is still returned. HandleResultSuccessful is called
			// without await, while every other handler returns a task that is awaited before the
			// method returns.
			switch (retval.Status)
			{
				case CreateOrderResultCode.UnknownError:
					await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.wsCreateOrder, true, true, true, resultInfo);
					break;
				case CreateOrderResultCode.Unknown:
					await messageHandler.HandleResultUnknownAsync(SiEStringResource.wsCreateOrder, true, true, true, resultInfo);
					break;
				case CreateOrderResultCode.Successful:
					messageHandler.HandleResultSuccessful(SiEStringResource.wsCreateOrder, resultInfo);
					break;
				case CreateOrderResultCode.Failed:
					// Failed passes its own resource text with the flag set true, true, File,
					// true, true. That same set is used for rejections in AddRestorationAsync,
					// AddOrderToCartAsync, AddDentalCaseFileAsync,
					// SubmitSelectedOrdersFromCartAsync and AddImageCatalogsAsync.
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsCreateOrder, SiEStringResource.wsCreateOrderResultFailed, true, true, LogType.File, true, true, resultInfo);
					break;
				case CreateOrderResultCode.InvalidSession:
					await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.wsCreateOrder, true, resultInfo);
					break;
				case CreateOrderResultCode.InsufficientPermission:
					await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.wsCreateOrder, true, true, resultInfo);
					break;
			}

			return retval;
		}

		/// <summary>
		/// Adds one restoration to an existing order: its elements, type, material data, final and
		/// stump shades, and a free meta-information string. All string inputs are passed to the
		/// service unchanged.
		/// </summary>
		public virtual async Task<AddRestorationResult> AddRestorationAsync(Guid sessionId, Guid orderId, RestorationElement[] restorationElements, string restorationType, string material, string materialClass, string materialCompany, string finalShadeGuide, string finalShadeColor, string stumpShadeGuide, string stumpShadeColor, string metaInfo)
		{
			// AutoMapper converts the whole element array to a List of wire elements in one call,
			// before the request. The remaining arguments follow in the order the client method
			// expects.
			Wsintf.wsAddRestorationResult result = await cerecConnectOrderWcfClient.AddRestorationWithMetaInfoAsync(sessionId, orderId, AutoMapperWrapper.Mapper.Map<RestorationElement[], List<Wsintf.wsRestorationElement>>(restorationElements), restorationType, material, materialClass, materialCompany, finalShadeGuide, finalShadeColor, stumpShadeGuide, stumpShadeColor, metaInfo);

			AddRestorationResult retval = AutoMapperWrapper.Mapper.Map<AddRestorationResult>(result);

			// resultInfo lists every input except the session id, each as "name = value | ", and
			// ends with the result. This gives one log line such as "orderId = … | material = … |
			// result = … | ".
			StringBuilder sbResultInfo = new StringBuilder();
			sbResultInfo.AppendFormat("orderId = {0} | ", orderId);
			// The element array is flattened with a ", " separator so that all elements fit on the
			// single log line.
			sbResultInfo.AppendFormat("restorationElements = {0} | ", restorationElements.ToSeparatedString(", "));
			sbResultInfo.AppendFormat("restorationType = {0} | ", restorationType);
			sbResultInfo.AppendFormat("material = {0} | ", material);
			sbResultInfo.AppendFormat("materialClass = {0} | ", materialClass);
			sbResultInfo.AppendFormat("materialCompany = {0} | ", materialCompany);
			sbResultInfo.AppendFormat("finalShadeGuide = {0} | ", finalShadeGuide);
			sbResultInfo.AppendFormat("finalShadeColor = {0} | ", finalShadeColor);
			sbResultInfo.AppendFormat("stumpShadeGuide = {0} | ", stumpShadeGuide);
			sbResultInfo.AppendFormat("stumpShadeColor = {0} | ", stumpShadeColor);
			sbResultInfo.AppendFormat("metaInfo = {0} | ", metaInfo);
			sbResultInfo.AppendFormat("result = {0} | ", retval);

			string resultInfo = sbResultInfo.ToString();
			// Seven statuses are handled. Apart from UnknownError, Unknown, Successful,
			// InvalidSession and InsufficientPermission, both rejections go through
			// HandleResultFailedAsync with the full true, true, File, true, true flags.
			switch (retval.Status)
			{
				case AddRestorationResultCode.UnknownError:
					await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.wsAddRestoration, true, true, true, resultInfo);
					break;
				case AddRestorationResultCode.Unknown:
					await messageHandler.HandleResultUnknownAsync(SiEStringResource.wsAddRestoration, true, true, true, resultInfo);
					break;
				case AddRestorationResultCode.Successful:
					messageHandler.HandleResultSuccessful(SiEStringResource.wsAddRestoration, resultInfo);
					break;
				case AddRestorationResultCode.Failed:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsAddRestoration, SiEStringResource.wsAddRestorationResultFailed, true, true, LogType.File, true, true, resultInfo);
					break;
				case AddRestorationResultCode.InvalidSession:
					await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.wsAddRestoration, true, resultInfo);
					break;
				case AddRestorationResultCode.InsufficientPermission:
					await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.wsAddRestoration, true, true, resultInfo);
					break;
				// MaterialInfoCouldNotBeSet has its own message text but the same flags as Failed.
				// The status itself reaches the caller unchanged, so the caller can tell the two
				// apart.
				case AddRestorationResultCode.MaterialInfoCouldNotBeSet:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsAddRestoration, SiEStringResource.AddRestorationMaterialInfoNotSet, true, true, LogType.File, true, true, resultInfo);
					break;
			}

			return retval;
		}

		/// <summary>
		/// Sends only metadata for an additional file of an order: name, path, size, date and
		/// checksum. No file content passes through this call.
		/// </summary>
		public virtual async Task<AddFileResult> AddAdditionalFileAsync(Guid sessionId, Guid orderId, string fileName, string filePath, long fileSize, System.DateTime fileDate, string checksum)
		{
			Wsintf.wsAddFileResult result = await cerecConnectOrderWcfClient.AddAdditionalFileAsync(sessionId, orderId, fileName, filePath, fileSize, fileDate, checksum);

			AddFileResult retval = AutoMapperWrapper.Mapper.Map<AddFileResult>(result);

			StringBuilder sbResultInfo = new StringBuilder();
			sbResultInfo.AppendFormat("orderId = {0} | ", orderId);
			sbResultInfo.AppendFormat("fileName = {0} | ", fileName);
			sbResultInfo.AppendFormat("filePath = {0} | ", filePath);
			sbResultInfo.AppendFormat("fileSize = {0} | ", fileSize);
			// AppendFormat is given no format provider here, so fileDate and fileSize are
			// formatted with the current culture. The log text therefore varies with the culture
			// the process runs under.
			sbResultInfo.AppendFormat("fileDate = {0} | ", fileDate);
			sbResultInfo.AppendFormat("checksum = {0} | ", checksum);
			sbResultInfo.AppendFormat("result = {0} | ", retval);

			string resultInfo = sbResultInfo.ToString();
			// The status-to-handler mapping matches CreateOrderAsync. The flags differ:
			// UnknownError and Unknown pass true, false, false; InvalidSession passes false;
			// InsufficientPermission passes false, false; and Failed ends with false, false
			// instead of true, true.
			switch (retval.Status)
			{
				case AddFileResultCode.UnknownError:
					await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.wsAddFile, true, false, false, resultInfo);
					break;
				case AddFileResultCode.Unknown:
					await messageHandler.HandleResultUnknownAsync(SiEStringResource.wsAddFile, true, false, false, resultInfo);
					break;
				case AddFileResultCode.Successful:
					messageHandler.HandleResultSuccessful(SiEStringResource.wsAddFile, resultInfo);
					break;
				case AddFileResultCode.Failed:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsAddFile, SiEStringResource.wsAddFileResultFailed, true, true, LogType.File, false, false, resultInfo);
					break;
				case AddFileResultCode.InvalidSession:
					await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.wsAddFile, false, resultInfo);
					break;
				case AddFileResultCode.InsufficientPermission:
					await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.wsAddFile, false, false, resultInfo);
					break;
				// InvalidOrderId and OrderLocked each use their own add-file text. They differ
				// from Failed only in the second flag, which is false here and true for Failed.
				case AddFileResultCode.InvalidOrderId:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsAddFile, SiEStringResource.wsAddFileResultInvalidOrderId, true, false, LogType.File, false, false, resultInfo);
					break;
				case AddFileResultCode.OrderLocked:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsAddFile, SiEStringResource.wsAddFileResultOrderLocked, true, false, LogType.File, false, false, resultInfo);
					break;
			}

			return retval;
		}

		/// <summary>
		/// Removes the additional file identified by fileId from the given order. Only the two ids
		/// and the mapped result are written into resultInfo.
		/// </summary>
		public virtual async Task<RemoveFileResult> RemoveAdditionalFileAsync(Guid sessionId, Guid orderId, Guid fileId)
		{
			Wsintf.wsRemoveFileResult result = await cerecConnectOrderWcfClient.RemoveAdditionalFileAsync(sessionId, orderId, fileId);

			RemoveFileResult retval = AutoMapperWrapper.Mapper.Map<RemoveFileResult>(result);

			StringBuilder sbResultInfo = new StringBuilder();
			sbResultInfo.AppendFormat("orderId = {0} | ", orderId);
			sbResultInfo.AppendFormat("fileId = {0} | ", fileId);
			sbResultInfo.AppendFormat("result = {0} | ", retval);

			string resultInfo = sbResultInfo.ToString();
			// Ten statuses are handled. The five rejection cases (Failed, InvalidOrderId,
			// InvalidFileId, RemovalFailed and OrderLocked) all pass true, true, File, false,
			// false.
			switch (retval.Status)
			{
				case RemoveFileResultCode.UnknownError:
					await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.wsRemoveFile, true, false, false, resultInfo);
					break;
				case RemoveFileResultCode.Unknown:
					await messageHandler.HandleResultUnknownAsync(SiEStringResource.wsRemoveFile, true, false, false, resultInfo);
					break;
				case RemoveFileResultCode.Successful:
					messageHandler.HandleResultSuccessful(SiEStringResource.wsRemoveFile, resultInfo);
					break;
				case RemoveFileResultCode.Failed:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsRemoveFile, SiEStringResource.wsRemoveFileResultFailed, true, true, LogType.File, false, false, resultInfo);
					break;
				case RemoveFileResultCode.InvalidSession:
					await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.wsRemoveFile, false, resultInfo);
					break;
				case RemoveFileResultCode.InsufficientPermission:
					await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.wsRemoveFile, false, false, resultInfo);
					break;
				// InvalidOrderId and OrderLocked reuse the add-file message texts, so users see
				// the same wording for adding and removing. The operation name passed first still
				// identifies the remove call.
				case RemoveFileResultCode.InvalidOrderId:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsRemoveFile, SiEStringResource.wsAddFileResultInvalidOrderId, true, true, LogType.File, false, false, resultInfo);
					break;
				case RemoveFileResultCode.InvalidFileId:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsRemoveFile, SiEStringResource.wsRemoveFileResultInvalidFileId, true, true, LogType.File, false, false, resultInfo);
					break;
				case RemoveFileResultCode.RemovalFailed:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsRemoveFile, SiEStringResource.wsRemoveFileResultRemovalFailed, true, true, LogType.File, false, false, resultInfo);
					break;
				case RemoveFileResultCode.OrderLocked:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsRemoveFile, SiEStringResource.wsAddFileResultOrderLocked, true, true, LogType.File, false, false, resultInfo);
					break;
			}

			return retval;
		}

		/// <summary>
		/// Puts an order into the cart together with its dental case file, receiver, return date
		/// and instruction. It also sends the patient's number, name, internal id, gender, birth
		/// date and insurance.
		/// </summary>
		public virtual async Task<AddOrderToCartResult> AddOrderToCartAsync(Guid sessionId, Guid orderId, Guid dentalCaseFileId, Guid receiverId, DateTime? returnDate, bool returnTimeIsMandatory, string instruction, string patientNumber, string firstName, string lastName, string patientInternalId, char gender, DateTime? dateOfBirth, string insurance)
		{
			// The client takes non-nullable dates, so a null returnDate or dateOfBirth is sent as
			// DateTime.MinValue, 0001-01-01 00:00:00. A caller passing DateTime.MinValue therefore
			// produces exactly the same request as one passing null.
			Wsintf.wsAddOrderToCartResult result = await cerecConnectOrderWcfClient.AddOrderToCartAsync(sessionId, orderId, dentalCaseFileId, receiverId, returnDate.GetValueOrDefault(DateTime.MinValue), returnTimeIsMandatory, instruction, patientNumber, firstName, lastName, patientInternalId, gender, dateOfBirth.GetValueOrDefault(DateTime.MinValue), insurance);

			AddOrderToCartResult retval = AutoMapperWrapper.Mapper.Map<AddOrderToCartResult>(result);

			StringBuilder sbResultInfo = new StringBuilder();
			// The log text holds the patient's name, number, internal id, gender, birth date and
			// insurance in clear text, next to the ids.
			sbResultInfo.AppendFormat("orderId = {0} | ", orderId);
			sbResultInfo.AppendFormat("dentalCaseFileId = {0} | ", dentalCaseFileId);
			sbResultInfo.AppendFormat("receiverId = {0} | ", receiverId);
			// The same MinValue substitution is applied to the log text. A null date appears as
			// the formatted MinValue, not as an empty value.
			sbResultInfo.AppendFormat("returnDate = {0} | ", returnDate.GetValueOrDefault(DateTime.MinValue));
			sbResultInfo.AppendFormat("returnTimeIsMandatory = {0} | ", returnTimeIsMandatory);
			sbResultInfo.AppendFormat("instruction = {0} | ", instruction);
			sbResultInfo.AppendFormat("patientNumber = {0} | ", patientNumber);
			sbResultInfo.AppendFormat("firstName = {0} | ", firstName);
			sbResultInfo.AppendFormat("lastName = {0} | ", lastName);
			sbResultInfo.AppendFormat("patientInternalId = {0} | ", patientInternalId);
			sbResultInfo.AppendFormat("gender = {0} | ", gender);
			sbResultInfo.AppendFormat("dateOfBirth = {0} | ", dateOfBirth.GetValueOrDefault(DateTime.MinValue));
			sbResultInfo.AppendFormat("insurance = {0} | ", insurance);
			sbResultInfo.AppendFormat("result = {0} | ", retval);

			string resultInfo = sbResultInfo.ToString();
			// Eleven statuses are handled. Every rejection passes true, true, File, true, true,
			// except OrderEmpty.
			switch (retval.Status)
			{
				case AddOrderToCartResultCode.UnknownError:
					await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.wsAddOrderToCart, true, true, true, resultInfo);
					break;
				case AddOrderToCartResultCode.Unknown:
					await messageHandler.HandleResultUnknownAsync(SiEStringResource.wsAddOrderToCart, true, true, true, resultInfo);
					break;
				case AddOrderToCartResultCode.Successful:
					messageHandler.HandleResultSuccessful(SiEStringResource.wsAddOrderToCart, resultInfo);
					break;
				case AddOrderToCartResultCode.Failed:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsAddOrderToCart, SiEStringResource.wsAddOrderToCartResultFailed, true, true, LogType.File, true, true, resultInfo);
					break;
				case AddOrderToCartResultCode.InvalidSession:
					await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.wsAddOrderToCart, true, resultInfo);
					break;
				case AddOrderToCartResultCode.InvalidOrderId:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsAddOrderToCart, SiEStringResource.wsAddOrderToCartReslultInvalidOrderId, true, true, LogType.File, true, true, resultInfo);
					break;
				case AddOrderToCartResultCode.InvalidReceiverId:
					// InvalidReceiverId shares its message text with the InvalidReceiverId case of
					// UpdateOrderAsync.
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsAddOrderToCart, SiEStringResource.wsUpdateOrderResultInvalidReceiverId, true, true, LogType.File, true, true, resultInfo);
					break;
				case AddOrderToCartResultCode.InvalidDentalCaseFileId:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsAddOrderToCart, SiEStringResource.wsAddOrderToCartReslultInvalidDentalCaseFileId, true, true, LogType.File, true, true, resultInfo);
					break;
				// OrderEmpty uses true, false, File, false, false, the only cart rejection with
				// false in those places. It is therefore reported differently from the other
				// rejections of this call.
				case AddOrderToCartResultCode.OrderEmpty:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsAddOrderToCart, SiEStringResource.wsAddOrderToCartReslultOrderEmpty, true, false, LogType.File, false, false, resultInfo);
					break;
				case AddOrderToCartResultCode.OrderLocked:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsAddOrderToCart, SiEStringResource.wsAddOrderToCartReslultOrderLocked, true, true, LogType.File, true, true, resultInfo);
					break;
				case AddOrderToCartResultCode.InsufficientPermission:
					await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.wsAddOrderToCart, true, true, resultInfo);
					break;
			}

			return retval;
		}

		/// <summary>
		/// Changes the receiver, return date, instruction and patient data of an existing order.
		/// The parameters are those of AddOrderToCartAsync without dentalCaseFileId. Null dates are
		/// sent and logged as DateTime.MinValue in the same way.
		/// </summary>
		public virtual async Task<UpdateOrderResult> UpdateOrderAsync(Guid sessionId, Guid orderId, Guid receiverId, DateTime? returnDate, bool returnTimeIsMandatory, string instruction, string patientNumber, string firstName, string lastName, string patientInternalId, char gender, DateTime? dateOfBirth, string insurance)
		{
			Wsintf.wsUpdateOrderResult result = await cerecConnectOrderWcfClient.UpdateOrderAsync(sessionId, orderId, receiverId, returnDate.GetValueOrDefault(DateTime.MinValue), returnTimeIsMandatory, instruction, patientNumber, firstName, lastName, patientInternalId, gender, dateOfBirth.GetValueOrDefault(DateTime.MinValue), insurance);

			UpdateOrderResult retval = AutoMapperWrapper.Mapper.Map<UpdateOrderResult>(result);

			StringBuilder sbResultInfo = new StringBuilder();
			sbResultInfo.AppendFormat("orderId = {0} | ", orderId);
			sbResultInfo.AppendFormat("receiverId = {0} | ", receiverId);
			sbResultInfo.AppendFormat("returnDate = {0} | ", returnDate.GetValueOrDefault(DateTime.MinValue));
			sbResultInfo.AppendFormat("returnTimeIsMandatory = {0} | ", returnTimeIsMandatory);
			sbResultInfo.AppendFormat("instruction = {0} | ", instruction);
			sbResultInfo.AppendFormat("patientNumber = {0} | ", patientNumber);
			sbResultInfo.AppendFormat("firstName = {0} | ", firstName);
			sbResultInfo.AppendFormat("lastName = {0} | ", lastName);
			sbResultInfo.AppendFormat("patientInternalId = {0} | ", patientInternalId);
			sbResultInfo.AppendFormat("gender = {0} | ", gender);
			sbResultInfo.AppendFormat("dateOfBirth = {0} | ", dateOfBirth.GetValueOrDefault(DateTime.MinValue));
			sbResultInfo.AppendFormat("insurance = {0} | ", insurance);
			sbResultInfo.AppendFormat("result = {0} | ", retval);

			string resultInfo = sbResultInfo.ToString();
			// Although the inputs are almost those of AddOrderToCartAsync, the flags follow the
			// add-file pattern. The unknown handlers pass true, false, false, and every rejection
			// ends with false, false.
			switch (retval.Status)
			{
				case UpdateOrderResultCode.UnknownError:
					await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.wsUpdateOrder, true, false, false, resultInfo);
					break;
				case UpdateOrderResultCode.Unknown:
					await messageHandler.HandleResultUnknownAsync(SiEStringResource.wsUpdateOrder, true, false, false, resultInfo);
					break;
				case UpdateOrderResultCode.Successful:
					messageHandler.HandleResultSuccessful(SiEStringResource.wsUpdateOrder, resultInfo);
					break;
				case UpdateOrderResultCode.Failed:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsUpdateOrder, SiEStringResource.wsUpdateOrderResultFailed, true, true, LogType.File, false, false, resultInfo);
					break;
				case UpdateOrderResultCode.InvalidSession:
					await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.wsUpdateOrder, false, resultInfo);
					break;
				case UpdateOrderResultCode.InsufficientPermission:
					await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.wsUpdateOrder, false, false, resultInfo);
					break;
				case UpdateOrderResultCode.InvalidOrderId:
					// InvalidOrderId reuses the add-file invalid-order text. The receiver and lock
					// cases use their own update texts.
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsUpdateOrder, SiEStringResource.wsAddFileResultInvalidOrderId, true, true, LogType.File, false, false, resultInfo);
					break;
				case UpdateOrderResultCode.InvalidReceiverId:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsUpdateOrder, SiEStringResource.wsUpdateOrderResultInvalidReceiverId, true, true, LogType.File, false, false, resultInfo);
					break;
				case UpdateOrderResultCode.OrderLocked:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsUpdateOrder, SiEStringResource.wsUpdateOrderResultOrderLocked, true, true, LogType.File, false, false, resultInfo);
					break;
				// ReceiverInvalidForLicense occurs only in this call. It is reported like the
				// other rejections here, with its own text.
				case UpdateOrderResultCode.ReceiverInvalidForLicense:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsUpdateOrder, SiEStringResource.wsUpdateOrderResultReceiverInvalidForLicense, true, true, LogType.File, false, false, resultInfo);
					break;
			}

			return retval;
		}

		/// <summary>
		/// The request and log text have the same shape as AddAdditionalFileAsync, but the call
		/// goes to AddDentalCaseFileAsync and is reported under wsAddDentalCasetFile. Its flags are
		/// the fuller set: true where the additional-file call passes false.
		/// </summary>
		public virtual async Task<AddFileResult> AddDentalCaseFileAsync(Guid sessionId, Guid orderId, string fileName, string filePath, long fileSize, System.DateTime fileDate, string checksum)
		{
			Wsintf.wsAddFileResult result = await cerecConnectOrderWcfClient.AddDentalCaseFileAsync(sessionId, orderId, fileName, filePath, fileSize, fileDate, checksum);

			AddFileResult retval = AutoMapperWrapper.Mapper.Map<AddFileResult>(result);

			StringBuilder sbResultInfo = new StringBuilder();
			sbResultInfo.AppendFormat("orderId = {0} | ", orderId);
			sbResultInfo.AppendFormat("fileName = {0} | ", fileName);
			sbResultInfo.AppendFormat("filePath = {0} | ", filePath);
			sbResultInfo.AppendFormat("fileSize = {0} | ", fileSize);
			sbResultInfo.AppendFormat("fileDate = {0} | ", fileDate);
			sbResultInfo.AppendFormat("checksum = {0} | ", checksum);
			sbResultInfo.AppendFormat("result = {0} | ", retval);

			string resultInfo = sbResultInfo.ToString();
			switch (retval.Status)
			{
				case AddFileResultCode.UnknownError:
					await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.wsAddDentalCasetFile, true, true, true, resultInfo);
					break;
				case AddFileResultCode.Unknown:
					await messageHandler.HandleResultUnknownAsync(SiEStringResource.wsAddDentalCasetFile, true, true, true, resultInfo);
					break;
				case AddFileResultCode.Successful:
					messageHandler.HandleResultSuccessful(SiEStringResource.wsAddDentalCasetFile, resultInfo);
					break;
				case AddFileResultCode.Failed:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsAddDentalCasetFile, SiEStringResource.wsAddFileResultFailed, true, true, LogType.File, true, true, resultInfo);
					break;
				case AddFileResultCode.InvalidSession:
					await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.wsAddDentalCasetFile, true, resultInfo);
					break;
				case AddFileResultCode.InsufficientPermission:
					await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.wsAddDentalCasetFile, true, true, resultInfo);
					break;
				// InvalidOrderId and OrderLocked keep false as the second flag, as in the
				// additional-file call, but end with true, true here.
				case AddFileResultCode.InvalidOrderId:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsAddDentalCasetFile, SiEStringResource.wsAddFileResultInvalidOrderId, true, false, LogType.File, true, true, resultInfo);
					break;
				case AddFileResultCode.OrderLocked:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsAddDentalCasetFile, SiEStringResource.wsAddFileResultOrderLocked, true, false, LogType.File, true, true, resultInfo);
					break;
			}

			return retval;
		}

		/// <summary>
		/// Takes an order back out of the cart. Only orderId and the mapped result are logged.
		/// </summary>
		public virtual async Task<RemoveOrderFromCartResult> RemoveOrderFromCartAsync(Guid sessionId, Guid orderId)
		{
			Wsintf.wsRemoveOrderFromCartResult result = await cerecConnectOrderWcfClient.RemoveOrderFromCartAsync(sessionId, orderId);

			RemoveOrderFromCartResult retval = AutoMapperWrapper.Mapper.Map<RemoveOrderFromCartResult>(result);

			StringBuilder sbResultInfo = new StringBuilder();
			sbResultInfo.AppendFormat("orderId = {0} | ", orderId);
			sbResultInfo.AppendFormat("result = {0} | ", retval);

			string resultInfo = sbResultInfo.ToString();
			// Flags follow the add-file pattern. The two call-specific rejections, UnableToRemove
			// and OrderLocked, go through the failure handler with their own texts.
			switch (retval.Status)
			{
				case RemoveOrderFromCartResultCode.UnknownError:
					await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.wsRemoveOrderFromCart, true, false, false, resultInfo);
					break;
				case RemoveOrderFromCartResultCode.Unknown:
					await messageHandler.HandleResultUnknownAsync(SiEStringResource.wsRemoveOrderFromCart, true, false, false, resultInfo);
					break;
				case RemoveOrderFromCartResultCode.Successful:
					messageHandler.HandleResultSuccessful(SiEStringResource.wsRemoveOrderFromCart, resultInfo);
					break;
				case RemoveOrderFromCartResultCode.Failed:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsRemoveOrderFromCart, SiEStringResource.wsRemoveOrderFromCartResultFailed, true, true, LogType.File, false, false, resultInfo);
					break;
				case RemoveOrderFromCartResultCode.InvalidSession:
					await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.wsRemoveOrderFromCart, false, resultInfo);
					break;
				case RemoveOrderFromCartResultCode.InsufficientPermission:
					await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.wsRemoveOrderFromCart, false, false, resultInfo);
					break;
				case RemoveOrderFromCartResultCode.UnableToRemove:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsRemoveOrderFromCart, SiEStringResource.wsRemoveOrderFromCartResultUnableToRemove, true, true, LogType.File, false, false, resultInfo);
					break;
				case RemoveOrderFromCartResultCode.OrderLocked:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsRemoveOrderFromCart, SiEStringResource.wsRemoveOrderFromCartResultOrderLocked, true, true, LogType.File, false, false, resultInfo);
					break;
			}

			return retval;
		}

		/// <summary>
		/// Reads one order over REST instead of through the service client. The returned result
		/// starts as Unknown and is replaced only when the body deserialises to an object. What
		/// gets reported then depends first on the HTTP status code and then on the status in the
		/// body.
		/// </summary>
		public virtual async Task<GetOrderResult> GetOrderAsync(Guid sessionId, string baseAddress, Guid orderId)
		{
			// All query values are strings. mapAnonymizedPatientNames is always sent as
			// true.ToString(), which is "True". How the dictionary becomes part of the request is
			// decided by getAsync in the base class.
			var parameters = new Dictionary<string, string>
			{
				{ "sessionId", sessionId.ToString() },
				{ "orderId", orderId.ToString() },
				{ "mapAnonymizedPatientNames", true.ToString() }
			};

			// The route is appended to baseAddress by plain concatenation, so baseAddress must
			// already end with the separator the route needs. For example, a base ending in "api/"
			// gives "api/Order/GetOrder".
			var response = await getAsync(baseAddress + "Order/GetOrder", parameters);

			// This default is returned when nothing usable comes back. Callers therefore always
			// get a non-null result, with Status Unknown in that case.
			var result = new GetOrderResult()
			{
				Status = GetOrderResultCode.Unknown
			};

			// A response without content skips deserialisation and goes to the status-code-only
			// branch at the end.
			if (response.Content != null)
			{
				// ReadAsAsync chooses a formatter from the response's content type. No try/catch
				// surrounds it, so a read or deserialisation exception reaches the caller.
				Wsmodels.GetOrderResult wsResult = await response.Content.ReadAsAsync<Wsmodels.GetOrderResult>();
				// Mapping runs only on a non-null object. Otherwise the Unknown default is kept.
				result = wsResult != null ? AutoMapperWrapper.Mapper.Map<GetOrderResult>(wsResult) : result;

				// Messages are built only when the body deserialised to an object. If it did not,
				// the Unknown result is kept and a generic failure is reported.
				if (wsResult != null)
				{
					StringBuilder sbResultInfo = new StringBuilder();
					sbResultInfo.AppendFormat("orderId = {0} | ", orderId);
					sbResultInfo.AppendFormat("result = {0} | ", result);
					string resultInfo = sbResultInfo.ToString();
					// On 200 only Successful is reported. Any other status in a 200 body is
					// returned without a message.
					if (response.StatusCode == HttpStatusCode.OK)
					{
						if (result.Status == GetOrderResultCode.Successful)
						{
							messageHandler.HandleResultSuccessful(SiEStringResource.wsGetOrder, resultInfo);
						}
					}
					else if (response.StatusCode == HttpStatusCode.InternalServerError)
					{
						// On 500 only the three error statuses produce a message. A Failed body
						// under any other code, 400 for example, is returned without a message.
						switch (result.Status)
						{
							case GetOrderResultCode.UnknownError:
								await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.wsGetOrder, true, false, false, resultInfo);
								break;
							case GetOrderResultCode.Unknown:
								await messageHandler.HandleResultUnknownAsync(SiEStringResource.wsGetOrder, true, false, false, resultInfo);
								break;
							case GetOrderResultCode.Failed:
								await messageHandler.HandleResultFailedAsync(SiEStringResource.wsGetOrder, SiEStringResource.wsGetOrderResultFailed, true, true, LogType.File, false, false, resultInfo);
								break;
						}
					}
					else if (response.StatusCode == HttpStatusCode.Unauthorized)
					{
						// On 401 the body status chooses between the permission handler and the
						// session handler. Both pass false for their flags in this call.
						switch (result.Status)
						{
							case GetOrderResultCode.InsufficientPermission:
								await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.wsGetOrder, false, false, resultInfo);
								break;
							case GetOrderResultCode.InvalidSession:
								await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.wsGetOrder, false, resultInfo);
								break;
						}
					}
					else if (response.StatusCode == HttpStatusCode.BadRequest)
					{
						// On 400 only InvalidOrderId is reported, using the add-file invalid-order
						// text. A parsable body under a code outside 200, 500, 401 and 400, such
						// as 403 or 404, matches no branch and produces no message.
						if (result.Status == GetOrderResultCode.InvalidOrderId)
						{
							await messageHandler.HandleResultFailedAsync(SiEStringResource.wsGetOrder, SiEStringResource.wsAddFileResultInvalidOrderId, true, true, LogType.File, false, false, resultInfo);
						}
					}
				}
				else
				{
					// The body was present but deserialised to null. The status code is turned
					// into its decimal text and tested for a leading "4". For 404 the text is
					// "404", which picks httpErrorPleaseUpdateLastDesigns. For 500, or even 200,
					// the base-address text is chosen instead. Only the reason phrase is logged,
					// not the ids.
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsGetOrder, ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.httpErrorPleaseUpdateLastDesigns : SiEStringResource.httpErrorCheckConfigPortalSettingsBaseAddress, true, true, LogType.File, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
			}
			else
			{
				// The response had no content at all. The same leading-"4" test picks between the
				// two HTTP error texts, and the Unknown default is returned.
				if (((int)response.StatusCode).ToString().StartsWith("4"))
				{
					// example: StatusCode = 404, ReasonPhrase = "Not Found"
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsGetOrder, SiEStringResource.httpErrorPleaseUpdateLastDesigns, true, true, LogType.File, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
				else
				{
					// Every code that does not start with "4" lands here, including 5xx and 2xx,
					// because only the first digit is checked.
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsGetOrder, SiEStringResource.httpErrorCheckConfigPortalSettingsBaseAddress, true, true, LogType.File, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
			}

			// Returns either the mapped body or the Unknown default, whatever HTTP status code
			// came back.
			return result;
		}

		/// <summary>
		/// Fetches a receiver's icon over REST. It follows the same content and status-code
		/// branching as GetOrderAsync, with GetCompanyIconResultCode as the status enum.
		/// </summary>
		public virtual async Task<GetReceiverIconResult> GetReceiverIconAsync(Guid sessionId, string baseAddress, Guid receiverId, bool useFlatIcon)
		{
			// useFlatIcon sends "flat" as iconType. Otherwise an empty string is passed for that
			// key.
			var parameters = new Dictionary<string, string>
			{
				{ "sessionId", sessionId.ToString() },
				{ "receiverId", receiverId.ToString() },
				{ "iconType", useFlatIcon ? "flat" : string.Empty },
			};

			var response = await getAsync(baseAddress + "CerecConnectOrder/GetReceiverIcon", parameters);

			var result = new GetReceiverIconResult()
			{
				Status = GetCompanyIconResultCode.Unknown
			};

			if (response.Content != null)
			{
				Wsmodels.GetReceiverIconResult wsResult = await response.Content.ReadAsAsync<Wsmodels.GetReceiverIconResult>();

				result = wsResult != null ? AutoMapperWrapper.Mapper.Map<GetReceiverIconResult>(wsResult) : result;

				if (wsResult != null)
				{
					StringBuilder sbResultInfo = new StringBuilder();
					// The receiver id is written under the label labId in the log text.
					sbResultInfo.AppendFormat("labId = {0} | ", receiverId);
					sbResultInfo.AppendFormat("result = {0} | ", result);
					string resultInfo = sbResultInfo.ToString();
					if (response.StatusCode == HttpStatusCode.OK)
					{
						// On 200 both Successful and NotFound are handled. NotFound goes to the
						// HandleResultFailedAsync overload that takes no specific message text.
						switch (result.Status)
						{
							case GetCompanyIconResultCode.Successful:
								messageHandler.HandleResultSuccessful(SiEStringResource.wsGetReceiverIcon, resultInfo);
								break;
							case GetCompanyIconResultCode.NotFound:
								await messageHandler.HandleResultFailedAsync(SiEStringResource.wsGetReceiverIcon, false, LogType.File, false, false, resultInfo);
								break;
						}
					}
					else if (response.StatusCode == HttpStatusCode.InternalServerError)
					{
						// On 500 the unknown cases pass true, false, false. Failed uses the same
						// text-less overload as NotFound, unlike GetOrderAsync, which passes a
						// Failed text.
						switch (result.Status)
						{
							case GetCompanyIconResultCode.UnknownError:
								await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.wsGetReceiverIcon, true, false, false, resultInfo);
								break;
							case GetCompanyIconResultCode.Unknown:
								await messageHandler.HandleResultUnknownAsync(SiEStringResource.wsGetReceiverIcon, true, false, false, resultInfo);
								break;
							case GetCompanyIconResultCode.Failed:
								await messageHandler.HandleResultFailedAsync(SiEStringResource.wsGetReceiverIcon, false, LogType.File, false, false, resultInfo);
								break;
						}
					}
					else if (response.StatusCode == HttpStatusCode.Unauthorized)
					{
						// There is no 400 branch here. A parsable body under any code other than
						// 200, 500 or 401 is returned without a message.
						switch (result.Status)
						{
							case GetCompanyIconResultCode.InvalidSession:
								await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.wsGetReceiverIcon, false, resultInfo);
								break;
							case GetCompanyIconResultCode.InsufficientPermission:
								await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.wsGetReceiverIcon, false, false, resultInfo);
								break;
						}
					}
				}
				else
				{
					// The body deserialised to null, so the leading-"4" test picks the message
					// text: for example 404 gives the update text and 502 gives the base-address
					// text.
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsGetReceiverIcon, ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.httpErrorPleaseUpdateLastDesigns : SiEStringResource.httpErrorCheckConfigPortalSettingsBaseAddress, true, true, LogType.File, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
			}
			else
			{
				// The response had no content; this is the same split between the two HTTP error
				// texts as in GetOrderAsync.
				if (((int)response.StatusCode).ToString().StartsWith("4"))
				{
					// example: StatusCode = 404, ReasonPhrase = "Not Found"
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsGetReceiverIcon, SiEStringResource.httpErrorPleaseUpdateLastDesigns, true, true, LogType.File, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
				else
				{
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsGetReceiverIcon, SiEStringResource.httpErrorCheckConfigPortalSettingsBaseAddress, true, true, LogType.File, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
			}

			return result;
		}

		/// <summary>
		/// Submits the chosen cart orders using the user's credentials. Only the session, username
		/// and selected orders are written into resultInfo.
		/// </summary>
		public virtual async Task<SubmitCartResult> SubmitSelectedOrdersFromCartAsync(Guid sessionId, string username, string password, Guid[] selectedOrders)
		{
			// ToList copies the id array into the List the client expects. A null array makes
			// Enumerable.ToList throw ArgumentNullException before any request is sent.
			Wsintf.wsSubmitCartResult result = await cerecConnectOrderWcfClient.SubmitSelectedOrdersFromCartAsync(sessionId, username, password, selectedOrders.ToList());

			SubmitCartResult retval = AutoMapperWrapper.Mapper.Map<SubmitCartResult>(result);

			StringBuilder sbResultInfo = new StringBuilder();
			// The username is logged but the password is not.
			sbResultInfo.AppendFormat("username = {0} | ", username);
			sbResultInfo.AppendFormat("selectedOrders = {0} | ", selectedOrders);
			sbResultInfo.AppendFormat("result = {0} | ", retval);

			string resultInfo = sbResultInfo.ToString();
			// Eight statuses are handled. InvalidCredentials is the only outcome in this class
			// reported through HandleResultMessageAsync.
			switch (retval.Status)
			{
				case SubmitCartResultCode.UnknownError:
					await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.wsSubmitCart, true, true, true, resultInfo);
					break;
				case SubmitCartResultCode.Unknown:
					await messageHandler.HandleResultUnknownAsync(SiEStringResource.wsSubmitCart, true, true, true, resultInfo);
					break;
				case SubmitCartResultCode.Successful:
					messageHandler.HandleResultSuccessful(SiEStringResource.wsSubmitCart, resultInfo);
					break;
				case SubmitCartResultCode.Failed:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsSubmitCart, SiEStringResource.wsSubmitCartResultFailed, true, true, LogType.File, true, true, resultInfo);
					break;
				case SubmitCartResultCode.InvalidSession:
					await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.wsSubmitCart, true, resultInfo);
					break;
				// InvalidCredentials passes LogType.None, where the other rejections pass
				// LogType.File. It also passes one more flag before resultInfo than the failure
				// handler takes.
				case SubmitCartResultCode.InvalidCredentials:
					await messageHandler.HandleResultMessageAsync(SiEStringResource.wsSubmitCart, SiEStringResource.wsSubmitCartMessageInvalidCredentials, true, false, LogType.None, false, false, true, resultInfo);
					break;
				// DentalCaseMissing ends with false, false, while Failed in this same call ends
				// with true, true.
				case SubmitCartResultCode.DentalCaseMissing:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsSubmitCart, SiEStringResource.wsSubmitCartResultDentalCaseMissing, true, true, LogType.File, false, false, resultInfo);
					break;
				case SubmitCartResultCode.InsufficientPermission:
					await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.wsSubmitCart, true, true, resultInfo);
					break;
			}

			return retval;
		}

		/// <summary>
		/// Loads the favourite receivers over REST with the session id as the only parameter. The
		/// branching matches GetOrderAsync, with GetFavoriteLabsResultCode as the status enum and
		/// true for the later flags.
		/// </summary>
		public virtual async Task<GetFavoriteReceiversSelectListResult> GetFavoriteReceiversSelectListAsync(Guid sessionId, string baseAddress)
		{
			var parameters = new Dictionary<string, string>
			{
				{ "sessionId", sessionId.ToString() }
			};

			var response = await getAsync(baseAddress + "CerecConnectOrder/GetFavoriteReceiversSelectList", parameters);

			var result = new GetFavoriteReceiversSelectListResult()
			{
				Status = GetFavoriteLabsResultCode.Unknown
			};

			if (response.Content != null)
			{
				Wsmodels.GetFavoriteReceiversSelectListResult wsResult = await response.Content.ReadAsAsync<Wsmodels.GetFavoriteReceiversSelectListResult>();
				result = wsResult != null ? AutoMapperWrapper.Mapper.Map<GetFavoriteReceiversSelectListResult>(wsResult) : result;

				if (wsResult != null)
				{
					// No input besides the session is recorded, so resultInfo holds only the
					// mapped result.
					string resultInfo = string.Format("no parameters | result = {0} | ", result);
					if (response.StatusCode == HttpStatusCode.OK)
					{
						if (result.Status == GetFavoriteLabsResultCode.Successful)
						{
							messageHandler.HandleResultSuccessful(SiEStringResource.wsGetFavoriteReceiversSelectList, resultInfo);
						}
					}
					else if (response.StatusCode == HttpStatusCode.InternalServerError)
					{
						switch (result.Status)
						{
							case GetFavoriteLabsResultCode.UnknownError:
								await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.wsGetFavoriteReceiversSelectList, true, true, true, resultInfo);
								break;
							case GetFavoriteLabsResultCode.Unknown:
								await messageHandler.HandleResultUnknownAsync(SiEStringResource.wsGetFavoriteReceiversSelectList, true, true, true, resultInfo);
								break;
							case GetFavoriteLabsResultCode.Failed:
								await messageHandler.HandleResultFailedAsync(SiEStringResource.wsGetFavoriteReceiversSelectList, SiEStringResource.wsGetFavoriteReceiversSelectListResultFailed, true, true, LogType.File, true, true, resultInfo);
								break;
						}
					}
					else if (response.StatusCode == HttpStatusCode.Unauthorized)
					{
						// On 401 the body status picks the permission or session handler. There is
						// no 400 branch, so any other code with a parsable body produces no
						// message.
						switch (result.Status)
						{
							case GetFavoriteLabsResultCode.InsufficientPermission:
								await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.wsGetFavoriteReceiversSelectList, true, true, resultInfo);
								break;
							case GetFavoriteLabsResultCode.InvalidSession:
								await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.wsGetFavoriteReceiversSelectList, true, resultInfo);
								break;
						}
					}
				}
				else
				{
					// The body deserialised to null. A status code whose decimal text starts with
					// "4" picks the update text; any other code picks the base-address text.
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsGetFavoriteReceiversSelectList, ((int)response.StatusCode).ToString().StartsWith("4") ? SiEStringResource.httpErrorPleaseUpdateLastDesigns : SiEStringResource.httpErrorCheckConfigPortalSettingsBaseAddress, true, true, LogType.File, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
			}
			else
			{
				// The response had no content. The same first-digit test chooses between the two
				// HTTP error texts, and the Unknown default is returned.
				if (((int)response.StatusCode).ToString().StartsWith("4"))
				{
					// example: StatusCode = 404, ReasonPhrase = "Not Found"
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsGetFavoriteReceiversSelectList, SiEStringResource.httpErrorPleaseUpdateLastDesigns, true, true, LogType.File, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
				else
				{
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsGetFavoriteReceiversSelectList, SiEStringResource.httpErrorCheckConfigPortalSettingsBaseAddress, true, true, LogType.File, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
			}
			return result;
		}

		/// <summary>
		/// Attaches image catalogs to an order. It is the only public method here that is not
		/// virtual. It is also the only one that writes sessionId into resultInfo.
		/// </summary>
		public async Task<AddImageCatalogsResult> AddImageCatalogsAsync(Guid sessionId, Guid orderId, ImageCatalog[] imageCatalogs)
		{
			// As with the restoration elements in AddRestorationAsync, the catalog array is mapped
			// to a wire list in a single AutoMapper call before the request.
			Wsintf.wsAddImageCatalogsResult result = await cerecConnectOrderWcfClient.AddImageCatalogsAsync(sessionId, orderId, AutoMapperWrapper.Mapper.Map<ImageCatalog[], List<Wsintf.wsImageCatalog>>(imageCatalogs));

			AddImageCatalogsResult retval = AutoMapperWrapper.Mapper.Map<AddImageCatalogsResult>(result);

			StringBuilder sbResultInfo = new StringBuilder();
			sbResultInfo.AppendFormat("sessionId = {0} | ", sessionId);
			sbResultInfo.AppendFormat("orderId = {0} | ", orderId);
			sbResultInfo.AppendFormat("imageCatalogs = {0} | ", imageCatalogs.ToSeparatedString(", "));
			sbResultInfo.AppendFormat("result = {0} | ", retval);

			string resultInfo = sbResultInfo.ToString();
			// Five statuses are handled. Any other value is returned without a message.
			switch (retval.Status)
			{
				case AddImageCatalogsResultCode.UnknownError:
					await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.wsAddImageCatalogs, true, true, true, resultInfo);
					break;
				case AddImageCatalogsResultCode.Unknown:
					await messageHandler.HandleResultUnknownAsync(SiEStringResource.wsAddImageCatalogs, true, true, true, resultInfo);
					break;
				case AddImageCatalogsResultCode.Successful:
					messageHandler.HandleResultSuccessful(SiEStringResource.wsAddImageCatalogs, resultInfo);
					break;
				case AddImageCatalogsResultCode.Failed:
					await messageHandler.HandleResultFailedAsync(SiEStringResource.wsAddImageCatalogs, SiEStringResource.wsAddImageCatalogsResultFailed, true, true, LogType.File, true, true, resultInfo);
					break;
				case AddImageCatalogsResultCode.InvalidSession:
					await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.wsAddImageCatalogs, true, resultInfo);
					break;
			}

			return retval;
		}

		/// <summary>
		/// Asks the server over REST whether an order is valid for the named partner and reduces
		/// the answer to a bool. True comes back only when the response is 200, the body parses and
		/// its status is Valid. Every other path returns false.
		/// </summary>
		public virtual async Task<bool> ValidateOrderForPartnerAsync(Guid sessionId, Guid orderId, string partnerName, string baseAddress)
		{
			bool retVal = false;
			// partnerName is added as given. A null value is stored in the dictionary unchanged,
			// and getAsync decides how it is encoded.
			var parameters = new Dictionary<string, string>
				{
					{ "sessionId", sessionId.ToString() },
					{ "orderId", orderId.ToString() },
					{ "partnerName", partnerName },
				};

			var response = await getAsync(baseAddress + "Order/ValidateOrderForPartner", parameters);

			if (response.Content != null)
			{
				// Unlike the other REST calls, the wire result is used directly, with no mapping
				// to a domain type.
				Wsmodels.ValidateOrderForPartnerResult wsResult = await response.Content.ReadAsAsync<Wsmodels.ValidateOrderForPartnerResult>();

				// When the body parses to null, no message is reported and false is returned.
				if (wsResult != null)
				{
					StringBuilder sbResultInfo = new StringBuilder();
					sbResultInfo.AppendFormat("orderId = {0} | ", orderId);
					sbResultInfo.AppendFormat("partnerName = {0} | ", partnerName);
					sbResultInfo.AppendFormat("result = {0} | ", wsResult);
					string resultInfo = sbResultInfo.ToString();
					// A 200 is reported as success whatever the body status is. A 200 carrying any
					// status other than Valid therefore logs success and still returns false.
					if (response.StatusCode == HttpStatusCode.OK)
					{
						messageHandler.HandleResultSuccessful(SiEStringResource.webserviceMethodValidateOrderForPartner, resultInfo);
						if (wsResult.Status == Wsintf.ValidateOrderForPartnerResultCode.Valid)
						{
							retVal = true;
						}
					}
					else if (response.StatusCode == HttpStatusCode.Unauthorized)
					{
						// On 401 the body status picks the session or permission handler. Both
						// pass true for their flags in this call.
						switch (wsResult.Status)
						{
							case Wsintf.ValidateOrderForPartnerResultCode.InvalidSession:
								await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.webserviceMethodValidateOrderForPartner, true, resultInfo);
								break;
							case Wsintf.ValidateOrderForPartnerResultCode.InsufficientPermission:
								await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.webserviceMethodValidateOrderForPartner, true, true, resultInfo);
								break;
						}
					}
					else
					{
						// Every code other than 200 and 401, including 400 and 500, goes to the
						// text-less failure overload with false flags.
						await messageHandler.HandleResultFailedAsync(SiEStringResource.webserviceMethodValidateOrderForPartner, false, LogType.File, false, false, resultInfo);
					}
				}
			}
			else
			{
				// The response had no content. The leading-"4" test picks between the two HTTP
				// error texts, and retVal stays false.
				if (((int)response.StatusCode).ToString().StartsWith("4"))
				{
					// example: StatusCode = 404, ReasonPhrase = "Not Found"
					await messageHandler.HandleResultFailedAsync(SiEStringResource.webserviceMethodValidateOrderForPartner, SiEStringResource.httpErrorPleaseUpdateLastDesigns, true, true, LogType.File, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
				else
				{
					await messageHandler.HandleResultFailedAsync(SiEStringResource.webserviceMethodValidateOrderForPartner, SiEStringResource.httpErrorCheckConfigPortalSettingsBaseAddress, true, true, LogType.File, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
			}

			// This stays false unless the 200-and-Valid branch set it.
			return retVal;
		}

		#endregion
	}
}
