/*
 * Client-side WCF proxy for the SiIPortalClient contract, also exposed as IOrderService so code
 * written against that interface can use the same object. It covers key lists, order comments,
 * flat and follow-up order lists, feature checks, additional order information entries and
 * templates, and reading and updating orders. Constructors hand the endpoint choice to ClientBase.
 * Each method passes its arguments in order to base.Channel and returns the reply unchanged.
 * Channel exceptions propagate, and a faulted instance has to be replaced.
 */
using System;
using Evvovik.DentalPortal.Server.Interface;
using System.Collections.Generic;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{
    /// <summary>
    /// Public methods implement interface members implicitly, so one method with a matching
    /// signature serves both SiIPortalClient and IOrderService.
    /// </summary>
    public class SiIPortalClientServiceProxy : System.ServiceModel.ClientBase<SiIPortalClient>, SiIPortalClient, IOrderService
    {
        public SiIPortalClientServiceProxy()
        {
        }

        public SiIPortalClientServiceProxy(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public SiIPortalClientServiceProxy(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIPortalClientServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIPortalClientServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Returns wsGetUrlResult, not a list-specific result type, exactly as the contract's
        /// GetKeyList declares it.
        /// </summary>
        public wsGetUrlResult GetKeyList(Guid sessionId)
        {
            return base.Channel.GetKeyList(sessionId);
        }

        public wsSaveOrderCommentResult SaveOrderComment(Guid sessionId, Guid orderId, string comment)
        {
            return base.Channel.SaveOrderComment(sessionId, orderId, comment);
        }

        /// <summary>
        /// Unlike the order-administration GetFlatOrderList, this one takes filters, ordering and a
        /// search string, and returns wsGetFlatPortalClientOrderListResult.
        /// </summary>
        public wsGetFlatPortalClientOrderListResult GetFlatOrderList(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, String searchstring)
        {
            return base.Channel.GetFlatOrderList(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchstring);
        }

        /// <summary>
        /// Same parameter list and result type as GetFlatOrderList here; only the operation called
        /// differs.
        /// </summary>
        public wsGetFlatPortalClientOrderListResult GetFollowUpOrderList(Guid sessionId, List<wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter, String searchstring)
        {
            return base.Channel.GetFollowUpOrderList(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchstring);
        }

        /// <summary>
        /// Returns a plain bool rather than a ws...Result object, so the reply holds nothing beyond
        /// true or false.
        /// </summary>
        public bool FunctionEnabled(Guid sessionId, string functionName)
        {
            return base.Channel.FunctionEnabled(sessionId, functionName);
        }

        /// <summary>
        /// The entries list is sent as one request; a null or empty list is forwarded unchanged.
        /// </summary>
        public wsSaveAdditionalOrderInformationEntriesResult SaveAdditionalOrderInformationEntries(Guid sessionId, List<wsAdditionalOrderInformationEntry> entries)
        {
            return base.Channel.SaveAdditionalOrderInformationEntries(sessionId, entries);
        }

        public wsDeleteAdditionalOrderInformationEntryResult DeleteAdditionalOrderInformationEntry(Guid sessionId, Guid entryUid)
        {
            return base.Channel.DeleteAdditionalOrderInformationEntry(sessionId, entryUid);
        }

        public wsGetAdditionalOrderInformationTemplateListResult GetAdditionalOrderInformationTemplateList(Guid sessionId, Guid labUid)
        {
            return base.Channel.GetAdditionalOrderInformationTemplateList(sessionId, labUid);
        }

        public wsGetOrderResult GetOrder(System.Guid sessionId, System.Guid orderId)
        {
            return base.Channel.GetOrder(sessionId, orderId);
        }
        /// <summary>
        /// All fields are positional and several are strings, so swapping firstName and lastName,
        /// or patientNumber and patientInternalId, compiles silently. gender is a single char and
        /// dateOfBirth a non-nullable DateTime, so some value is always sent for them.
        /// </summary>
        public wsUpdateOrderResult UpdateOrder(Guid sessionId, Guid orderId, Guid labId, DateTime returnDate, bool returnTimeIsMandatory, string instruction, string patientNumber, string firstName, string lastName, string patientInternalId, char gender, DateTime dateOfBirth, string insurance, bool anonymizePatientData)
        {
            return base.Channel.UpdateOrder(sessionId, orderId, labId, returnDate, returnTimeIsMandatory, instruction, patientNumber, firstName, lastName, patientInternalId, gender, dateOfBirth, insurance, anonymizePatientData);
        }

        /// <summary>
        /// Same arguments as UpdateOrder, with applicationUserName and applicationUserId inserted
        /// just before anonymizePatientData.
        /// </summary>
        public wsUpdateOrderResult UpdateOrderWithAppUser(System.Guid sessionId, System.Guid orderId, System.Guid labId, System.DateTime returnDate, bool returnTimeIsMandatory, string instruction, string patientNumber, string firstName, string lastName, string patientInternalId, char gender, System.DateTime dateOfBirth, string insurance, string applicationUserName, string applicationUserId, bool anonymizePatientData)
        {
            return base.Channel.UpdateOrderWithAppUser(sessionId, orderId, labId, returnDate, returnTimeIsMandatory, instruction, patientNumber, firstName, lastName, patientInternalId, gender, dateOfBirth, insurance, applicationUserName, applicationUserId, anonymizePatientData);
        }
    }
}
