/*
 * WCF client proxy for the SiICustomerAdministration contract, built on ClientBase in the same way
 * as the order proxy. Each method passes its arguments in declared order to the operation of the
 * same name on Channel and returns the result object as received. The operations read single
 * dentists and labs, page through dentist, lab and user lists in several shapes, and create and
 * update customer accounts. They also change customer states, manage favourite labs, offerings and
 * services, and send activation mail. Every operation takes the session Guid first, and the proxy
 * adds no checks of its own, so validation and error reporting are left to the service.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ServiceModel;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy {
    /// <summary>
    /// Because it implements SiICustomerAdministration directly, this proxy can be used wherever
    /// the contract interface is expected.
    /// </summary>
    public class SiICustomerAdministrationServiceProxy : System.ServiceModel.ClientBase<SiICustomerAdministration>, SiICustomerAdministration {
        
        /// <summary>
        /// Relies on the default client endpoint for this contract in application configuration.
        /// Construction fails if none is found.
        /// </summary>
        public SiICustomerAdministrationServiceProxy() {
        }
        
        /// <summary>
        /// Selects the endpoint element by its name in configuration.
        /// </summary>
        public SiICustomerAdministrationServiceProxy(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <summary>
        /// Keeps the named configuration's binding but sends to this address string, which must
        /// parse as an absolute URI.
        /// </summary>
        public SiICustomerAdministrationServiceProxy(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Like the string overload, but accepts a ready-built EndpointAddress with any identity or
        /// headers it holds.
        /// </summary>
        public SiICustomerAdministrationServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Builds the client entirely from code, without reading endpoint configuration.
        /// </summary>
        public SiICustomerAdministrationServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        /// <summary>
        /// Selects the dentist by Guid and returns the complete dentist result type.
        /// </summary>
        public wsGetDentistCompleteResult GetDentist(System.Guid sessionId, System.Guid dentistId) {
            return base.Channel.GetDentist(sessionId, dentistId);
        }
        
        public wsGetLabCompleteResult GetLab(System.Guid sessionId, System.Guid labId) {
            return base.Channel.GetLab(sessionId, labId);
        }
        
        /// <summary>
        /// Applies one state to the whole customerIds list in a single call. The proxy sends the
        /// list as given, whether it is empty or null.
        /// </summary>
        public wsSetCustomerStateResult SetCustomerState(System.Guid sessionId, System.Collections.Generic.List<System.Guid> customerIds, wsCustomerState customerState) {
            return base.Channel.SetCustomerState(sessionId, customerIds, customerState);
        }
        
        /// <summary>
        /// Sends two separate filter lists: general whereFilter entries, and customerStateFilter
        /// with wsCustomerState values.
        /// </summary>
        public wsGetDentistListResult GetDentistList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter, System.Collections.Generic.List<wsCustomerState> customerStateFilter) {
            return base.Channel.GetDentistList(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, customerStateFilter);
        }
        
        /// <summary>
        /// Same argument layout as GetDentistList, but returns the lab list result.
        /// </summary>
        public wsGetLabListResult GetLabList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter, System.Collections.Generic.List<wsCustomerState> customerStateFilter) {
            return base.Channel.GetLabList(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, customerStateFilter);
        }

        /// <summary>
        /// Carries only paging arguments, with no ordering or filters. The ForMarket variant below
        /// adds a marketCode string at the end.
        /// </summary>
        public wsGetFlatterLabListResult GetFlatterLabList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage) {
            return base.Channel.GetFlatterLabList(sessionId, onlyTotalCount, pageIndex, resultsPerPage);
        }

        public wsGetFlatterLabListResult GetFlatterLabListForMarket(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string marketCode) {
            return base.Channel.GetFlatterLabListForMarket(sessionId, onlyTotalCount, pageIndex, resultsPerPage, marketCode);
        }

        public wsGetFlatterDentistListResult GetFlatterDentistList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage) {
            return base.Channel.GetFlatterDentistList(sessionId, onlyTotalCount, pageIndex, resultsPerPage);
        }

        public wsGetFlatterDentistListResult GetFlatterDentistListForMarket(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string marketCode) {
            return base.Channel.GetFlatterDentistListForMarket(sessionId, onlyTotalCount, pageIndex, resultsPerPage, marketCode);
        }

        /// <summary>
        /// GetFlatLabList and GetFlatDentistList take the same arguments as the Flatter methods but
        /// return different result types.
        /// </summary>
        public wsGetFlatLabListResult GetFlatLabList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage) {
            return base.Channel.GetFlatLabList(sessionId, onlyTotalCount, pageIndex, resultsPerPage);
        }

        public wsGetFlatDentistListResult GetFlatDentistList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage) {
            return base.Channel.GetFlatDentistList(sessionId, onlyTotalCount, pageIndex, resultsPerPage);
        }

        /// <summary>
        /// The parameter has the same name as the wsCustomer type. Inside this method, the name
        /// refers to the argument.
        /// </summary>
        public wsUpdateAccountResult UpdateCustomerAccount(System.Guid sessionId, wsCustomer wsCustomer) {
            return base.Channel.UpdateCustomerAccount(sessionId, wsCustomer);
        }
        
        /// <summary>
        /// Sends the login user and the dentist data as separate objects, together with the initial
        /// customer state and a wsListrange value.
        /// </summary>
        public wsCreateAccountResult CreateDentistAccount(System.Guid sessionId, wsUser newUser, wsDentistForCreate newDentist, wsCustomerState customerState, wsListrange listrange) {
            return base.Channel.CreateDentistAccount(sessionId, newUser, newDentist, customerState, listrange);
        }
        
        /// <summary>
        /// Lab counterpart of CreateDentistAccount, with the same argument order and result type.
        /// </summary>
        public wsCreateAccountResult CreateLabAccount(System.Guid sessionId, wsUser newUser, wsLabForCreate newLab, wsCustomerState customerState, wsListrange listrange) {
            return base.Channel.CreateLabAccount(sessionId, newUser, newLab, customerState, listrange);
        }
        
        /// <summary>
        /// dentistId comes second, before the paging flag.
        /// </summary>
        public wsGetLabListResult GetLabListOfSameMarket(System.Guid sessionId, System.Guid dentistId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter) {
            return base.Channel.GetLabListOfSameMarket(sessionId, dentistId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }
        
        /// <summary>
        /// Here the paging arguments come before dentistId, the reverse of GetLabListOfSameMarket,
        /// so check both the Guid and bool positions when editing calls. kmRadius is an int, so it
        /// cannot hold a fractional radius.
        /// </summary>
        public wsGetLabListResult GetLabListByZipCode(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, System.Guid dentistId, string zipCode, int kmRadius, System.Collections.Generic.List<System.Guid> serviceFilter, System.Collections.Generic.List<System.Guid> offeringFilter, System.Collections.Generic.List<wsWhereFilter> whereFilter) {
            return base.Channel.GetLabListByZipCode(sessionId, onlyTotalCount, pageIndex, resultsPerPage, dentistId, zipCode, kmRadius, serviceFilter, offeringFilter, whereFilter);
        }
        
        /// <summary>
        /// AddFavoriteLabs and RemoveFavoriteLabs share a signature and differ only in the
        /// operation invoked.
        /// </summary>
        public wsAddFavoriteLabsResult AddFavoriteLabs(System.Guid sessionId, System.Guid dentistId, System.Collections.Generic.List<System.Guid> favoriteLabs) {
            return base.Channel.AddFavoriteLabs(sessionId, dentistId, favoriteLabs);
        }
        
        public wsRemoveFavoriteLabsResult RemoveFavoriteLabs(System.Guid sessionId, System.Guid dentistId, System.Collections.Generic.List<System.Guid> favoriteLabs) {
            return base.Channel.RemoveFavoriteLabs(sessionId, dentistId, favoriteLabs);
        }
        
        /// <summary>
        /// AssignOfferings and AssignServices take the same arguments, and each forwards its Guid
        /// list as given.
        /// </summary>
        public wsAssignOfferingsResult AssignOfferings(System.Guid sessionId, System.Guid labId, System.Collections.Generic.List<System.Guid> offerings) {
            return base.Channel.AssignOfferings(sessionId, labId, offerings);
        }
        
        public wsAssignServicesResult AssignServices(System.Guid sessionId, System.Guid labId, System.Collections.Generic.List<System.Guid> services) {
            return base.Channel.AssignServices(sessionId, labId, services);
        }
        
        public wsGetAllOfferingsResult GetAllOfferings(System.Guid sessionId) {
            return base.Channel.GetAllOfferings(sessionId);
        }
        
        public wsGetAllServicesResult GetAllServices(System.Guid sessionId) {
            return base.Channel.GetAllServices(sessionId);
        }
        
        /// <summary>
        /// Unlike GetFlatUserList, this takes a customerId as its second argument, plus ordering
        /// and filters.
        /// </summary>
        public wsGetUserListResult GetUserList(System.Guid sessionId, System.Guid customerId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter) {
            return base.Channel.GetUserList(sessionId, customerId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        /// <summary>
        /// customerType is a wsFlatUserCustomerType value passed straight through.
        /// </summary>
        public wsGetFlatUserListResult GetFlatUserList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, wsFlatUserCustomerType customerType) {
            return base.Channel.GetFlatUserList(sessionId, onlyTotalCount, pageIndex, resultsPerPage, customerType);
        }

        public wsSendAccountActivationMailResult SendAccountActivationMail(System.Guid sessionId, System.Guid customerId) {
            return base.Channel.SendAccountActivationMail(sessionId, customerId);
        }

        /// <summary>
        /// Takes the same arguments and returns the same result type as SendAccountActivationMail.
        /// </summary>
        public wsSendAccountActivationMailResult ResendAccountActivationMail(System.Guid sessionId, System.Guid customerId) {
            return base.Channel.ResendAccountActivationMail(sessionId, customerId);
        }

        /// <summary>
        /// searchString and searchCols default to null. C# takes default values from the static
        /// type at the call site, so a caller working through the SiICustomerAdministration
        /// interface gets that interface's defaults, not these.
        /// </summary>
        public wsGetFlatterDentistListResult GetFlatDentistsList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter, System.Collections.Generic.List<wsCustomerState> customerStateFilter, string searchString = null, System.Collections.Generic.List<string> searchCols = null) {
            return base.Channel.GetFlatDentistsList(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, customerStateFilter, searchString, searchCols);
        }
        
        /// <summary>
        /// Lab counterpart of GetFlatDentistsList, with the same argument order and null defaults.
        /// </summary>
        public wsGetFlatterLabListResult GetFlatLabsList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter, System.Collections.Generic.List<wsCustomerState> customerStateFilter, string searchString = null, System.Collections.Generic.List<string> searchCols = null) {
            return base.Channel.GetFlatLabsList(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, customerStateFilter, searchString, searchCols);
        }
        
        /// <summary>
        /// The filter parameter is named whereFilters here, and customerType takes the position
        /// that the other search lists give to customerStateFilter.
        /// </summary>
        public wsGetFlatUserListResult GetFlatUsersList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilters, wsFlatUserCustomerType customerType, string searchString = null, System.Collections.Generic.List<string> searchCols = null) {
            return base.Channel.GetFlatUsersList(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilters, customerType, searchString, searchCols);
        }
        
        /// <summary>
        /// customerUid selects the customer, and the paging, ordering and filter arguments follow
        /// in the usual order.
        /// </summary>
        public wsGetCustomersFileConversionsResult GetCustomersFileConversions(System.Guid sessionId, System.Guid customerUid, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter) {
            return base.Channel.GetCustomersFileConversions(sessionId, customerUid, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }
        
        /// <summary>
        /// Same parameters, null defaults and result type as GetFlatLabsList.
        /// </summary>
        public wsGetFlatterLabListResult GetApporvableLabsList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter, System.Collections.Generic.List<wsCustomerState> customerStateFilter, string searchString = null, System.Collections.Generic.List<string> searchCols = null) {
            return base.Channel.GetApporvableLabsList(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, customerStateFilter, searchString, searchCols);
        }
        
        /// <summary>
        /// Takes a marketCode like the ForMarket list methods, with paging but no ordering or
        /// filters.
        /// </summary>
        public wsGetFlatterDentistListResult GetFlatDentistWithoutOrderList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string marketCode) {
            return base.Channel.GetFlatDentistWithoutOrderList(sessionId, onlyTotalCount, pageIndex, resultsPerPage, marketCode);
        }
        
        public wsGetFlatterLabListResult GetFlatLabWithoutOrderList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string marketCode) {
            return base.Channel.GetFlatLabWithoutOrderList(sessionId, onlyTotalCount, pageIndex, resultsPerPage, marketCode);
        }
        
        /// <summary>
        /// Dentist counterpart of GetApporvableLabsList, with the same optional search parameters
        /// defaulting to null.
        /// </summary>
        public wsGetFlatterDentistListResult GetApprovableDentistsList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter, System.Collections.Generic.List<wsCustomerState> customerStateFilter, string searchString = null, System.Collections.Generic.List<string> searchCols = null) {
            return base.Channel.GetApprovableDentistsList(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, customerStateFilter, searchString, searchCols);
        }
    }
}
