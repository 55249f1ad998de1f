/*
 * Client-side WCF proxy for the SiIInlabOrder contract. It lists orders with paging and filters,
 * reads single orders, dentist data and case or additional files, and accepts or declines orders.
 * Constructors choose the endpoint through ClientBase. Each method forwards its arguments in order
 * to base.Channel and returns the result object untouched, with no caching or retry. Exceptions
 * from the channel propagate, and a faulted instance has to be replaced.
 */
using Evvovik.DentalPortal.Server.Interface;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{
    public class SiIInlabOrderServiceProxy : System.ServiceModel.ClientBase<SiIInlabOrder>, SiIInlabOrder
    {
        public SiIInlabOrderServiceProxy()
        {
        }

        public SiIInlabOrderServiceProxy(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public SiIInlabOrderServiceProxy(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIInlabOrderServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIInlabOrderServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Paging values (pageIndex, resultsPerPage), ordering (orderBy, sortDirection), the filter
        /// lists and onlyTotalCount pass through untouched. A null filterStates or whereFilter list
        /// is sent as null, not replaced with an empty list.
        /// </summary>
        public wsGetOrderListResult GetOrderList(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return base.Channel.GetOrderList(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }
        /// <summary>
        /// Adds searchstring as the last argument to GetOrderList's parameters.
        /// </summary>
        public wsGetOrderListResult GetOrderListWithFinder(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, String searchstring)
        {
            return base.Channel.GetOrderListWithFinder(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchstring);
        }
        public wsGetOrderResult GetOrder(System.Guid sessionId, System.Guid orderId)
        {
            return base.Channel.GetOrder(sessionId, orderId);
        }
        /// <summary>
        /// Looks an order up by a long number instead of a Guid; both lookups return
        /// wsGetOrderResult.
        /// </summary>
        public wsGetOrderResult GetOrderByOrderNumber(System.Guid sessionId, long orderNumber)
        {
            return base.Channel.GetOrderByOrderNumber(sessionId, orderNumber);
        }

        /// <summary>
        /// Takes the orderId, not a dentist id, so the lookup goes through the order.
        /// </summary>
        public wsGetDentistResult GetDentist(System.Guid sessionId, System.Guid orderId)
        {
            return base.Channel.GetDentist(sessionId, orderId);
        }

        public wsGetDentalCaseFileResult GetDentalCaseFile(System.Guid sessionId, System.Guid orderId)
        {
            return base.Channel.GetDentalCaseFile(sessionId, orderId);
        }

        public wsGetAdditionalFilesResult GetAdditionalFiles(System.Guid sessionId, System.Guid orderId)
        {
            return base.Channel.GetAdditionalFiles(sessionId, orderId);
        }
        /// <summary>
        /// The comment is sent unchanged. DeclineOrder has the identical signature, so swapping the
        /// two calls would compile and only show at run time.
        /// </summary>
        public wsAcceptOrderResult AcceptOrder(Guid sessionId, Guid orderId, string comment)
        {
            return base.Channel.AcceptOrder(sessionId, orderId, comment);
        }
        public wsDeclineOrderResult DeclineOrder(Guid sessionId, Guid orderId, string comment)
        {
            return base.Channel.DeclineOrder(sessionId, orderId, comment);
        }
    }
}
