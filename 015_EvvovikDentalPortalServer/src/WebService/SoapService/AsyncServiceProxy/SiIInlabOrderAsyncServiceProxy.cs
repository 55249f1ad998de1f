/*
 * Gives callers a client for the SiIInlabOrderAsync contract on top of the WCF ClientBase. The
 * constructors select the endpoint from configuration, an address or an explicit binding. Every
 * operation forwards its arguments in order to Channel and returns the channel's Task unawaited.
 * Orders can be listed, read, and accepted or declined.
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
    public class SiIInlabOrderAsyncServiceProxy : ClientBase<SiIInlabOrderAsync>, SiIInlabOrderAsync
    {
        public SiIInlabOrderAsyncServiceProxy() { }

        public SiIInlabOrderAsyncServiceProxy(string endpointConfigurationName) : base(endpointConfigurationName) { }

        public SiIInlabOrderAsyncServiceProxy(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress) { }

        public SiIInlabOrderAsyncServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress) { }

        public SiIInlabOrderAsyncServiceProxy(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        /// <summary>
        /// The filter states, paging and sorting values and where filters are sent exactly as
        /// passed, including empty or null lists, and the proxy does no paging itself.
        /// </summary>
        public Task<wsGetOrderListResult> GetOrderListAsync(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return Channel.GetOrderListAsync(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        /// <summary>
        /// This variant matches GetOrderListAsync except for the trailing searchString.
        /// </summary>
        public Task<wsGetOrderListResult> GetOrderListWithFinderAsync(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, string searchString)
        {
            return Channel.GetOrderListWithFinderAsync(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchString);
        }

        /// <summary>
        /// An order is fetched either by its Guid or, in the next call, by a long order number.
        /// </summary>
        public Task<wsGetOrderResult> GetOrderAsync(Guid sessionId, Guid orderId)
        {
            return Channel.GetOrderAsync(sessionId, orderId);
        }

        public Task<wsGetOrderResult> GetOrderByOrderNumberAsync(Guid sessionId, long orderNumber)
        {
            return Channel.GetOrderByOrderNumberAsync(sessionId, orderNumber);
        }

        /// <summary>
        /// This GetDentistAsync takes an order id and returns wsGetDentistResult, unlike the
        /// same-named customer operation, which takes only a session id.
        /// </summary>
        public Task<wsGetDentistResult> GetDentistAsync(Guid sessionId, Guid orderId)
        {
            return Channel.GetDentistAsync(sessionId, orderId);
        }

        public Task<wsGetDentalCaseFileResult> GetDentalCaseFileAsync(Guid sessionId, Guid orderId)
        {
            return Channel.GetDentalCaseFileAsync(sessionId, orderId);
        }

        public Task<wsGetAdditionalFilesResult> GetAdditionalFilesAsync(Guid sessionId, Guid orderId)
        {
            return Channel.GetAdditionalFilesAsync(sessionId, orderId);
        }

        /// <summary>
        /// Accepting and declining take the same arguments, and each sends a free-text comment with
        /// the order id.
        /// </summary>
        public Task<wsAcceptOrderResult> AcceptOrderAsync(Guid sessionId, Guid orderId, string comment)
        {
            return Channel.AcceptOrderAsync(sessionId, orderId, comment);
        }

        public Task<wsDeclineOrderResult> DeclineOrderAsync(Guid sessionId, Guid orderId, string comment)
        {
            return Channel.DeclineOrderAsync(sessionId, orderId, comment);
        }
    }
}
