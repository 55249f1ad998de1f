/*
 * Declares the WCF service contract for customer administration: single dentists and labs, paged
 * and filtered dentist, lab, user and file-conversion lists, account creation and update, customer
 * state changes, favorite labs, offering and service assignment, and activation mails. Each method
 * is an [OperationContract] whose operation name is its method name, so renaming a method changes
 * the contract that clients call. Every operation takes the session Guid as its first argument.
 * Where an operation targets one dentist, lab or customer, its id or object is passed explicitly
 * after the session. All results are ws*Result types from Server.Interface.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Evvovik.DentalPortal.Server.Interface;
namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    /// <summary>
    /// Customer administration contract; no file held it. Its operations are those that SiICustomerAdministrationServiceProxy forwards.
    /// </summary>
    [ServiceContract]
    public interface SiICustomerAdministration
    {
        /// <summary>
        /// GetDentist and GetLab take the session followed by the id of the one customer to fetch,
        /// and return the same complete result types as GetDentistByIdAsync and GetLabByIdAsync on
        /// SiICustomerAsync.
        /// </summary>
        [OperationContract]
        wsGetDentistCompleteResult GetDentist(System.Guid sessionId, System.Guid dentistId);

        [OperationContract]
        wsGetLabCompleteResult GetLab(System.Guid sessionId, System.Guid labId);

        /// <summary>
        /// One call carries a single wsCustomerState for the whole customerIds list, so setting
        /// different states on different customers needs separate calls.
        /// </summary>
        [OperationContract]
        wsSetCustomerStateResult SetCustomerState(System.Guid sessionId, System.Collections.Generic.List<System.Guid> customerIds, wsCustomerState customerState);

        /// <summary>
        /// The full list query takes onlyTotalCount and the paging pair first, then the orderBy
        /// column as a string with its wsSortDirection, then free where filters and a separate
        /// customer state filter; GetLabList takes the same arguments in the same order.
        /// </summary>
        [OperationContract]
        wsGetDentistListResult GetDentistList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter, System.Collections.Generic.List<wsCustomerState> customerStateFilter);

        [OperationContract]
        wsGetLabListResult GetLabList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter, System.Collections.Generic.List<wsCustomerState> customerStateFilter);

        /// <summary>
        /// The Flatter and Flat list variants take only the session and the paging pair; the
        /// ForMarket forms add a marketCode string as the last argument, and lab and dentist
        /// variants each return their own result type.
        /// </summary>
        [OperationContract]
        wsGetFlatterLabListResult GetFlatterLabList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage);

        [OperationContract]
        wsGetFlatterLabListResult GetFlatterLabListForMarket(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string marketCode);

        [OperationContract]
        wsGetFlatterDentistListResult GetFlatterDentistList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage);

        [OperationContract]
        wsGetFlatterDentistListResult GetFlatterDentistListForMarket(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string marketCode);

        [OperationContract]
        wsGetFlatLabListResult GetFlatLabList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage);

        [OperationContract]
        wsGetFlatDentistListResult GetFlatDentistList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage);

        /// <summary>
        /// One wsCustomer serves updates of both dentists and labs, while creation is split by
        /// customer kind below.
        /// </summary>
        [OperationContract]
        wsUpdateAccountResult UpdateCustomerAccount(System.Guid sessionId, wsCustomer wsCustomer);

        /// <summary>
        /// Creation sends the user and the dentist or lab as separate objects, plus the starting
        /// wsCustomerState and a wsListrange; the create operations on SiICustomerAsync take only
        /// the first three.
        /// </summary>
        [OperationContract]
        wsCreateAccountResult CreateDentistAccount(System.Guid sessionId, wsUser newUser, wsDentistForCreate newDentist, wsCustomerState customerState, wsListrange listrange);

        [OperationContract]
        wsCreateAccountResult CreateLabAccount(System.Guid sessionId, wsUser newUser, wsLabForCreate newLab, wsCustomerState customerState, wsListrange listrange);

        /// <summary>
        /// The dentistId whose market the labs are matched to stands before the paging arguments
        /// here, while in GetLabListByZipCode it follows them.
        /// </summary>
        [OperationContract]
        wsGetLabListResult GetLabListOfSameMarket(System.Guid sessionId, System.Guid dentistId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter);

        /// <summary>
        /// Besides the where filters it takes a zip code, an integer kilometre radius and two Guid
        /// lists that filter by services and by offerings.
        /// </summary>
        [OperationContract]
        wsGetLabListResult GetLabListByZipCode(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, System.Guid dentistId, string zipCode, int kmRadius, System.Collections.Generic.List<System.Guid> serviceFilter, System.Collections.Generic.List<System.Guid> offeringFilter, System.Collections.Generic.List<wsWhereFilter> whereFilter);

        /// <summary>
        /// AddFavoriteLabs and RemoveFavoriteLabs take the dentist and a list of lab ids, so
        /// several labs change in one call.
        /// </summary>
        [OperationContract]
        wsAddFavoriteLabsResult AddFavoriteLabs(System.Guid sessionId, System.Guid dentistId, System.Collections.Generic.List<System.Guid> favoriteLabs);

        [OperationContract]
        wsRemoveFavoriteLabsResult RemoveFavoriteLabs(System.Guid sessionId, System.Guid dentistId, System.Collections.Generic.List<System.Guid> favoriteLabs);

        /// <summary>
        /// AssignOfferings and AssignServices pass a Guid list for one lab; the GetAll operations
        /// below take only the session.
        /// </summary>
        [OperationContract]
        wsAssignOfferingsResult AssignOfferings(System.Guid sessionId, System.Guid labId, System.Collections.Generic.List<System.Guid> offerings);

        [OperationContract]
        wsAssignServicesResult AssignServices(System.Guid sessionId, System.Guid labId, System.Collections.Generic.List<System.Guid> services);

        [OperationContract]
        wsGetAllOfferingsResult GetAllOfferings(System.Guid sessionId);

        [OperationContract]
        wsGetAllServicesResult GetAllServices(System.Guid sessionId);

        /// <summary>
        /// GetUserList is scoped by customerId and has no customer state filter; GetFlatUserList
        /// instead selects by wsFlatUserCustomerType and takes only the paging arguments.
        /// </summary>
        [OperationContract]
        wsGetUserListResult GetUserList(System.Guid sessionId, System.Guid customerId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter);

        [OperationContract]
        wsGetFlatUserListResult GetFlatUserList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, wsFlatUserCustomerType customerType);

        /// <summary>
        /// Send and Resend share both their argument list and their result type and differ only in
        /// the operation called.
        /// </summary>
        [OperationContract]
        wsSendAccountActivationMailResult SendAccountActivationMail(System.Guid sessionId, System.Guid customerId);

        [OperationContract]
        wsSendAccountActivationMailResult ResendAccountActivationMail(System.Guid sessionId, System.Guid customerId);

        /// <summary>
        /// searchString and searchCols have C# defaults, so callers through this interface may
        /// leave them out and pass null; WCF still sends them as ordinary parameters. The result
        /// type is the one GetFlatterDentistList returns.
        /// </summary>
        [OperationContract]
        wsGetFlatterDentistListResult GetFlatDentistsList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter, System.Collections.Generic.List<wsCustomerState> customerStateFilter, string searchString = null, System.Collections.Generic.List<string> searchCols = null);

        [OperationContract]
        wsGetFlatterLabListResult GetFlatLabsList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter, System.Collections.Generic.List<wsCustomerState> customerStateFilter, string searchString = null, System.Collections.Generic.List<string> searchCols = null);

        /// <summary>
        /// The filter parameter is named whereFilters here, and the customer type stands where the
        /// other searchable lists take customerStateFilter.
        /// </summary>
        [OperationContract]
        wsGetFlatUserListResult GetFlatUsersList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilters, wsFlatUserCustomerType customerType, string searchString = null, System.Collections.Generic.List<string> searchCols = null);

        /// <summary>
        /// Scoped to one customer by customerUid, with the usual paging, ordering and where
        /// filters.
        /// </summary>
        [OperationContract]
        wsGetCustomersFileConversionsResult GetCustomersFileConversions(System.Guid sessionId, System.Guid customerUid, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter);

        /// <summary>
        /// Same arguments and result type as GetFlatLabsList; only the operation differs.
        /// </summary>
        [OperationContract]
        wsGetFlatterLabListResult GetApporvableLabsList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter, System.Collections.Generic.List<wsCustomerState> customerStateFilter, string searchString = null, System.Collections.Generic.List<string> searchCols = null);

        /// <summary>
        /// Takes paging and a marketCode but no ordering or filters, and returns the Flatter
        /// dentist result.
        /// </summary>
        [OperationContract]
        wsGetFlatterDentistListResult GetFlatDentistWithoutOrderList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string marketCode);

        [OperationContract]
        wsGetFlatterLabListResult GetFlatLabWithoutOrderList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string marketCode);

        /// <summary>
        /// The dentist counterpart of GetApporvableLabsList, with the same optional search
        /// arguments and defaults.
        /// </summary>
        [OperationContract]
        wsGetFlatterDentistListResult GetApprovableDentistsList(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, System.Collections.Generic.List<wsWhereFilter> whereFilter, System.Collections.Generic.List<wsCustomerState> customerStateFilter, string searchString = null, System.Collections.Generic.List<string> searchCols = null);
    }
}
