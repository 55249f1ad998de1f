/*
 * Exposes the order operations of the CerecConnect order repository to the rest of the client,
 * putting the current session and input checks in front of each repository call. Each method
 * follows the same order. Methods with a CancellationToken first return an unknownError result if
 * it is already cancelled. Then an empty SessionId raises SessionException, a null repository
 * raises RepositoryException, and invalid arguments raise ArgumentException. Only then is the
 * repository awaited, with runtimeData.SessionId as the first argument. The session id is read
 * from IRuntimeData on every call, so it reflects the session current at that moment, while the
 * REST base address is injected once and passed to the calls that take it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Unity;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.DataService.Repository.Interface;
using IOrderData = Evvovik.PortalClient.Domain.RuntimeData.Interface.IOrderData;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
    /// <summary>
    /// IOrderData here is the RuntimeData.Interface type chosen by the using alias above. All
    /// members except AddImageCatalogsAsync are virtual, so a derived class can override single
    /// operations.
    /// </summary>
    public class OrderData : IOrderData
    {
        #region Private Fields

        private readonly ICerecConnectOrderRepository repository;
        private readonly IRuntimeData runtimeData;
        /// <summary>
        /// Set once in the constructor and forwarded unchanged to GetReceiverIconAsync,
        /// GetOrderAsync, GetFavoriteReceiversSelectListAsync and ValidateOrderForPartnerAsync; the
        /// other calls do not use it.
        /// </summary>
        private readonly string baseAddress;
        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Unity supplies restBaseAddress from the registration named "RestBaseAddress". Nothing is
        /// checked here: a null repository is stored as is and only surfaces as RepositoryException
        /// when a method is called.
        /// </summary>
        public OrderData(ICerecConnectOrderRepository 
            cerecConnectOrderRepository, IRuntimeData runtimeData,
            [Dependency("RestBaseAddress")] string restBaseAddress)
        {                       
            repository = cerecConnectOrderRepository;
            this.runtimeData = runtimeData;
            this.baseAddress = restBaseAddress;
        }

        #endregion Public Constructors

        #region Methods

        /// <summary>
        /// The scan mode sent with the new order comes from the camera settings in the runtime
        /// data: GuidedScanning true sends ScanMode.GuidedScanning, false sends ScanMode.FreeFlow.
        /// </summary>
        public virtual async Task<CreateOrderResult> CreateOrderAsync(CancellationToken ct = default(CancellationToken))
        {
            // An already cancelled token yields a result with Status unknownError instead of an
            // exception. This check runs before the session check, so a cancelled call with no
            // session still returns normally, and callers must inspect Status.
            if (ct.IsCancellationRequested)
            {
                return new CreateOrderResult { Status = CreateOrderResultCode.unknownError };
            }

            // Guid.Empty stands for no session; no repository call is made without a real session
            // id.
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException();
            }

            if (repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            return await repository.CreateOrderAsync(
                runtimeData.SessionId, runtimeData.ControlData.ComConfigurationInfo.CameraInfo.GuidedScanning ? ScanMode.GuidedScanning : ScanMode.FreeFlow, ct);
        }

        /// <summary>
        /// There is no cancellation token here, so the only early exits are the session and
        /// repository checks.
        /// </summary>
        public virtual async Task<GetReceiverIconResult> GetReceiverIconAsync(Guid receiverId, bool useFlatIcon)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException();
            }
            if (repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            return await repository.GetReceiverIconAsync(
               runtimeData.SessionId, baseAddress, receiverId, useFlatIcon);
        }

        /// <summary>
        /// Optional arguments are forwarded as given. A call with only orderId sends a null
        /// restorationElements array, empty strings for every material and shade field, and "{}" as
        /// metaInfo. None of these values is checked here; only orderId must be non-empty.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Already exists in .wsdl")]
        public virtual async Task<AddRestorationResult> AddRestorationAsync(
            Guid orderId, RestorationElement[] restorationElements = null, string restorationType = "", string material = "",
            string materialClass = "", string materialCompany = "", string finalShadeGuide = "", string finalShadeColor = "",
            string stumpShadeGuide = "", string stumpShadeColor = "", string metaInfo = "{}", CancellationToken ct = default(CancellationToken))
        {
            if (ct.IsCancellationRequested)
            {
                return new AddRestorationResult { Status = AddRestorationResultCode.unknownError };
            }

            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException();
            }

            if (repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            // Argument checks come after the session and repository checks, so with no session an
            // empty orderId still reports SessionException.
            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            return await repository.AddRestorationAsync(runtimeData.SessionId, orderId,
                restorationElements, restorationType, material, materialClass, materialCompany, finalShadeGuide,
                finalShadeColor, stumpShadeGuide, stumpShadeColor, metaInfo, ct);
        }

        /// <summary>
        /// orderId, name, path and checksum must all be non-empty. The size check rejects only 0,
        /// and fileDate is passed through without any check. Only the file's metadata is forwarded;
        /// the file itself is not read here.
        /// </summary>
        public virtual async Task<AddFileResult> AddAdditionalFileAsync(
            Guid orderId, string fileName, string filePath, long fileSize, DateTime fileDate, string checksum)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException();
            }

            if (repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("fileName is null or empty");
            }

            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("filePath is null or empty");
            }

            if (fileSize == 0)
            {
                throw new ArgumentException("fileSize is 0");
            }

            if (string.IsNullOrEmpty(checksum))
            {
                throw new ArgumentException("checksum is null or empty");
            }

            return await repository.AddAdditionalFileAsync(runtimeData.SessionId, orderId,
                fileName, filePath, fileSize, fileDate, checksum);
        }

        /// <summary>
        /// showMessageOnErrors, true by default, is forwarded to the repository untouched.
        /// </summary>
        public virtual async Task<RemoveFileResult> RemoveAdditionalFileAsync(Guid orderId, Guid fileId, bool showMessageOnErrors = true)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException();
            }

            if (repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            if (fileId == Guid.Empty)
            {
                throw new ArgumentException("fileId is empty");
            }

            return await repository.RemoveAdditionalFileAsync(runtimeData.SessionId,
                orderId, fileId, showMessageOnErrors);
        }

        /// <summary>
        /// The Order object is flattened into separate repository arguments: the order, case file
        /// and contractor ids, the return date settings, the instruction and the patient fields.
        /// </summary>
        public virtual async Task<AddOrderToCartResult> AddOrderToCartAsync(Order order)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException();
            }

            if (repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            if (order.Uid == Guid.Empty)
            {
                throw new ArgumentException("order.Uid is empty");
            }

            if (order.DentalCaseFile.Uid == Guid.Empty)
            {
                throw new ArgumentException("order.DentalCaseFile.Uid is empty");
            }

            if (order.Contractor.Uid == Guid.Empty)
            {
                throw new ArgumentException("order.Lab.Uid is empty");
            }

            // Only null is rejected; any set ReturnDate passes.
            if (order.ReturnDate == null)
            {
                throw new ArgumentException("order.ReturnDate is null");
            }

            // Gender must be 'M', 'm', 'F' or 'f'. Any other character, for example 'X', is
            // reported as not set. An accepted value is forwarded with its case unchanged.
            if (!(order.Patient.Gender == 'M' || order.Patient.Gender == 'm' || order.Patient.Gender == 'F' || order.Patient.Gender == 'f'))
            {
                throw new ArgumentException("order.Patient.Gender is not set");
            }

            return await repository.AddOrderToCartAsync(runtimeData.SessionId, order.Uid,
                order.DentalCaseFile.Uid, order.Contractor.Uid, order.ReturnDate, order.ReturnTimeIsMandatory,
                order.Instruction, order.Patient.PatientNumber, order.Patient.FirstName,
                order.Patient.LastName, order.Patient.PatientInternalId, order.Patient.Gender,
                order.Patient.DateOfBirth, order.Patient.Insurance);
        }

        /// <summary>
        /// Validated exactly like AddAdditionalFileAsync; only the repository method differs.
        /// </summary>
        public virtual async Task<AddFileResult> AddDentalCaseFileAsync(
            Guid orderId, string fileName, string filePath, long fileSize, DateTime fileDate, string checksum)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException();
            }

            if (repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("fileName is null or empty");
            }


            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("filePath is null or empty");
            }

            if (fileSize == 0)
            {
                throw new ArgumentException("fileSize is 0");
            }


            if (string.IsNullOrEmpty(checksum))
            {
                throw new ArgumentException("checksum is null or empty");
            }

            return await repository.AddDentalCaseFileAsync(runtimeData.SessionId, orderId,
                fileName, filePath, fileSize, fileDate, checksum);
        }

        public virtual async Task<RemoveOrderFromCartResult> RemoveOrderFromCartAsync(Guid orderId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException();
            }

            if (repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            return await repository.RemoveOrderFromCartAsync(runtimeData.SessionId, orderId);
        }

        /// <summary>
        /// baseAddress is forwarded between the session id and orderId.
        /// </summary>
        public virtual async Task<GetOrderResult> GetOrderAsync(Guid orderId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException();
            }

            if (repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            return await repository.GetOrderAsync(runtimeData.SessionId, baseAddress, orderId);
        }

        /// <summary>
        /// username and password must be non-empty strings. selectedOrders is only checked for
        /// null, so an empty array, or one containing Guid.Empty, is forwarded unchanged.
        /// </summary>
        public virtual async Task<SubmitCartResult> SubmitSelectedOrdersFromCartAsync(string username,
            string password, Guid[] selectedOrders)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException();
            }

            if (repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            if (string.IsNullOrEmpty(username))
            {
                throw new ArgumentException("username is null or empty");
            }

            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentException("password is null or empty");
            }

            if (selectedOrders == null)
            {
                throw new ArgumentException("selectedOrders is null ");
            }

            return await repository.SubmitSelectedOrdersFromCartAsync(runtimeData.SessionId,
                username, password, selectedOrders);
        }

        /// <summary>
        /// A cancelled token returns Status GetFavoriteLabsResultCode.unknownError, the result code
        /// enum used for this call.
        /// </summary>
        public virtual async Task<GetFavoriteReceiversSelectListResult> GetFavoriteReceiversSelectListAsync(
            CancellationToken ct = default(CancellationToken))
        {
            if (ct.IsCancellationRequested)
            {
                return new GetFavoriteReceiversSelectListResult { Status = GetFavoriteLabsResultCode.unknownError };
            }

            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException();
            }

            if (repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            return await repository.GetFavoriteReceiversSelectListAsync(runtimeData.SessionId, baseAddress, ct);
        }

        /// <summary>
        /// Not virtual, unlike the other operations. imageCatalogs may be null, its default, and is
        /// forwarded without any check.
        /// </summary>
        public async Task<AddImageCatalogsResult> AddImageCatalogsAsync(Guid orderId, ImageCatalog[] imageCatalogs = null)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException();
            }

            if (repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            return await repository.AddImageCatalogsAsync(runtimeData.SessionId, orderId, imageCatalogs);
        }
        /// <summary>
        /// partnerName is not checked, so null or empty is forwarded. baseAddress is passed as the
        /// last argument.
        /// </summary>
        public virtual async Task<bool> ValidateOrderForPartnerAsync(Guid orderId,
            string partnerName)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException();
            }

            if (repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            return await repository.ValidateOrderForPartnerAsync(runtimeData.SessionId, orderId, partnerName, baseAddress);
        }
        #endregion Methods
    }
}
