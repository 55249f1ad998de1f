/*
 * Wraps the order repository for the connect order workflow, and every repository call carries the
 * current session id from the shared runtime data. Each public method runs the same gate in the
 * same order: a SessionException when no session is open, then a RepositoryException when no
 * repository was injected, then ArgumentExceptions for its own inputs, and only then one awaited
 * repository call. Ten of the twelve methods return the repository result unchanged. The lab icon
 * and favorite lab list are rebuilt from the receiver-shaped results the repository returns.
 * GetLabIconAsync, GetOrderAsync and GetFavoriteLabsSelectListAsync are the only methods that read
 * the injected BaseAddress, and they read it at call time without checking it.
 */
using System;
using System.Linq;
using Evvovik.PortalClient.Domain.Model.Enum;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
    public class CerecConnectOrderData : ICerecConnectOrderData
    {
        /// <summary>
        /// Set once in the constructor and never reassigned; the constructor accepts null, so every
        /// method checks it again before use.
        /// </summary>
        private readonly ICerecConnectOrderRepository repository;
        /// <summary>
        /// Shared holder of the current session id; methods read SessionId when they check it and
        /// again when they pass it on, so both reads see its value at that moment.
        /// </summary>
        private readonly IRuntimeData runtimeData;

        /// <summary>
        /// Neither argument is checked here; a null repository only shows up later, as a
        /// RepositoryException from whichever method is called first.
        /// </summary>
        public CerecConnectOrderData(ICerecConnectOrderRepository cerecConnectOrderRepository, IRuntimeData runtimeData)
        {
            this.repository = cerecConnectOrderRepository;
            this.runtimeData = runtimeData;
        }

        /// <summary>
        /// The REST base address of the order calls (the container's "RestBaseAddress", as OrderData takes it).
        /// </summary>
        [Unity.Dependency("RestBaseAddress")]
        public string BaseAddress { get; set; }

        public virtual async Task<CreateOrderResult> CreateOrderAsync()
        {
            // Guid.Empty means no session is open. This check runs before the repository check, so
            // a missing session is reported even when the repository is also absent.
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (this.repository == null)
            {
                // The "cerecconnect" text names the repository in the exception, in the same way
                // CustomerData uses "customer".
                throw new RepositoryException("cerecconnect");
            }

            // Orders created here always use the free-flow scan mode; callers cannot choose
            // another mode.
            return await this.repository.CreateOrderAsync(runtimeData.SessionId, ScanMode.FreeFlow);
        }

        public virtual async Task<GetLabIconResult> GetLabIconAsync(Guid labId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (this.repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            // The repository serves the lab icon as the receiver icon over the REST api.
            var iconResult = await this.repository.GetReceiverIconAsync(runtimeData.SessionId, BaseAddress, labId, false);
            // Status, Icon and SessionId are copied from the receiver result, while LabId is
            // filled from the labId argument rather than from the response.
            return new GetLabIconResult { Status = iconResult.Status, LabId = labId, Icon = iconResult.Icon, SessionId = iconResult.SessionId };
        }

        /// <summary>
        /// Every descriptive field is optional: restorationElements defaults to null, the strings
        /// default to empty and metaInfo defaults to the empty JSON object "{}". None of them is
        /// validated here; only orderId is checked.
        /// </summary>
        public virtual async Task<AddRestorationResult> AddRestorationAsync(Guid orderId, RestorationElement[] restorationElements = null, String restorationType = "", String material = "", String materialClass = "", String materialCompany = "", String finalShadeGuide = "", String finalShadeColor = "", String stumpShadeGuide = "", String stumpShadeColor = "", String metaInfo = "{}")
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (this.repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            return await this.repository.AddRestorationAsync(runtimeData.SessionId, orderId, restorationElements, restorationType, material, materialClass, materialCompany, finalShadeGuide, finalShadeColor, stumpShadeGuide, stumpShadeColor, metaInfo);
        }

        /// <summary>
        /// fileDate is forwarded without any check, while all other arguments must be present and
        /// non-empty.
        /// </summary>
        public virtual async Task<AddFileResult> AddAdditionalFileAsync(Guid orderId, string fileName, string filePath,
            long fileSize, DateTime fileDate, string checksum)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (this.repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("fileName is null or empty");
            }

            if (String.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("filePath is null or empty");
            }

            // Only a size of exactly 0 is refused here; any other long value is forwarded as
            // given.
            if (fileSize == 0)
            {
                throw new ArgumentException("fileSize is 0");
            }

            if (String.IsNullOrEmpty(checksum))
            {
                throw new ArgumentException("checksum is null or empty");
            }

            return await this.repository.AddAdditionalFileAsync(runtimeData.SessionId, orderId, fileName, filePath,
                fileSize, fileDate, checksum);
        }

        public virtual async Task<RemoveFileResult> RemoveAdditionalFileAsync(Guid orderId, Guid fileId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (this.repository == null)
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

            // The trailing true is a fixed value that callers of this method cannot change.
            return await this.repository.RemoveAdditionalFileAsync(runtimeData.SessionId, orderId, fileId, true);
        }

        /// <summary>
        /// order, order.DentalCaseFile, order.Contractor and order.Patient are all dereferenced
        /// without null checks. The order is flattened into separate repository arguments, with the
        /// patient fields listed one by one.
        /// </summary>
        public virtual async Task<AddOrderToCartResult> AddOrderToCartAsync(Order order)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (this.repository == null)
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
                throw new ArgumentException("order.Contractor.Uid is empty");
            }

            if (order.ReturnDate == null)
            {
                throw new ArgumentException("order.ReturnDate is null");
            }

            // Gender must be 'M', 'm', 'F' or 'f'; any other value, for example 'U', throws. An
            // accepted value is forwarded with its case unchanged.
            if ((order.Patient.Gender != 'M') && (order.Patient.Gender != 'm') && (order.Patient.Gender != 'F') && (order.Patient.Gender != 'f'))
            {
                throw new ArgumentException("order.Patient.Gender is not set");
            }

            return await this.repository.AddOrderToCartAsync(runtimeData.SessionId, order.Uid,
                order.DentalCaseFile.Uid, order.Contractor.Uid, order.ReturnDate, order.ReturnTimeIsMandatory,
                order.Instruction, order.Patient.PatientNumber, order.Patient.FirstName, order.Patient.LastName,
                order.Patient.PatientInternalId, order.Patient.Gender, order.Patient.DateOfBirth,
                order.Patient.Insurance);
        }

        /// <summary>
        /// This runs the same checks as AddOrderToCartAsync, except that DentalCaseFile is never
        /// read. An order without a dental case file can therefore still be updated.
        /// </summary>
        public virtual async Task<UpdateOrderResult> UpdateOrderAsync(Order order)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (this.repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            if (order.Uid == Guid.Empty)
            {
                throw new ArgumentException("order.Uid is empty");
            }

            if (order.Contractor.Uid == Guid.Empty)
            {
                throw new ArgumentException("order.Contractor.Uid is empty");
            }

            if (order.ReturnDate == null)
            {
                throw new ArgumentException("order.ReturnDate is null");
            }

            if ((order.Patient.Gender != 'M') && (order.Patient.Gender != 'm') && (order.Patient.Gender != 'F') && (order.Patient.Gender != 'f'))
            {
                throw new ArgumentException("order.Patient.Gender is not set");
            }

            return await this.repository.UpdateOrderAsync(runtimeData.SessionId, order.Uid, order.Contractor.Uid,
                order.ReturnDate, order.ReturnTimeIsMandatory, order.Instruction, order.Patient.PatientNumber,
                order.Patient.FirstName, order.Patient.LastName, order.Patient.PatientInternalId,
                order.Patient.Gender, order.Patient.DateOfBirth, order.Patient.Insurance);
        }

        /// <summary>
        /// Uses the same checks as AddAdditionalFileAsync, but sends the file to the repository's
        /// dental case file call instead of the additional file call.
        /// </summary>
        public virtual async Task<AddFileResult> AddDentalCaseFileAsync(Guid orderId, string fileName, string filePath,
            long fileSize, DateTime fileDate, string checksum)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (this.repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("fileName is null or empty");
            }

            if (String.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("filePath is null or empty");
            }

            if (fileSize == 0)
            {
                throw new ArgumentException("fileSize is 0");
            }

            if (String.IsNullOrEmpty(checksum))
            {
                throw new ArgumentException("checksum is null or empty");
            }

            return await this.repository.AddDentalCaseFileAsync(runtimeData.SessionId, orderId, fileName, filePath,
                fileSize, fileDate, checksum);
        }

        public virtual async Task<RemoveOrderFromCartResult> RemoveOrderFromCartAsync(Guid orderId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (this.repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            return await this.repository.RemoveOrderFromCartAsync(runtimeData.SessionId, orderId);
        }

        public virtual async Task<GetOrderResult> GetOrderAsync(Guid orderId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (this.repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            // The order read goes over the REST base address, as the lab icon and favorite lab
            // calls do.
            return await this.repository.GetOrderAsync(this.runtimeData.SessionId, BaseAddress, orderId);
        }

        /// <summary>
        /// username and password are only checked for being non-empty before they are forwarded.
        /// selectedOrders is refused only when null, so an empty array still reaches the
        /// repository.
        /// </summary>
        public virtual async Task<SubmitCartResult> SubmitSelectedOrdersFromCartAsync(String username, String password, Guid[] selectedOrders)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (this.repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            if (String.IsNullOrEmpty(username))
            {
                throw new ArgumentException("username is null or empty");
            }

            if (String.IsNullOrEmpty(password))
            {
                throw new ArgumentException("password is null or empty");
            }

            if (selectedOrders == null)
            {
                throw new ArgumentException("selectedOrders is null ");
            }

            return await this.repository.SubmitSelectedOrdersFromCartAsync(this.runtimeData.SessionId, username, password, selectedOrders);
        }

        public virtual async Task<GetFavoriteLabsSelectListResult> GetFavoriteLabsSelectListAsync()
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(String.Empty);
            }

            if (this.repository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            // The repository serves the favorite labs as the favorite receivers over the REST api.
            var listResult = await this.repository.GetFavoriteReceiversSelectListAsync(runtimeData.SessionId, BaseAddress);
            // A null ReceiverList leaves LabList null rather than empty. Otherwise each receiver
            // becomes a Lab, with Uid copied and Name stored as CompanyName, in list order.
            return new GetFavoriteLabsSelectListResult { Status = listResult.Status, LabLock = listResult.LabLock, SessionId = listResult.SessionId,
                LabList = listResult.ReceiverList?.Select(receiver => new Lab { Uid = receiver.Uid, CompanyName = receiver.Name }).ToList() };
        }
    }
}
