/*
 * Wraps IPortalClientRepository so that every call carries the current session. Each public method
 * follows the same order: it throws SessionException when runtimeData.SessionId is Guid.Empty,
 * then throws RepositoryException when no repository was injected, then runs its own argument
 * checks, and finally awaits one repository call with the session id as the first argument. The
 * session id, UserRole and UserRoleFilter are read from the shared IRuntimeData at call time, so a
 * session must be set there before any method is used. The injected REST base address is forwarded
 * to the order-related calls.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.Model.Enum;
using Unity;


namespace Evvovik.PortalClient.DataService.RuntimeData
{
    public class PortalClientData : IPortalClientData
    {
        #region private fields

        /// <summary>
        /// May be null because the constructor stores it unchecked; every method reports that as
        /// RepositoryException, but only after the session check has passed.
        /// </summary>
        private readonly IPortalClientRepository repository;
        /// <summary>
        /// Read on each call rather than copied, so a session id or role set after construction is
        /// what the next call uses.
        /// </summary>
        private readonly IRuntimeData runtimeData;
        /// <summary>
        /// Comes from the Unity registration named "RestBaseAddress" and is passed unchanged to the
        /// flat and follow-up order lists, CreateRedirectedOrderAsync,
        /// AddRedirectedOrderToCartAsync and GetOrderAsync.
        /// </summary>
        private readonly string baseAddress;

        #endregion private fields

        #region public constructors

        /// <summary>
        /// Erstellt eine instanz von PortalClientData
        /// </summary>
        /// <param name="portalCLientRepository">InterfaceparameterINovaPortalClientRepository.</param>
        /// <param name="runtimeData">Interfaceparameter IRuntimeData.</param>
        /// <param name="restBaseAddress">Url mit der baseAdress für die Bestellbilder.</param>
        public PortalClientData(IPortalClientRepository portalCLientRepository, IRuntimeData runtimeData, [Dependency("RestBaseAddress")]string restBaseAddress)
        {
            // No argument is checked here; a missing dependency only shows up when a method is
            // called.
            this.repository = portalCLientRepository;
            this.runtimeData = runtimeData;
            this.baseAddress = restBaseAddress;
        }

        #endregion public constructors

        #region public method

        /// <summary>
        /// Gibt eine GetUrlResult zurück
        /// </summary>
        /// <returns>GetUrlResult</returns>
        public virtual async Task<GetUrlResult> GetKeyListAsync()
        {
            // The session check comes first, so a caller with both no session and no repository
            // gets SessionException, not RepositoryException.
            if (this.runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }
            if (this.repository == null)
            {
                throw new RepositoryException("portalclient");
            }

            // The repository result is returned as is, with no further processing.
            return await this.repository.GetKeyListAsync(this.runtimeData.SessionId);
        }

        /// <summary>
        /// Speichert einen auftragsbezogenen Kommentar
        /// </summary>
        /// <param name="orderId">Die Auftrags-ID</param>
        /// <param name="comment">Der Kommentar</param>
        /// <returns></returns>
        public virtual async Task<SaveOrderCommentResult> SaveOrderCommentAsync(Guid orderId, string comment)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }
            if (repository == null)
            {
                throw new RepositoryException("portalclient");
            }
            // Argument checks run only after the session and repository checks, so an empty
            // orderId with no session still throws SessionException.
            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            // The comment is forwarded without checks, so null or empty text reaches the
            // repository.
            return await repository.SaveOrderCommentAsync(runtimeData.SessionId, orderId, comment);
        }

        /// <summary>
        /// Gibt eine Liste von AdditionalOrderInformationTemplates zurück
        /// </summary>
        /// <param name="companyId">Die Firmen Id</param>
        /// <returns>GetAdditionalOrderInformationTemplateListResult</returns>
        public virtual async Task<GetAdditionalOrderInformationTemplateListResult> GetAdditionalOrderInformationTemplateListAsync(Guid companyId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }
            if (repository == null)
            {
                throw new RepositoryException("portalclient");
            }
            if (companyId == Guid.Empty)
            {
                // Thrown for an empty companyId; the message text is what callers see.
                throw new ArgumentException("labId is empty");
            }

            return await repository.GetAdditionalOrderInformationTemplateListAsync(runtimeData.SessionId, companyId);
        }

        /// <summary>
        /// Speichert eine Liste von AdditionalOrderInformationEntry
        /// </summary>
        /// <param name="entries">Die Liste von entries</param>
        /// <returns>SaveAdditionalOrderInformationEntriesResult</returns>
        public async Task<SaveAdditionalOrderInformationEntriesResult> SaveAdditionalOrderInformationEntriesAsync(List<AdditionalOrderInformationEntry> entries)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }
            if (repository == null)
            {
                throw new RepositoryException("portalclient");
            }
            // Null and an empty list are both rejected. Count is never negative, so "<= 0" only
            // matches an empty list.
            if (entries == null || entries.Count <= 0)
            {
                throw new ArgumentException("entries are empty");
            }

            return await repository.SaveAdditionalOrderInformationEntriesAsync(runtimeData.SessionId, entries);
        }

        /// <summary>
        /// Löscht ein AdditionalOrderInformationEntry
        /// </summary>
        /// <param name="entryUid">Die UID des Eintrags</param>
        /// <returns>DeleteAdditionalOrderInformationEntryResult</returns>
        public async Task<DeleteAdditionalOrderInformationEntryResult> DeleteAdditionalOrderInformationEntryAsync(Guid entryUid)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }
            if (repository == null)
            {
                throw new RepositoryException("portalclient");
            }

            // entryUid goes to the repository as given, with no empty-Guid check in this method.
            return await repository.DeleteAdditionalOrderInformationEntryAsync(runtimeData.SessionId, entryUid);
        }

        /// <summary>
        /// Gibt eine GetFlatPortalClientOrderListResult zurück
        /// </summary>
        /// <param name="filterStates">Liste von Orderstates</param>
        /// <param name="onlyTotalCount">Gibt nur totalCount zurück wenn true</param>
        /// <param name="pageIndex">Seitenindex</param>
        /// <param name="resultsPerPage">Tabellenzeilen pro Seite</param>
        /// <param name="orderBy">Feld für Date</param>    
        /// <param name="sortDirection">auf oder Absteigend</param>
        /// <param name="whereFilter">Where Filter</param>
        /// <param name="searchString">String für Suche</param>
        /// <returns>GetFlatPortalClientOrderListResult</returns>
        public virtual async Task<GetFlatPortalClientOrderListResult> GetFlatOrderListAsync(List<OrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, SortDirection sortDirection, List<WhereFilter> whereFilter, string searchString, CancellationToken ct = default)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }
            if (repository == null)
            {
                throw new RepositoryException("portalclient");
            }

            // The user's own UserRoleFilter and UserRole are read at call time, and ct is passed
            // through so cancellation can reach the repository. With onlyTotalCount true, the
            // paging and sorting arguments are still sent unchanged.
            return await repository.GetFlatOrderListAsync(runtimeData.SessionId, this.baseAddress, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchString, runtimeData.UserRoleFilter, runtimeData.UserRole, ct);
        }

        /// <summary>
        /// Gibt eine GetFlatPortalClientOrderListResult zurück
        /// </summary>
        /// <param name="filterStates">Liste von Orderstates</param>
        /// <param name="onlyTotalCount">Gibt nur totalCount zurück wenn true</param>
        /// <param name="pageIndex">Seitenindex</param>
        /// <param name="resultsPerPage">Tabellenzeilen pro Seite</param>
        /// <param name="orderBy">Feld für Date</param>    
        /// <param name="sortDirection">auf oder Absteigend</param>
        /// <param name="whereFilter">Where Filter</param>
        /// <param name="searchString">String für Suche</param>
        /// <returns>GetFlatPortalClientOrderListResult</returns>
        public virtual async Task<GetFlatPortalClientOrderListResult> GetFollowUpOrderListAsync(List<OrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, SortDirection sortDirection, List<WhereFilter> whereFilter, string searchString)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }
            if (repository == null)
            {
                throw new RepositoryException("portalclient");
            }

            // The filter role is always UserRole.Purchaser here, whatever the user's own
            // UserRoleFilter is, while the user's actual role is still sent as the last argument.
            return await repository.GetFlatOrderListAsync(runtimeData.SessionId, this.baseAddress, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchString, UserRole.Purchaser, runtimeData.UserRole);
        }

        /// <summary>
        /// Gibt eine CreateRedirectedOrderResult zurück
        /// Erstellt eine Auftrag abzweigung
        /// </summary>
        /// <param name="orderId">Auftrag mit der orderId Uid</param>
        /// <param name="anonymize">True = Prüfen ob Order anonymisiert werden kann</param>
        /// <returns>CreateRedirectedOrderResult</returns>
        public virtual async Task<CreateRedirectedOrderResult> CreateRedirectedOrderAsync(Guid orderId, bool anonymize)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }
            if (repository == null)
            {
                throw new RepositoryException("portalclient");
            }
            // The session id and baseAddress are added to the caller's orderId and anonymize flag,
            // which are passed straight on.
            return await repository.CreateRedirectedOrderAsync(runtimeData.SessionId, baseAddress, orderId,anonymize);
        }

        /// <summary>
        /// Gibt eine UpdateOrderResult zurück
        /// </summary>
        /// <param name="order">Auftrag</param>
        /// <returns>UpdateOrderResult</returns>
        public virtual async Task<UpdateOrderResult> UpdateOrderAsync(Order order)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }
            if (repository == null)
            {
                throw new RepositoryException("portalclient");
            }
            // The checks run in this order: order.Uid, Contractor.Uid, ReturnDate, then Gender.
            // The first failing check decides the message. order, Contractor and Patient are
            // dereferenced directly, so a null one raises NullReferenceException instead of
            // ArgumentException.
            if (order.Uid == Guid.Empty)
            {
                throw new ArgumentException("order.Uid is empty");
            }
            if (order.Contractor.Uid == Guid.Empty)
            {
                throw new ArgumentException("order.Contractor.Uid is empty");
            }
            if (!order.ReturnDate.HasValue)
            {
                throw new ArgumentException("order.ReturnDate is null");
            }
            // Only 'M', 'm', 'F' and 'f' pass. For example, 'x' or the default char '\0' throws
            // ArgumentException.
            if ((order.Patient.Gender != 'M') && (order.Patient.Gender != 'm') && (order.Patient.Gender != 'F') && (order.Patient.Gender != 'f'))
            {
                throw new ArgumentException("order.Patient.Gender is not set");
            }

            // Only these fields of order and its Patient are sent to the repository. Any other
            // property of Order has no effect on the update.
            return await repository.UpdateOrderAsync(runtimeData.SessionId, order.Uid, order.Contractor.Uid, order.ReturnDate, order.ReturnTimeIsMandatory, order.Instruction, order.Patient.PatientNumber, order.Patient.FirstName, order.Patient.LastName, order.Patient.PatientInternalId, order.Patient.Gender, order.Patient.DateOfBirth, order.Patient.Insurance, order.ApplicationUserName, order.ApplicationUserId, order.Patient.IsAnonymized);
        }

        /// <summary>
        /// Gibt eine AddRedirectedOrderToCartResult zurück
        /// Fügt eine Auftrag abzweigung hinzu
        /// </summary>
        /// <param name="order">Auftrag</param>
        /// <returns>AddRedirectedOrderToCartResult</returns>
        public virtual async Task<AddRedirectedOrderToCartResult> AddRedirectedOrderToCartAsync(Order order)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }
            if (repository == null)
            {
                throw new RepositoryException("portalclient");
            }
            if (order.Uid == Guid.Empty)
            {
                throw new ArgumentException("order.Uid is empty");
            }
            // Unlike UpdateOrderAsync, this method also requires a DentalCaseFile Uid but does not
            // check Gender. Patient is still dereferenced below for IsAnonymized.
            if (order.DentalCaseFile.Uid == Guid.Empty)
            {
                throw new ArgumentException("order.DentalCaseFile.Uid is empty");
            }
            if (order.Contractor.Uid == Guid.Empty)
            {
                throw new ArgumentException("order.Contractor.Uid is empty");
            }
            if (!order.ReturnDate.HasValue)
            {
                throw new ArgumentException("order.ReturnDate is null");
            }

            // baseAddress is included here, whereas UpdateOrderAsync sends none.
            return await repository.AddRedirectedOrderToCartAsync(runtimeData.SessionId, baseAddress, order.Uid, order.DentalCaseFile.Uid, order.Contractor.Uid, order.ReturnDate, order.ReturnTimeIsMandatory, order.Instruction, order.Patient.IsAnonymized);
        }

        /// <summary>
        /// Gibt eine GetOrderResult mit dem angeforderten Auftrag zurück
        /// </summary>
        /// <param name="orderId">Die Auftrags-ID</param>
        /// <returns>GetOrderResult</returns>
        public virtual async Task<GetOrderResult> GetOrderAsync(Guid orderId)
        {
            if (this.runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }
            if (this.repository == null)
            {
                throw new RepositoryException("portalclient");
            }
            if (orderId == Guid.Empty)
            {
                throw new ArgumentException("orderId is empty");
            }

            // The order is fetched with the session id, the REST base address and the validated
            // orderId.
            return await repository.GetOrderAsync(runtimeData.SessionId, baseAddress, orderId);
        }

        /// <summary>
        /// Gibt True zurück wenn die überprüfte Funktion für den Client aktiviert ist
        /// </summary>
        /// <param name="functionName">Interfaceparameter string.</param>
        /// <returns>bool</returns>
        public virtual async Task<bool> FunctionEnabledAsync(string functionName)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }
            if (repository == null)
            {
                throw new RepositoryException("portalClient");
            }
            // Both null and "" are rejected before any repository call is made.
            if (string.IsNullOrEmpty(functionName))
            {
                throw new ArgumentException("functionName is null or empty");
            }

            bool result = false;
            // The returned value just mirrors the repository's bool: true only when the repository
            // reports the function as enabled, otherwise false.
            if (await repository.FunctionEnabledAsync(this.runtimeData.SessionId, functionName))
            {
                result = true;
            }

            return result;
        }
        #endregion public method 
    }
}
