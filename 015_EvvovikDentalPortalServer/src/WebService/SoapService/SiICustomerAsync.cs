/*
 * Declares the Task-returning form of the customer service contract, published under the contract
 * name SiICustomer through the ServiceContract Name. Compared with SiICustomerAdministration, most
 * operations take only the session and no dentist or lab id; GetLabByIdAsync and
 * GetDentistByIdAsync are the exceptions that pass one. Several operations, those working on
 * activation hashes, lab lock acceptance and sending the activation mail, take no session at all.
 * Two methods return their result directly rather than as a Task.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Evvovik.DentalPortal.Server.Interface;
using System.Threading.Tasks;
namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    /// <summary>
    /// The Task-based view of SiICustomer (WCF strips the Async suffix); no file held it. Its operations are those that SiICustomerAsyncServiceProxy forwards.
    /// </summary>
    [ServiceContract(Name = "SiICustomer")]
    public interface SiICustomerAsync
    {
        /// <summary>
        /// Unlike the create operations on SiICustomerAdministration, these take no initial
        /// customer state or wsListrange.
        /// </summary>
        [OperationContract]
        Task<wsCreateAccountResult> CreateDentistAccountAsync(Guid sessionId, wsUser newUser, wsDentistForCreate newDentist);

        [OperationContract]
        Task<wsCreateAccountResult> CreateLabAccountAsync(Guid sessionId, wsUser newUser, wsLabForCreate newLab);

        [OperationContract]
        Task<wsUpdateAccountResult> UpdateCustomerAccountAsync(Guid sessionId, wsCustomer wsCustomer);

        /// <summary>
        /// GetDentistAsync and GetLabAsync take no id; GetDentistByIdAsync and GetLabByIdAsync
        /// further down pass one and return the same result types.
        /// </summary>
        [OperationContract]
        Task<wsGetDentistCompleteResult> GetDentistAsync(Guid sessionId);

        [OperationContract]
        Task<wsGetLabCompleteResult> GetLabAsync(Guid sessionId);

        /// <summary>
        /// Same arguments as the administration form except that no dentistId is passed.
        /// </summary>
        [OperationContract]
        Task<wsGetLabListResult> GetLabListOfSameMarketAsync(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter);

        /// <summary>
        /// Zip code, radius and the service and offering Guid lists follow the paging pair, and no
        /// dentistId is passed.
        /// </summary>
        [OperationContract]
        Task<wsGetLabListResult> GetLabListByZipCodeAsync(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string zipCode, int kmRadius, List<Guid> serviceFilter, List<Guid> offeringFilter, List<wsWhereFilter> whereFilter);

        [OperationContract]
        Task<wsGetAllOfferingsResult> GetAllOfferingsAsync(Guid sessionId);

        [OperationContract]
        Task<wsGetAllServicesResult> GetAllServicesAsync(Guid sessionId);

        /// <summary>
        /// The order lists take the wsOrderState filters before onlyTotalCount and the paging pair;
        /// the WithFinder variants append one searchString after the where filters.
        /// </summary>
        [OperationContract]
        Task<wsGetOrderListResult> GetDentistOrderListAsync(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter);

        [OperationContract]
        Task<wsGetOrderListResult> GetDentistOrderListWithFinderAsync(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, string searchString);

        [OperationContract]
        Task<wsGetOrderListResult> GetLabOrderListAsync(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter);

        [OperationContract]
        Task<wsGetOrderListResult> GetLabOrderListWithFinderAsync(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, string searchString);

        [OperationContract]
        Task<wsGetDentistListResult> GetDentistListOfSameMarketAsync(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter);

        /// <summary>
        /// Unlike the administration GetUserList, it takes no customerId.
        /// </summary>
        [OperationContract]
        Task<wsGetUserListResult> GetUserListAsync(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter);

        /// <summary>
        /// Returns its result directly rather than a Task, so WCF treats it as a synchronous
        /// operation and keeps the Async suffix in its operation name.
        /// </summary>
        [OperationContract]
        wsCheckCredentialsForContractorResult CheckCredentialsForContractorAsync(Guid sessionId, Guid contractorId);

        /// <summary>
        /// Same synchronous shape as the previous operation.
        /// </summary>
        [OperationContract]
        wsGetUnfavorizedPartnerContractorsResult GetUnfavorizedPartnerContractorsAsync(Guid sessionId, string partnerName);

        /// <summary>
        /// Favorite, offering and service changes pass only the Guid lists, without the dentist or
        /// lab id that the administration forms take.
        /// </summary>
        [OperationContract]
        Task<wsAddFavoriteLabsResult> AddFavoriteLabsAsync(Guid sessionId, List<Guid> favoriteLabs);

        [OperationContract]
        Task<wsRemoveFavoriteLabsResult> RemoveFavoriteLabsAsync(Guid sessionId, List<Guid> favoriteLabs);

        [OperationContract]
        Task<wsAssignOfferingsResult> AssignOfferingsAsync(Guid sessionId, List<Guid> offerings);

        [OperationContract]
        Task<wsAssignServicesResult> AssignServicesAsync(Guid sessionId, List<Guid> services);

        [OperationContract]
        Task<wsActivateAccountResult> ActivateDentistAccountAsync(Guid sessionId);

        [OperationContract]
        Task<wsIsCustomerUniqueResult> IsCustomerUniqueAsync(Guid sessionId, wsCustomer customer);

        [OperationContract]
        Task<wsRegionBelongsToCountryResult> RegionBelongsToCountryAsync(Guid sessionId, string regionCode, string countryCode);

        [OperationContract]
        Task<wsGetLabLockEntriesResult> GetLabLockEntriesAsync(Guid sessionId);

        /// <summary>
        /// A lab lock entry is given by three strings: workstation id, inventory number and dentist
        /// user.
        /// </summary>
        [OperationContract]
        Task<wsAddLabLockEntryResult> AddLabLockEntryAsync(Guid sessionId, string workstationId, string inventoryNumber, string dentistUser);

        [OperationContract]
        Task<wsGetFavoriteLabsDisplayListResult> GetFavoriteLabsDisplayListAsync(Guid sessionId);

        /// <summary>
        /// This and SendLabLockReminderEmailAsync share their argument list and result type.
        /// </summary>
        [OperationContract]
        Task<wsResendLabLockInformationResult> ResendLabLockInformationEmailAsync(Guid sessionId, Guid labLockId);

        [OperationContract]
        Task<wsDeactivateLabLockResult> DeactivateLabLockAsync(Guid sessionId, Guid labLockId);

        /// <summary>
        /// Takes only an activation code string and no session, like the hash-based operations
        /// below.
        /// </summary>
        [OperationContract]
        Task<wsAcceptLabLockResult> AcceptLabLockAsync(string activationCode);

        [OperationContract]
        Task<wsGeocodeAllAdressesResult> GeocodeAllAdressesAsync(Guid sessionId);

        [OperationContract]
        Task<wsGeocodeIP2CountryCodeResult> GeocodeIP2CountryCodeAsync(Guid sessionId, string ipAddress);

        /// <summary>
        /// Takes the wsCustomer itself and no session.
        /// </summary>
        [OperationContract]
        Task<wsSendAccountActivationMailResult> SendAccountActivationMailAsync(wsCustomer customer);

        [OperationContract]
        Task<wsValidateAccountActivationHashResult> ValidateAccountActivationHashAsync(string hash);

        [OperationContract]
        Task<wsActivateAccountResult> ActivateLabAccountWithHashAsync(string hash);

        [OperationContract]
        Task<wsActivateAccountResult> ActivateDentistAccountWithHashAsync(string hash);

        [OperationContract]
        Task<wsResendLabLockInformationResult> SendLabLockReminderEmailAsync(Guid sessionId, Guid labLockId);

        [OperationContract]
        Task<wsGetLabCompleteResult> GetLabByIdAsync(Guid sessionId, Guid labId);

        [OperationContract]
        Task<wsGetDentistCompleteResult> GetDentistByIdAsync(Guid sessionId, Guid dentistId);

        [OperationContract]
        Task<wsGetAllLabProfileElementsResult> GetAllLabProfileElementsAsync(Guid sessionId);

        /// <summary>
        /// Material classes and shades are passed as Guid lists, restoration types as strings.
        /// </summary>
        [OperationContract]
        Task<wsUpdateLabProfileResult> UpdateLabProfileAsync(Guid sessionId, List<Guid> materialClasses, List<string> restorationTypes, List<Guid> shades);
    }
}
