/*
 * Declares a synchronous WCF service contract for customer accounts, labs, dentists, favorites and
 * lab locks. Most operations take a session Guid first. AcceptLabLock, SendAccountActivationMail,
 * ValidateAccountActivationHash, ActivateLabAccountWithHash and ActivateDentistAccountWithHash
 * take only an activation code, a hash or a customer object. Most list queries share one shape:
 * onlyTotalCount, pageIndex, resultsPerPage, then orderBy, sortDirection and a where-filter list.
 * Every operation returns a ws-prefixed result type, and parameter names become SOAP element
 * names, so renaming one changes the wire contract.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    /// <summary>
    /// With no Name given, WCF uses the interface name SiICustomer as the contract name.
    /// </summary>
    [ServiceContract]
    public interface SiICustomer
    {
        /// <summary>
        /// Dentist and lab creation both take a wsUser plus a role-specific object and return the
        /// same wsCreateAccountResult type.
        /// </summary>
        [OperationContract]
        wsCreateAccountResult CreateDentistAccount(Guid sessionId, wsUser newUser, wsDentistForCreate newDentist);

        [OperationContract]
        wsCreateAccountResult CreateLabAccount(Guid sessionId, wsUser newUser, wsLabForCreate newLab);

        /// <summary>
        /// wsCustomer is also the parameter type of IsCustomerUnique and SendAccountActivationMail.
        /// </summary>
        [OperationContract]
        wsUpdateAccountResult UpdateCustomerAccount(Guid sessionId, wsCustomer wsCustomer);

        [OperationContract]
        wsGetDentistCompleteResult GetDentist(Guid sessionId);

        [OperationContract]
        wsGetLabCompleteResult GetLab(Guid sessionId);

        [OperationContract]
        wsGetLabListResult GetLabListOfSameMarket(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter);

        /// <summary>
        /// The zip-code queries replace orderBy and sortDirection with zipCode and kmRadius and add
        /// service and offering Guid lists; this form appends a countryCode string at the end.
        /// </summary>
        [OperationContract]
        wsGetLabListResult GetLabListByZipCodeAndCountry(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string zipCode, int kmRadius, List<Guid> serviceFilter, List<Guid> offeringFilter, List<wsWhereFilter> whereFilter, string countryCode);

        [OperationContract]
        wsGetLabListResult GetLabListByZipCode(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string zipCode, int kmRadius, List<Guid> serviceFilter, List<Guid> offeringFilter, List<wsWhereFilter> whereFilter);

        [OperationContract]
        wsGetAllOfferingsResult GetAllOfferings(Guid sessionId);

        [OperationContract]
        wsGetAllServicesResult GetAllServices(Guid sessionId);

        /// <summary>
        /// Dentist and lab order lists take the order-state list before paging, and each has a
        /// WithFinder form that appends searchString.
        /// </summary>
        [OperationContract]
        wsGetOrderListResult GetDentistOrderList(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter);

        [OperationContract]
        wsGetOrderListResult GetDentistOrderListWithFinder(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, string searchString);

        [OperationContract]
        wsGetOrderListResult GetLabOrderList(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter);

        [OperationContract]
        wsGetOrderListResult GetLabOrderListWithFinder(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, string searchString);
        
        [OperationContract]
        wsGetDentistListResult GetDentistListOfSameMarket(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter);

        [OperationContract]
        wsGetUserListResult GetUserList(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter);

        /// <summary>
        /// Checks a contractor identified by Guid against the session; the partner lookup below
        /// takes a partnerName string instead.
        /// </summary>
        [OperationContract]
        wsCheckCredentialsForContractorResult CheckCredentialsForContractor(Guid sessionId, Guid contractorId);

        [OperationContract]
        wsGetUnfavorizedPartnerContractorsResult GetUnfavorizedPartnerContractors(Guid sessionId, string partnerName);

        /// <summary>
        /// Favorite labs are added and removed as lists of lab Guids, so one call can change
        /// several entries.
        /// </summary>
        [OperationContract]
        wsAddFavoriteLabsResult AddFavoriteLabs(Guid sessionId, List<Guid> favoriteLabs);

        [OperationContract]
        wsRemoveFavoriteLabsResult RemoveFavoriteLabs(Guid sessionId, List<Guid> favoriteLabs);

        /// <summary>
        /// Offerings and services are assigned as lists of Guids rather than one at a time.
        /// </summary>
        [OperationContract]
        wsAssignOfferingsResult AssignOfferings(Guid sessionId, List<Guid> offerings);
        [OperationContract]
        wsAssignServicesResult AssignServices(Guid sessionId, List<Guid> services);

        /// <summary>
        /// Activates a dentist account from the session alone, while the hash-based activations
        /// below take no session.
        /// </summary>
        [OperationContract]
        wsActivateAccountResult ActivateDentistAccount(Guid sessionId);
        [OperationContract]
        wsIsCustomerUniqueResult IsCustomerUnique(Guid sessionId, wsCustomer customer);

        [OperationContract]
        wsRegionBelongsToCountryResult RegionBelongsToCountry(Guid sessionId, string regionCode, string countryCode);

        [OperationContract]
        wsGetLabLockEntriesResult GetLabLockEntries(Guid sessionId);
        /// <summary>
        /// A lab lock entry is created from three strings: workstation id, inventory number and
        /// dentist user. The later lab-lock operations address an entry by its labLockId Guid.
        /// </summary>
        [OperationContract]
        wsAddLabLockEntryResult AddLabLockEntry(Guid sessionId, string workstationId, string inventoryNumber, string dentistUser);

        [OperationContract]
        wsGetFavoriteLabsDisplayListResult GetFavoriteLabsDisplayList(Guid sessionId);
        [OperationContract]
        wsResendLabLockInformationResult ResendLabLockInformationEmail(Guid sessionId, Guid labLockId);

        [OperationContract]
        wsDeactivateLabLockResult DeactivateLabLock(Guid sessionId, Guid labLockId);

        /// <summary>
        /// Takes only an activation code and no session Guid.
        /// </summary>
        [OperationContract]
        wsAcceptLabLockResult AcceptLabLock(string activationCode);

        [OperationContract]
        wsGeocodeAllAdressesResult GeocodeAllAdresses(Guid sessionId);

        /// <summary>
        /// The IP address is passed as a string.
        /// </summary>
        [OperationContract]
        wsGeocodeIP2CountryCodeResult GeocodeIP2CountryCode(Guid sessionId, string ipAddress);

        [OperationContract]
        wsSendAccountActivationMailResult SendAccountActivationMail(wsCustomer customer);

        /// <summary>
        /// The hash-based operations take no session Guid and only the hash string.
        /// </summary>
        [OperationContract]
        wsValidateAccountActivationHashResult ValidateAccountActivationHash(string hash);

        [OperationContract]
        wsActivateAccountResult ActivateLabAccountWithHash(string hash);

        [OperationContract]
        wsActivateAccountResult ActivateDentistAccountWithHash(string hash);

        /// <summary>
        /// Returns the same result type as ResendLabLockInformationEmail.
        /// </summary>
        [OperationContract]
        wsResendLabLockInformationResult SendLabLockReminderEmail(Guid sessionId, Guid labLockId);

        [OperationContract]
        wsGetLabCompleteResult GetLabById(Guid sessionId, Guid labId);

        [OperationContract]
        wsGetDentistCompleteResult GetDentistById(Guid sessionId, Guid dentistId);

        [OperationContract]
        wsGetAllLabProfileElementsResult GetAllLabProfileElements(Guid sessionId);

        /// <summary>
        /// Material classes and shades are passed as Guid lists and restoration types as strings,
        /// the same split the order contract's Proxy restoration operations use.
        /// </summary>
        [OperationContract]
        wsUpdateLabProfileResult UpdateLabProfile(Guid sessionId, List<Guid> materialClasses, List<string> restorationTypes, List<Guid> shades);
    }

}
