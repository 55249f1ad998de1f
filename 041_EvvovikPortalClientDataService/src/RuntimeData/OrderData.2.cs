/*
 * Checks order requests from the client and forwards them to the order repository, adding the
 * current session id from the runtime data to each call. Each method follows the same sequence: a
 * session check that throws SessionException when the session id is Guid.Empty, a repository check
 * that throws RepositoryException, and argument checks that throw ArgumentException. Only then is
 * the repository call awaited and its result returned unchanged. The receiver icon, order lookup,
 * favorite receivers and partner validation calls also pass the injected REST base address to the
 * repository.
 */
using Unity;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using System;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
    /// <summary>
    /// Data Access for Orders
    /// </summary>
    public class OrderData : Domain.RuntimeData.Interface.IOrderData
    {
        /// <summary>
        /// Access to data
        /// </summary>
        private readonly ICerecConnectOrderRepository repository;

        /// <summary>
        /// Data of the current runtime
        /// </summary>
        private readonly IRuntimeData runtimeData;

        /// <summary>
        /// Base address of the CC service
        /// </summary>
        private readonly string baseAddress;


        /// <summary>
        /// Initializes a new instance of the OrderData class.
        /// </summary>
        public OrderData(ICerecConnectOrderRepository cerecConnectOrderRepository, IRuntimeData runtimeData, [Dependency("RestBaseAddress")] string restBaseAddress)
        {
            // No argument is null-checked here, so a null repository surfaces only when a method
            // runs; that is why every method tests it before use.
            repository = cerecConnectOrderRepository;
            this.runtimeData = runtimeData;
            // Stored as given, even if empty, and handed to the repository by the calls that need
            // a service address.
            baseAddress = restBaseAddress;

        }


        #region IOrderData Members


        /// <summary>
        /// Create order
        /// </summary>
        public virtual async Task<CreateOrderResult> CreateOrderAsync()
        {
            // The session check runs before the repository check, so with no session a
            // SessionException is thrown even when the repository is also missing.
            if (runtimeData.SessionId.Equals(Guid.Empty))
                throw new SessionException();

            if (repository == null)
                throw new RepositoryException("cerecconnect");

            // The scan mode follows the camera settings in the runtime data: GuidedScanning true
            // sends ScanMode.Guided and false sends ScanMode.Expert. The chain
            // ControlData.ComConfigurationInfo.CameraInfo is not null-checked, so a missing link
            // raises NullReferenceException.
            return await repository.CreateOrderAsync(runtimeData.SessionId, runtimeData.ControlData.ComConfigurationInfo.CameraInfo.GuidedScanning ? ScanMode.Guided : ScanMode.Expert);
        }

        /// <summary>
        /// Gets receiver icon
        /// </summary>
        public virtual async Task<GetReceiverIconResult> GetReceiverIconAsync(Guid receiverId, bool useFlatIcon)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
                throw new SessionException();

            if (repository == null)
                throw new RepositoryException("cerecconnect");

            // The base address is forwarded together with the receiver id and the flat-icon flag;
            // receiverId itself is not checked for Guid.Empty.
            return await repository.GetReceiverIconAsync(runtimeData.SessionId, baseAddress, receiverId, useFlatIcon);
        }

        /// <summary>
        /// Add restoration type to order
        /// </summary>
        public virtual async Task<AddRestorationResult> AddRestorationAsync(Guid orderId, RestorationElement[] restorationElements = null, string restorationType = "", string material = "", string materialClass = "", string materialCompany = "", string finalShadeGuide = "", string finalShadeColor = "", string stumpShadeGuide = "", string stumpShadeColor = "", string metaInfo = "{}")
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
                throw new SessionException();

            if (repository == null)
                throw new RepositoryException("cerecconnect");

            // Only the order id is validated. restorationElements may be null, the string fields
            // default to empty and metaInfo defaults to "{}", and all of them are forwarded
            // exactly as given.
            if (orderId == Guid.Empty)
                throw new ArgumentException("orderId is empty");

            return await repository.AddRestorationAsync(runtimeData.SessionId, orderId, restorationElements, restorationType, material, materialClass, materialCompany, finalShadeGuide, finalShadeColor, stumpShadeGuide, stumpShadeColor, metaInfo);
        }

        /// <summary>
        /// Add additional file to order
        /// </summary>
        public virtual async Task<AddFileResult> AddAdditionalFileAsync(Guid orderId, string fileName, string filePath, long fileSize, DateTime fileDate, string checksum)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
                throw new SessionException();

            if (repository == null)
                throw new RepositoryException("cerecconnect");

            if (orderId == Guid.Empty)
                throw new ArgumentException("orderId is empty");

            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("fileName is null or empty");

            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentException("filePath is null or empty");

            // Only a size of exactly 0 is rejected here, and fileDate is not checked at all, so
            // default(DateTime) is forwarded as is.
            if (fileSize == 0)
                throw new ArgumentException("fileSize is 0");

            if (string.IsNullOrEmpty(checksum))
                throw new ArgumentException("checksum is null or empty");

            // AddDentalCaseFileAsync runs the same checks and returns the same result type,
            // differing only in the repository method it calls.
            return await repository.AddAdditionalFileAsync(runtimeData.SessionId, orderId, fileName, filePath, fileSize, fileDate, checksum);
        }

        /// <summary>
        /// Remove additional file from order
        /// </summary>
        public virtual async Task<RemoveFileResult> RemoveAdditionalFileAsync(Guid orderId, Guid fileId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
                throw new SessionException();

            if (repository == null)
                throw new RepositoryException("cerecconnect");

            if (orderId == Guid.Empty)
                throw new ArgumentException("orderId is empty");

            // Both ids must be non-empty; for example, a fileId of Guid.Empty throws before any
            // repository call is made.
            if (fileId == Guid.Empty)
                throw new ArgumentException("fileId is empty");

            return await repository.RemoveAdditionalFileAsync(runtimeData.SessionId, orderId, fileId);
        }

        /// <summary>
        /// Add order to cart
        /// </summary>
        public virtual async Task<AddOrderToCartResult> AddOrderToCartAsync(Order order)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
                throw new SessionException();

            if (repository == null)
                throw new RepositoryException("cerecconnect");

            // The order and its DentalCaseFile, Contractor and Patient are dereferenced directly,
            // so a null among them raises NullReferenceException rather than ArgumentException.
            if (order.Uid == Guid.Empty)
                throw new ArgumentException("order.Uid is empty");

            if (order.DentalCaseFile.Uid == Guid.Empty)
                throw new ArgumentException("order.DentalCaseFile.Uid is empty");

            if (order.Contractor.Uid == Guid.Empty)
                throw new ArgumentException("order.Lab.Uid is empty");

            if (order.ReturnDate == null)
                throw new ArgumentException("order.ReturnDate is null");

            // Gender must be 'M', 'm', 'F' or 'f'. Any other char, such as the default '\0',
            // throws, and an accepted value is forwarded with its case unchanged.
            if (order.Patient.Gender != 'M' && order.Patient.Gender != 'm' && order.Patient.Gender != 'F' && order.Patient.Gender != 'f')
                throw new ArgumentException("order.Patient.Gender is not set");

            // The order is flattened into separate values: the three ids, the return date and
            // mandatory flag, the instruction, and the patient's number, names, internal id,
            // gender, birth date and insurance.
            return await repository.AddOrderToCartAsync(runtimeData.SessionId, order.Uid, order.DentalCaseFile.Uid, order.Contractor.Uid, order.ReturnDate, order.ReturnTimeIsMandatory, order.Instruction, order.Patient.PatientNumber, order.Patient.FirstName, order.Patient.LastName, order.Patient.PatientInternalId, order.Patient.Gender, order.Patient.DateOfBirth, order.Patient.Insurance);
        }

        /// <summary>
        /// Add dental case file to order
        /// </summary>
        public virtual async Task<AddFileResult> AddDentalCaseFileAsync(Guid orderId, string fileName, string filePath, long fileSize, DateTime fileDate, string checksum)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
                throw new SessionException();

            if (repository == null)
                throw new RepositoryException("cerecconnect");

            if (orderId == Guid.Empty)
                throw new ArgumentException("orderId is empty");

            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("fileName is null or empty");

            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentException("filePath is null or empty");

            if (fileSize == 0)
                throw new ArgumentException("fileSize is 0");

            if (string.IsNullOrEmpty(checksum))
                throw new ArgumentException("checksum is null or empty");

            // Checked exactly like AddAdditionalFileAsync, but sent to the repository's dental
            // case file call.
            return await repository.AddDentalCaseFileAsync(runtimeData.SessionId, orderId, fileName, filePath, fileSize, fileDate, checksum);
        }

        /// <summary>
        /// Remove order from cart
        /// </summary>
        public virtual async Task<RemoveOrderFromCartResult> RemoveOrderFromCartAsync(Guid orderId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
                throw new SessionException();

            if (repository == null)
                throw new RepositoryException("cerecconnect");

            if (orderId == Guid.Empty)
                throw new ArgumentException("orderId is empty");

            return await repository.RemoveOrderFromCartAsync(runtimeData.SessionId, orderId);
        }

        /// <summary>
        /// Gets the Order
        /// </summary>
        public virtual async Task<GetOrderResult> GetOrderAsync(Guid orderId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
                throw new SessionException();

            if (repository == null)
                throw new RepositoryException("cerecconnect");

            if (orderId == Guid.Empty)
                throw new ArgumentException("orderId is empty");

            // The repository receives the base address in addition to the session and order ids.
            return await repository.GetOrderAsync(runtimeData.SessionId, baseAddress, orderId);
        }

        /// <summary>
        /// Submits the selected orders from the cart
        /// </summary>
        public virtual async Task<SubmitCartResult> SubmitSelectedOrdersFromCartAsync(string username, string password, Guid[] selectedOrders)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
                throw new SessionException();

            if (repository == null)
                throw new RepositoryException("cerecconnect");

            if (string.IsNullOrEmpty(username))
                throw new ArgumentException("username is null or empty");

            if (string.IsNullOrEmpty(password))
                throw new ArgumentException("password is null or empty");

            // A null array is rejected, but an empty array passes and is forwarded. The
            // credentials are only tested for null or empty, so whitespace values get through.
            if (selectedOrders == null)
                throw new ArgumentException("selectedOrders is null ");

            return await repository.SubmitSelectedOrdersFromCartAsync(runtimeData.SessionId, username, password, selectedOrders);
        }

        /// <summary>
        /// Gets the favorite receivers select list items
        /// </summary>
        public virtual async Task<GetFavoriteReceiversSelectListResult> GetFavoriteReceiversSelectListAsync()
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
                throw new SessionException();

            if (repository == null)
                throw new RepositoryException("cerecconnect");

            // This call has no arguments of its own beyond the session and base address, so only
            // the session and repository checks apply.
            return await repository.GetFavoriteReceiversSelectListAsync(runtimeData.SessionId, baseAddress);
        }

        /// <summary>
        /// Unlike the other members this method is not virtual, so a subclass cannot override it.
        /// imageCatalogs defaults to null and is forwarded without any check.
        /// </summary>
        public async Task<AddImageCatalogsResult> AddImageCatalogsAsync(Guid orderId, ImageCatalog[] imageCatalogs = null)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
                throw new SessionException();

            if (repository == null)
                throw new RepositoryException("cerecconnect");

            if (orderId == Guid.Empty)
                throw new ArgumentException("orderId is empty");

            return await repository.AddImageCatalogsAsync(runtimeData.SessionId, orderId, imageCatalogs);
        }

        public virtual async Task<bool> ValidateOrderForPartnerAsync(Guid orderId, string partnerName)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
                throw new SessionException();

            if (repository == null)
                throw new RepositoryException("cerecconnect");

            if (orderId == Guid.Empty)
                throw new ArgumentException("orderId is empty");

            // partnerName is not validated and is forwarded as given, with the base address passed
            // last; the repository's bool answer is returned directly.
            return await repository.ValidateOrderForPartnerAsync(runtimeData.SessionId, orderId, partnerName, baseAddress);
        }

        #endregion
    }
}
