/*
 * Client-side WCF proxy for the SiIOrderAdministration contract: order lookup, flat order lists
 * (plain, from a view, per customer, per dentist, per lab, with or without a search string) and
 * customer work tickets. Each constructor picks the endpoint through ClientBase. Each method
 * forwards its arguments positionally to base.Channel and returns the service's result unchanged.
 * The proxy adds no paging logic, defaults or checks, apart from the two optional parameters on
 * the view finder. Exceptions from the channel reach the caller.
 */
using Evvovik.DentalPortal.Server.Interface;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{
    using System;
    using Evvovik.DentalPortal.Server.Interface;
    using System.Collections.Generic;

    /// <summary>
    /// Only forwards calls; the many list variants differ solely in which service operation they
    /// reach and which extra arguments they carry.
    /// </summary>
    public class SiIOrderAdministrationServiceProxy : System.ServiceModel.ClientBase<SiIOrderAdministration>, SiIOrderAdministration
    {

        public SiIOrderAdministrationServiceProxy()
        {
        }

        public SiIOrderAdministrationServiceProxy(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public SiIOrderAdministrationServiceProxy(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIOrderAdministrationServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIOrderAdministrationServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public wsGetOrderResult GetOrder(System.Guid sessionId, System.Guid orderId)
        {
            return base.Channel.GetOrder(sessionId, orderId);
        }

        /// <summary>
        /// Takes only paging arguments, without ordering or filters, unlike the dentist and lab
        /// variants below.
        /// </summary>
        public wsGetFlatOrderListResult GetFlatOrderList(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage)
        {
            return base.Channel.GetFlatOrderList(sessionId, onlyTotalCount, pageIndex, resultsPerPage);
        }

        /// <summary>
        /// Has the same parameters as GetFlatOrderList but returns
        /// wsGetFlatOrderListFromViewResult, so the two result types are not interchangeable for
        /// callers.
        /// </summary>
        public wsGetFlatOrderListFromViewResult GetFlatOrderListFromView(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage)
        {
            return base.Channel.GetFlatOrderListFromView(sessionId, onlyTotalCount, pageIndex, resultsPerPage);
        }

        /// <summary>
        /// customerUid is a nullable Guid; a null value is forwarded as null rather than replaced
        /// with Guid.Empty.
        /// </summary>
        public wsGetFlatOrderListFromViewResult GetFlatOrderListFromViewByCustomer(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, Guid? customerUid)
        {
            return base.Channel.GetFlatOrderListFromViewByCustomer(sessionId, onlyTotalCount, pageIndex, resultsPerPage, customerUid);
        }
        /// <summary>
        /// dentistId comes right after sessionId, followed by the usual state, paging, ordering and
        /// filter arguments.
        /// </summary>
        public wsGetFlatOrderListResult GetDentistFlatOrderList(Guid sessionId, Guid dentistId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return base.Channel.GetDentistFlatOrderList(sessionId, dentistId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }
        /// <summary>
        /// Adds searchstring as the last argument to GetDentistFlatOrderList's parameters.
        /// </summary>
        public wsGetFlatOrderListResult GetDentistFlatOrderListWithFinder(Guid sessionId, Guid dentistId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, string searchstring)
        {
            return base.Channel.GetDentistFlatOrderListWithFinder(sessionId, dentistId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchstring);
        }
        /// <summary>
        /// Same layout as the dentist list, with labId in place of dentistId.
        /// </summary>
        public wsGetFlatOrderListResult GetLabFlatOrderList(Guid sessionId, Guid labId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return base.Channel.GetLabFlatOrderList(sessionId, labId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }
        public wsGetFlatOrderListResult GetLabFlatOrderListWithFinder(Guid sessionId, Guid labId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, string searchstring)
        {
            return base.Channel.GetLabFlatOrderListWithFinder(sessionId, labId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchstring);
        }
        /// <summary>
        /// Adds workTicketPurpose to the type that GetWorkTicket in the file-transfer proxy takes.
        /// </summary>
        public wsGetWorkTicketResult GetWorkTicketForCustomer(System.Guid sessionId, System.Guid orderId, wsWorkTicketType workTicketType, wsWorkTicketPurpose workTicketPurpose)
        {
            return base.Channel.GetWorkTicketForCustomer(sessionId, orderId, workTicketType, workTicketPurpose);
        }

        /// <summary>
        /// The defaults for searchString and searchCols are filled in by the compiler at the call
        /// site, from the type the caller uses. A caller typed as SiIOrderAdministration gets that
        /// interface's defaults, if any, instead of these. A null searchCols is forwarded as null.
        /// </summary>
        public wsGetFlatOrderListFromViewResult GetFlatOrderListFromViewWithFinder(Guid sessionId, List<wsOrderState> orderStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, string searchString = "", string[] searchCols = null)
        {
            return base.Channel.GetFlatOrderListFromViewWithFinder(sessionId, orderStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchString, searchCols);
        }
    }
}
