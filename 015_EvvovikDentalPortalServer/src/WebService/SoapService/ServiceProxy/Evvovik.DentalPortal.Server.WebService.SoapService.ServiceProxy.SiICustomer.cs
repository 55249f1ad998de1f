/*
 * Gives callers a typed WCF client for the SiICustomer contract. The class derives from
 * ClientBase, which builds the channel from the endpoint picked by the constructor, and it also
 * implements SiICustomer, so it can be used wherever that interface is expected. Each operation
 * hands its arguments to base.Channel unchanged and in the same order, and returns whatever that
 * call returns. The proxy adds no checks, caching or error handling, so service faults and
 * communication errors reach the caller as thrown. The only state shared between calls is the
 * ClientBase channel, and once a call faults it, later calls on the same instance fail.
 */
namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{
    /// <summary>
    /// Because the class implements the contract interface as well as
    /// ClientBase&lt;SiICustomer&gt;, every interface operation needs a forwarding method here.
    /// Adding an operation to SiICustomer without one stops this class from compiling.
    /// </summary>
    public class SiICustomerServiceProxy : System.ServiceModel.ClientBase<Evvovik.DentalPortal.Server.WebService.SoapService.SiICustomer>, Evvovik.DentalPortal.Server.WebService.SoapService.SiICustomer
    {
        /// <summary>
        /// With no arguments, ClientBase looks up the client endpoint for the SiICustomer contract
        /// in the application configuration. Construction throws if no such endpoint exists, or if
        /// more than one matches.
        /// </summary>
        public SiICustomerServiceProxy()
        {
        } 

        /// <summary>
        /// Uses the named client endpoint entry from configuration for both the binding and the
        /// address.
        /// </summary>
        public SiICustomerServiceProxy(string endpointConfigurationName) : 
        base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Takes the binding from the named configuration entry but replaces its address with
        /// remoteAddress. ClientBase parses that string as a URI, so a malformed value throws here
        /// rather than on the first call.
        /// </summary>
        public SiICustomerServiceProxy(string endpointConfigurationName, string remoteAddress) : 
        base(endpointConfigurationName, remoteAddress)
        {
        }
        
        /// <summary>
        /// Works like the string overload, but the address is already an EndpointAddress, which can
        /// carry identity or headers beyond the bare URI.
        /// </summary>
        public SiICustomerServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
        base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Builds the endpoint entirely from the given binding and address, with no named
        /// configuration entry, so the endpoint can be set up in code at run time.
        /// </summary>
        public SiICustomerServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
        base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// The first access to base.Channel creates and opens the channel. A new proxy therefore
        /// pays connection setup on its first call, and configuration or connection errors show up
        /// there. CreateDentistAccount and CreateLabAccount both send a wsUser plus an object
        /// specific to the account kind.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsCreateAccountResult CreateDentistAccount(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsUser newUser, Evvovik.DentalPortal.Server.Interface.wsDentistForCreate newDentist)
        {
            return base.Channel.CreateDentistAccount(sessionId, newUser, newDentist);
        }
        
        /// <summary>
        /// Mirrors CreateDentistAccount, with wsLabForCreate in place of wsDentistForCreate. Both
        /// return wsCreateAccountResult, so changing that type affects both account kinds.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsCreateAccountResult CreateLabAccount(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsUser newUser, Evvovik.DentalPortal.Server.Interface.wsLabForCreate newLab)
        {
            return base.Channel.CreateLabAccount(sessionId, newUser, newLab);
        }
        
        /// <summary>
        /// Sends only the session Guid and the wsCustomer. Nothing here checks the customer for
        /// null or compares it with the session before the channel call.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsUpdateAccountResult UpdateCustomerAccount(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsCustomer wsCustomer)
        {
            return base.Channel.UpdateCustomerAccount(sessionId, wsCustomer);
        }

        /// <summary>
        /// GetDentist and GetLab send nothing but the session Guid, so their result can depend on
        /// no other caller input. GetDentistById and GetLabById further down add an explicit id.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetDentistCompleteResult GetDentist(System.Guid sessionId)
        {
            return base.Channel.GetDentist(sessionId);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsGetLabCompleteResult GetLab(System.Guid sessionId)
        {
            return base.Channel.GetLab(sessionId);
        }

        /// <summary>
        /// The paging and sorting arguments (onlyTotalCount, pageIndex, resultsPerPage, orderBy,
        /// sortDirection, whereFilter) are sent as given. No defaults are filled in, and a null
        /// whereFilter list reaches the channel as null. GetDentistListOfSameMarket and GetUserList
        /// use the same argument layout.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetLabListResult GetLabListOfSameMarket(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter)
        {
            return base.Channel.GetLabListOfSameMarket(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }
        
        /// <summary>
        /// Differs from GetLabListByZipCode only by countryCode, added as the last argument; the
        /// nine shared arguments go out in the same order. serviceFilter and offeringFilter are
        /// both List&lt;Guid&gt;, so swapping them still compiles but puts each filter in the
        /// other's slot.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetLabListResult GetLabListByZipCodeAndCountry(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string zipCode, int kmRadius, System.Collections.Generic.List<System.Guid> serviceFilter, System.Collections.Generic.List<System.Guid> offeringFilter, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string countryCode)
        {
            return base.Channel.GetLabListByZipCodeAndCountry(sessionId, onlyTotalCount, pageIndex, resultsPerPage, zipCode, kmRadius, serviceFilter, offeringFilter, whereFilter, countryCode);
        }
        
        /// <summary>
        /// kmRadius is a plain int passed on without a range check, so zero or negative values
        /// reach the service unchanged. The two Guid filter lists sit next to each other and share
        /// a type, so their order must match the interface exactly.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetLabListResult GetLabListByZipCode(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string zipCode, int kmRadius, System.Collections.Generic.List<System.Guid> serviceFilter, System.Collections.Generic.List<System.Guid> offeringFilter, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter)
        {
            return base.Channel.GetLabListByZipCode(sessionId, onlyTotalCount, pageIndex, resultsPerPage, zipCode, kmRadius, serviceFilter, offeringFilter, whereFilter);
        }

        /// <summary>
        /// Takes only the session. The proxy caches nothing, so every call, this one and
        /// GetAllServices included, goes to the service.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetAllOfferingsResult GetAllOfferings(System.Guid sessionId)
        {
            return base.Channel.GetAllOfferings(sessionId);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsGetAllServicesResult GetAllServices(System.Guid sessionId)
        {
            return base.Channel.GetAllServices(sessionId);
        }
        
        /// <summary>
        /// The dentist and lab order lists share one argument layout, with filterStates right after
        /// the session. The WithFinder variants add searchString as the final argument and
        /// otherwise send the same eight values.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetOrderListResult GetDentistOrderList(System.Guid sessionId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter)
        {
            return base.Channel.GetDentistOrderList(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsGetOrderListResult GetDentistOrderListWithFinder(System.Guid sessionId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string searchString)
        {
            return base.Channel.GetDentistOrderListWithFinder(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchString);
        }
        
        /// <summary>
        /// Lab counterpart of GetDentistOrderList, with an identical argument list and the same
        /// wsGetOrderListResult type.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetOrderListResult GetLabOrderList(System.Guid sessionId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter)
        {
            return base.Channel.GetLabOrderList(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsGetOrderListResult GetLabOrderListWithFinder(System.Guid sessionId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string searchString)
        {
            return base.Channel.GetLabOrderListWithFinder(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchString);
        }
        
        /// <summary>
        /// Same paging and filtering layout as GetLabListOfSameMarket, but the result type is
        /// wsGetDentistListResult.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetDentistListResult GetDentistListOfSameMarket(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter)
        {
            return base.Channel.GetDentistListOfSameMarket(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsGetUserListResult GetUserList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter)
        {
            return base.Channel.GetUserList(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        /// <summary>
        /// Sends the contractorId with the session and returns the result object untouched. The
        /// proxy neither reads it nor throws on the basis of its content.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsCheckCredentialsForContractorResult CheckCredentialsForContractor(System.Guid sessionId, System.Guid contractorId)
        {
            return base.Channel.CheckCredentialsForContractor(sessionId, contractorId);
        }

        public Evvovik.DentalPortal.Server.Interface.wsGetUnfavorizedPartnerContractorsResult GetUnfavorizedPartnerContractors(System.Guid sessionId, string partnerName)
        {
            return base.Channel.GetUnfavorizedPartnerContractors(sessionId, partnerName);
        }
        
        /// <summary>
        /// The whole favoriteLabs list goes out in one call. Duplicates, an empty list or null are
        /// passed on exactly as given, and RemoveFavoriteLabs below does the same.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsAddFavoriteLabsResult AddFavoriteLabs(System.Guid sessionId, System.Collections.Generic.List<System.Guid> favoriteLabs)
        {
            return base.Channel.AddFavoriteLabs(sessionId, favoriteLabs);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsRemoveFavoriteLabsResult RemoveFavoriteLabs(System.Guid sessionId, System.Collections.Generic.List<System.Guid> favoriteLabs)
        {
            return base.Channel.RemoveFavoriteLabs(sessionId, favoriteLabs);
        }

        /// <summary>
        /// AssignOfferings and AssignServices send their Guid lists in one call each, unfiltered
        /// and in the caller's order.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsAssignOfferingsResult AssignOfferings(System.Guid sessionId, System.Collections.Generic.List<System.Guid> offerings)
        {
            return base.Channel.AssignOfferings(sessionId, offerings);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsAssignServicesResult AssignServices(System.Guid sessionId, System.Collections.Generic.List<System.Guid> services)
        {
            return base.Channel.AssignServices(sessionId, services);
        }

        /// <summary>
        /// Takes a session, whereas ActivateLabAccountWithHash and ActivateDentistAccountWithHash
        /// further down take only a hash string. All three return wsActivateAccountResult.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsActivateAccountResult ActivateDentistAccount(System.Guid sessionId)
        {
            return base.Channel.ActivateDentistAccount(sessionId);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsIsCustomerUniqueResult IsCustomerUnique(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsCustomer customer)
        {
            return base.Channel.IsCustomerUnique(sessionId, customer);
        }
        
        /// <summary>
        /// Both codes are plain strings sent as given; nothing here normalises their case or checks
        /// their format.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsRegionBelongsToCountryResult RegionBelongsToCountry(System.Guid sessionId, string regionCode, string countryCode)
        {
            return base.Channel.RegionBelongsToCountry(sessionId, regionCode, countryCode);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsGetLabLockEntriesResult GetLabLockEntries(System.Guid sessionId)
        {
            return base.Channel.GetLabLockEntries(sessionId);
        }
        
        /// <summary>
        /// The three string arguments are positional and share a type, so mixing up workstationId,
        /// inventoryNumber and dentistUser still compiles but sends the values to the wrong
        /// parameters.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsAddLabLockEntryResult AddLabLockEntry(System.Guid sessionId, string workstationId, string inventoryNumber, string dentistUser)
        {
            return base.Channel.AddLabLockEntry(sessionId, workstationId, inventoryNumber, dentistUser);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsGetFavoriteLabsDisplayListResult GetFavoriteLabsDisplayList(System.Guid sessionId)
        {
            return base.Channel.GetFavoriteLabsDisplayList(sessionId);
        }
        
        /// <summary>
        /// ResendLabLockInformationEmail, DeactivateLabLock and SendLabLockReminderEmail all name
        /// the lab lock by labLockId, together with the session.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsResendLabLockInformationResult ResendLabLockInformationEmail(System.Guid sessionId, System.Guid labLockId)
        {
            return base.Channel.ResendLabLockInformationEmail(sessionId, labLockId);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsDeactivateLabLockResult DeactivateLabLock(System.Guid sessionId, System.Guid labLockId)
        {
            return base.Channel.DeactivateLabLock(sessionId, labLockId);
        }
        
        /// <summary>
        /// Sends only the activation code and no session Guid, so it can be called without holding
        /// a session.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsAcceptLabLockResult AcceptLabLock(string activationCode)
        {
            return base.Channel.AcceptLabLock(activationCode);
        }

        /// <summary>
        /// Takes nothing besides the session; any outcome reaches the caller only through the
        /// returned result object.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGeocodeAllAdressesResult GeocodeAllAdresses(System.Guid sessionId)
        {
            return base.Channel.GeocodeAllAdresses(sessionId);
        }
        
        /// <summary>
        /// The IP address is forwarded as an unparsed string, with no IPv4 or IPv6 validation in
        /// the proxy.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGeocodeIP2CountryCodeResult GeocodeIP2CountryCode(System.Guid sessionId, string ipAddress)
        {
            return base.Channel.GeocodeIP2CountryCode(sessionId, ipAddress);
        }
        
        /// <summary>
        /// Sends the whole wsCustomer and no session Guid.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsSendAccountActivationMailResult SendAccountActivationMail(Evvovik.DentalPortal.Server.Interface.wsCustomer customer)
        {
            return base.Channel.SendAccountActivationMail(customer);
        }
        
        /// <summary>
        /// ValidateAccountActivationHash and the two WithHash activation calls below each send
        /// nothing but the hash string, so none of them needs a session.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsValidateAccountActivationHashResult ValidateAccountActivationHash(string hash)
        {
            return base.Channel.ValidateAccountActivationHash(hash);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsActivateAccountResult ActivateLabAccountWithHash(string hash)
        {
            return base.Channel.ActivateLabAccountWithHash(hash);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsActivateAccountResult ActivateDentistAccountWithHash(string hash)
        {
            return base.Channel.ActivateDentistAccountWithHash(hash);
        }

        /// <summary>
        /// Uses wsResendLabLockInformationResult as its result, the same type as
        /// ResendLabLockInformationEmail, so callers read both replies the same way.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsResendLabLockInformationResult SendLabLockReminderEmail(System.Guid sessionId, System.Guid labLockId)
        {
            return base.Channel.SendLabLockReminderEmail(sessionId, labLockId);
        }
        
        /// <summary>
        /// GetLabById and GetDentistById return the same result types as GetLab and GetDentist, but
        /// pick the record by an explicit id sent with the session.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetLabCompleteResult GetLabById(System.Guid sessionId, System.Guid labId)
        {
            return base.Channel.GetLabById(sessionId, labId);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsGetDentistCompleteResult GetDentistById(System.Guid sessionId, System.Guid dentistId)
        {
            return base.Channel.GetDentistById(sessionId, dentistId);
        }

        public Evvovik.DentalPortal.Server.Interface.wsGetAllLabProfileElementsResult GetAllLabProfileElements(System.Guid sessionId)
        {
            return base.Channel.GetAllLabProfileElements(sessionId);
        }
        
        /// <summary>
        /// Sends two Guid lists and a string list in one call. materialClasses and shades are both
        /// List&lt;Guid&gt;, so their positions must match the interface exactly.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsUpdateLabProfileResult UpdateLabProfile(System.Guid sessionId, System.Collections.Generic.List<System.Guid> materialClasses, System.Collections.Generic.List<string> restorationTypes, System.Collections.Generic.List<System.Guid> shades)
        {
            return base.Channel.UpdateLabProfile(sessionId, materialClasses, restorationTypes, shades);
        }
    }
}
