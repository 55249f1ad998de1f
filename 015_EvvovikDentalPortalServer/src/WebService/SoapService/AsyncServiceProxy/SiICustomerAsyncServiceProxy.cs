/*
 * Gives callers a client for the SiICustomerAsync contract by deriving from the WCF ClientBase,
 * which builds the channel from whichever endpoint the constructor picks. Every operation is a
 * one-line pass-through that hands its arguments, unchanged and in the same order, to the matching
 * operation on Channel. It returns the channel's Task or result without awaiting, wrapping or
 * checking it. The proxy keeps no state of its own beyond what ClientBase holds, so nothing here
 * checks session ids, paging values, nulls or empty lists before they are sent.
 */
using Evvovik.DentalPortal.Server.Interface;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy
{
    /// <summary>
    /// The class implements the contract it wraps, so code written against SiICustomerAsync can
    /// take this proxy or any other implementation. Changes to the endpoint, binding or client
    /// credentials belong before the first operation call, because the first use of Channel opens
    /// the channel factory, and its settings can no longer be changed after that.
    /// </summary>
    public class SiICustomerAsyncServiceProxy : ClientBase<SiICustomerAsync>, SiICustomerAsync
    {
        /// <summary>
        /// No endpoint name is given, so WCF looks up the endpoint configured for this contract in
        /// the application configuration.
        /// </summary>
        public SiICustomerAsyncServiceProxy() { }

        /// <summary>
        /// Picks a named endpoint element from configuration, which supplies its binding, address
        /// and behaviors.
        /// </summary>
        public SiICustomerAsyncServiceProxy(string endpointConfigurationName) : base(endpointConfigurationName) { }

        /// <summary>
        /// Takes the binding and behaviors from the named configuration but replaces the configured
        /// address with the one given.
        /// </summary>
        public SiICustomerAsyncServiceProxy(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress) { }

        public SiICustomerAsyncServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress) { }

        /// <summary>
        /// Builds the endpoint entirely in code, with no configuration lookup.
        /// </summary>
        public SiICustomerAsyncServiceProxy(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        public Task<wsCreateAccountResult> CreateDentistAccountAsync(Guid sessionId, wsUser newUser, wsDentistForCreate newDentist)
        {
            // The Task is returned without awaiting, so a service fault or transport failure only
            // surfaces when the caller awaits it. A communication failure other than a service
            // fault leaves the channel faulted, and a faulted proxy cannot make further calls.
            return Channel.CreateDentistAccountAsync(sessionId, newUser, newDentist);
        }

        /// <summary>
        /// Both account-creation calls send the user and the role-specific data together in one
        /// request, and the proxy never splits them into separate calls.
        /// </summary>
        public Task<wsCreateAccountResult> CreateLabAccountAsync(Guid sessionId, wsUser newUser, wsLabForCreate newLab)
        {
            return Channel.CreateLabAccountAsync(sessionId, newUser, newLab);
        }

        public Task<wsUpdateAccountResult> UpdateCustomerAccountAsync(Guid sessionId, wsCustomer wsCustomer)
        {
            // The customer object is serialized exactly as passed, and a null is sent rather than
            // rejected here.
            return Channel.UpdateCustomerAccountAsync(sessionId, wsCustomer);
        }

        public Task<wsGetDentistCompleteResult> GetDentistAsync(Guid sessionId)
        {
            return Channel.GetDentistAsync(sessionId);
        }

        public Task<wsGetLabCompleteResult> GetLabAsync(Guid sessionId)
        {
            return Channel.GetLabAsync(sessionId);
        }

        /// <summary>
        /// The paging and sorting values go through as given, and the proxy computes no offset from
        /// them. For example, pageIndex 2 with resultsPerPage 20 reaches the service as exactly
        /// those two numbers.
        /// </summary>
        public Task<wsGetLabListResult> GetLabListOfSameMarketAsync(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return Channel.GetLabListOfSameMarketAsync(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        /// <summary>
        /// zipCode and kmRadius are separate arguments from the two Guid lists and the where
        /// filters, and each list is sent even when it is empty or null.
        /// </summary>
        public Task<wsGetLabListResult> GetLabListByZipCodeAsync(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string zipCode, int kmRadius, List<Guid> serviceFilter, List<Guid> offeringFilter, List<wsWhereFilter> whereFilter)
        {
            return Channel.GetLabListByZipCodeAsync(sessionId, onlyTotalCount, pageIndex, resultsPerPage, zipCode, kmRadius, serviceFilter, offeringFilter, whereFilter);
        }

        public Task<wsGetAllOfferingsResult> GetAllOfferingsAsync(Guid sessionId)
        {
            return Channel.GetAllOfferingsAsync(sessionId);
        }

        public Task<wsGetAllServicesResult> GetAllServicesAsync(Guid sessionId)
        {
            return Channel.GetAllServicesAsync(sessionId);
        }

        /// <summary>
        /// The dentist and lab order-list calls take identical arguments. The WithFinder variants
        /// differ only by a trailing searchString after whereFilter.
        /// </summary>
        public Task<wsGetOrderListResult> GetDentistOrderListAsync(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return Channel.GetDentistOrderListAsync(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        public Task<wsGetOrderListResult> GetDentistOrderListWithFinderAsync(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, string searchString)
        {
            return Channel.GetDentistOrderListWithFinderAsync(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchString);
        }

        public Task<wsGetOrderListResult> GetLabOrderListAsync(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return Channel.GetLabOrderListAsync(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        public Task<wsGetOrderListResult> GetLabOrderListWithFinderAsync(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, string searchString)
        {
            return Channel.GetLabOrderListWithFinderAsync(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchString);
        }

        public Task<wsGetDentistListResult> GetDentistListOfSameMarketAsync(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return Channel.GetDentistListOfSameMarketAsync(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        public Task<wsGetUserListResult> GetUserListAsync(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return Channel.GetUserListAsync(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        /// <summary>
        /// Unlike the other operations, this one and the next return their result object directly
        /// rather than a Task. The call therefore completes on the calling thread before the method
        /// returns, despite the Async suffix.
        /// </summary>
        public wsCheckCredentialsForContractorResult CheckCredentialsForContractorAsync(Guid sessionId, Guid contractorId)
        {
            return Channel.CheckCredentialsForContractorAsync(sessionId, contractorId);
        }

        public wsGetUnfavorizedPartnerContractorsResult GetUnfavorizedPartnerContractorsAsync(Guid sessionId, string partnerName)
        {
            return Channel.GetUnfavorizedPartnerContractorsAsync(sessionId, partnerName);
        }

        /// <summary>
        /// Favorite labs are added or removed as a whole batch of lab ids in a single round trip.
        /// </summary>
        public Task<wsAddFavoriteLabsResult> AddFavoriteLabsAsync(Guid sessionId, List<Guid> favoriteLabs)
        {
            return Channel.AddFavoriteLabsAsync(sessionId, favoriteLabs);
        }

        public Task<wsRemoveFavoriteLabsResult> RemoveFavoriteLabsAsync(Guid sessionId, List<Guid> favoriteLabs)
        {
            return Channel.RemoveFavoriteLabsAsync(sessionId, favoriteLabs);
        }

        /// <summary>
        /// Offerings and services are assigned as lists of ids, one call per list type.
        /// </summary>
        public Task<wsAssignOfferingsResult> AssignOfferingsAsync(Guid sessionId, List<Guid> offerings)
        {
            return Channel.AssignOfferingsAsync(sessionId, offerings);
        }

        public Task<wsAssignServicesResult> AssignServicesAsync(Guid sessionId, List<Guid> services)
        {
            return Channel.AssignServicesAsync(sessionId, services);
        }

        public Task<wsActivateAccountResult> ActivateDentistAccountAsync(Guid sessionId)
        {
            return Channel.ActivateDentistAccountAsync(sessionId);
        }

        /// <summary>
        /// The uniqueness check sends the whole customer object, not just a key field, and the
        /// service decides what counts as a duplicate.
        /// </summary>
        public Task<wsIsCustomerUniqueResult> IsCustomerUniqueAsync(Guid sessionId, wsCustomer customer)
        {
            return Channel.IsCustomerUniqueAsync(sessionId, customer);
        }

        public Task<wsRegionBelongsToCountryResult> RegionBelongsToCountryAsync(Guid sessionId, string regionCode, string countryCode)
        {
            return Channel.RegionBelongsToCountryAsync(sessionId, regionCode, countryCode);
        }

        public Task<wsGetLabLockEntriesResult> GetLabLockEntriesAsync(Guid sessionId)
        {
            return Channel.GetLabLockEntriesAsync(sessionId);
        }

        /// <summary>
        /// Unlike most calls here, this one identifies the dentist user by a string rather than a
        /// Guid, alongside a workstation id and an inventory number.
        /// </summary>
        public Task<wsAddLabLockEntryResult> AddLabLockEntryAsync(Guid sessionId, string workstationId, string inventoryNumber, string dentistUser)
        {
            return Channel.AddLabLockEntryAsync(sessionId, workstationId, inventoryNumber, dentistUser);
        }

        public Task<wsGetFavoriteLabsDisplayListResult> GetFavoriteLabsDisplayListAsync(Guid sessionId)
        {
            return Channel.GetFavoriteLabsDisplayListAsync(sessionId);
        }

        public Task<wsResendLabLockInformationResult> ResendLabLockInformationEmailAsync(Guid sessionId, Guid labLockId)
        {
            return Channel.ResendLabLockInformationEmailAsync(sessionId, labLockId);
        }

        public Task<wsDeactivateLabLockResult> DeactivateLabLockAsync(Guid sessionId, Guid labLockId)
        {
            return Channel.DeactivateLabLockAsync(sessionId, labLockId);
        }

        /// <summary>
        /// This call, like the activation-mail, hash-validation and hash-activation calls further
        /// down, carries no session id. The activation code, hash or customer object is all the
        /// request sends.
        /// </summary>
        public Task<wsAcceptLabLockResult> AcceptLabLockAsync(string activationCode)
        {
            return Channel.AcceptLabLockAsync(activationCode);
        }

        public Task<wsGeocodeAllAdressesResult> GeocodeAllAdressesAsync(Guid sessionId)
        {
            return Channel.GeocodeAllAdressesAsync(sessionId);
        }

        /// <summary>
        /// The IP address is passed as a plain string and is not parsed or checked locally.
        /// </summary>
        public Task<wsGeocodeIP2CountryCodeResult> GeocodeIP2CountryCodeAsync(Guid sessionId, string ipAddress)
        {
            return Channel.GeocodeIP2CountryCodeAsync(sessionId, ipAddress);
        }

        public Task<wsSendAccountActivationMailResult> SendAccountActivationMailAsync(wsCustomer customer)
        {
            return Channel.SendAccountActivationMailAsync(customer);
        }

        public Task<wsValidateAccountActivationHashResult> ValidateAccountActivationHashAsync(string hash)
        {
            return Channel.ValidateAccountActivationHashAsync(hash);
        }

        public Task<wsActivateAccountResult> ActivateLabAccountWithHashAsync(string hash)
        {
            return Channel.ActivateLabAccountWithHashAsync(hash);
        }

        public Task<wsActivateAccountResult> ActivateDentistAccountWithHashAsync(string hash)
        {
            return Channel.ActivateDentistAccountWithHashAsync(hash);
        }

        /// <summary>
        /// The reminder call takes the same two ids as ResendLabLockInformationEmailAsync and
        /// returns the same result type.
        /// </summary>
        public Task<wsResendLabLockInformationResult> SendLabLockReminderEmailAsync(Guid sessionId, Guid labLockId)
        {
            return Channel.SendLabLockReminderEmailAsync(sessionId, labLockId);
        }

        /// <summary>
        /// The ById variants name the lab or dentist by an explicit id, whereas GetLabAsync and
        /// GetDentistAsync take only the session id.
        /// </summary>
        public Task<wsGetLabCompleteResult> GetLabByIdAsync(Guid sessionId, Guid labId)
        {
            return Channel.GetLabByIdAsync(sessionId, labId);
        }

        public Task<wsGetDentistCompleteResult> GetDentistByIdAsync(Guid sessionId, Guid dentistId)
        {
            return Channel.GetDentistByIdAsync(sessionId, dentistId);
        }

        public Task<wsGetAllLabProfileElementsResult> GetAllLabProfileElementsAsync(Guid sessionId)
        {
            return Channel.GetAllLabProfileElementsAsync(sessionId);
        }

        /// <summary>
        /// All three profile lists travel in one call. restorationTypes holds strings, while
        /// materialClasses and shades hold Guids.
        /// </summary>
        public Task<wsUpdateLabProfileResult> UpdateLabProfileAsync(Guid sessionId, List<Guid> materialClasses, List<string> restorationTypes, List<Guid> shades)
        {
            return Channel.UpdateLabProfileAsync(sessionId, materialClasses, restorationTypes, shades);
        }
    }
}
