/*
 * Forwards portal-client order operations to a remote WCF service: order lists, single orders,
 * order updates, order comments, additional order information entries and function checks. Each
 * method hands its arguments unchanged and in order to base.Channel and returns that task without
 * awaiting it. The constructors only choose how ClientBase resolves the endpoint. Both implemented
 * interfaces are satisfied by the same public methods, so callers holding either interface share
 * one channel.
 */
namespace Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy
{
    /// <summary>
    /// Public methods implement both interfaces implicitly, so any method whose signature matches
    /// in both serves both through this one instance and its channel.
    /// </summary>
    public class SiIPortalClientAsyncServiceProxy : System.ServiceModel.ClientBase<SiIPortalClientAsync>, SiIPortalClientAsync, IOrderServiceAsync
    {


        /// <summary>
        /// Resolves the endpoint for the contract from configuration; ClientBase throws when there
        /// is none or more than one.
        /// </summary>
        public SiIPortalClientAsyncServiceProxy()
        {
        }

        /// <summary>
        /// The named configuration entry supplies both binding and address.
        /// </summary>
        public SiIPortalClientAsyncServiceProxy(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Keeps the named entry's binding but replaces its address with this string, which must be
        /// an absolute URI.
        /// </summary>
        public SiIPortalClientAsyncServiceProxy(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIPortalClientAsyncServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Needs no configuration entry, since binding and address are both given in code.
        /// </summary>
        public SiIPortalClientAsyncServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetUrlResult> GetKeyListAsync(System.Guid sessionId)
        {
            return base.Channel.GetKeyListAsync(sessionId);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSaveOrderCommentResult> SaveOrderCommentAsync(System.Guid sessionId, System.Guid orderId, string comment)
        {
            return base.Channel.SaveOrderCommentAsync(sessionId, orderId, comment);
        }

        /// <summary>
        /// State filters, paging, sort, where filters and searchString all go through unchecked;
        /// whether an empty filterStates list means no filter or no match is decided by the
        /// service.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetFlatPortalClientOrderListResult> GetFlatOrderListAsync(System.Guid sessionId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string searchString)
        {
            return base.Channel.GetFlatOrderListAsync(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchString);
        }

        /// <summary>
        /// Returns a bare bool instead of a result object, so a call that fails surfaces as an
        /// exception from the awaited task, not as a false value.
        /// </summary>
        public System.Threading.Tasks.Task<bool> FunctionEnabledAsync(System.Guid sessionId, string functionName)
        {
            return base.Channel.FunctionEnabledAsync(sessionId, functionName);
        }

        /// <summary>
        /// The whole entries list is sent in one call; an empty or null list is passed on as is.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSaveAdditionalOrderInformationEntriesResult> SaveAdditionalOrderInformationEntriesAsync(System.Guid sessionId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsAdditionalOrderInformationEntry> entries)
        {
            return base.Channel.SaveAdditionalOrderInformationEntriesAsync(sessionId, entries);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsDeleteAdditionalOrderInformationEntryResult> DeleteAdditionalOrderInformationEntryAsync(System.Guid sessionId, System.Guid entryUid)
        {
            return base.Channel.DeleteAdditionalOrderInformationEntryAsync(sessionId, entryUid);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetAdditionalOrderInformationTemplateListResult> GetAdditionalOrderInformationTemplateListAsync(System.Guid sessionId, System.Guid labUid)
        {
            return base.Channel.GetAdditionalOrderInformationTemplateListAsync(sessionId, labUid);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetOrderResult> GetOrderAsync(System.Guid sessionId, System.Guid orderId)
        {
            return base.Channel.GetOrderAsync(sessionId, orderId);
        }

        /// <summary>
        /// Has exactly the same signature and result type as the flat order list, so the two can be
        /// swapped without changing arguments.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetFlatPortalClientOrderListResult> GetFollowUpOrderListAsync(System.Guid sessionId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string searchString)
        {
            return base.Channel.GetFollowUpOrderListAsync(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchString);
        }

        /// <summary>
        /// Patient fields, including gender as a single char and dateOfBirth, are sent as given;
        /// anonymizePatientData is just forwarded, and the proxy masks nothing itself.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUpdateOrderResult> UpdateOrderAsync(System.Guid sessionId, System.Guid orderId, System.Guid labId, System.DateTime returnDate, bool returnTimeIsMandatory, string instruction, string patientNumber, string firstName, string lastName, string patientInternalId, char gender, System.DateTime dateOfBirth, string insurance, bool anonymizePatientData)
        {
            return base.Channel.UpdateOrderAsync(sessionId, orderId, labId, returnDate, returnTimeIsMandatory, instruction, patientNumber, firstName, lastName, patientInternalId, gender, dateOfBirth, insurance, anonymizePatientData);
        }

        /// <summary>
        /// Same as UpdateOrderAsync with applicationUserName and applicationUserId inserted before
        /// anonymizePatientData, so that flag stays last in both overloads.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUpdateOrderResult> UpdateOrderWithAppUserAsync(System.Guid sessionId, System.Guid orderId, System.Guid labId, System.DateTime returnDate, bool returnTimeIsMandatory, string instruction, string patientNumber, string firstName, string lastName, string patientInternalId, char gender, System.DateTime dateOfBirth, string insurance, string applicationUserName, string applicationUserId, bool anonymizePatientData)
        {
            return base.Channel.UpdateOrderWithAppUserAsync(sessionId, orderId, labId, returnDate, returnTimeIsMandatory, instruction, patientNumber, firstName, lastName, patientInternalId, gender, dateOfBirth, insurance, applicationUserName, applicationUserId, anonymizePatientData);
        }
    }
}
