/*
 * Client-side WCF proxy for SiIUserAdministration. It derives from ClientBase and forwards every
 * contract method unchanged to the channel it creates. Only GetStaffUserList declares default
 * values, and they repeat the interface's, so calls made through either type send the same
 * arguments. List, role-id and user-id arguments pass through as the caller built them. The proxy
 * does no validation, paging or permission checks of its own.
 */
using Evvovik.DentalPortal.Server.Interface;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{
    public class SiIUserAdministrationServiceProxy : ClientBase<SiIUserAdministration>, SiIUserAdministration
    {
        /// <summary>
        /// Reads the endpoint for this contract from configuration; constructing the proxy does not
        /// yet contact the service.
        /// </summary>
        public SiIUserAdministrationServiceProxy()
        {
        }

        public SiIUserAdministrationServiceProxy(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// The string address replaces the configured address, while the binding still comes from
        /// the named configuration entry.
        /// </summary>
        public SiIUserAdministrationServiceProxy(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIUserAdministrationServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Needs no configuration entry, because the binding and address fully describe the
        /// endpoint.
        /// </summary>
        public SiIUserAdministrationServiceProxy(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public wsGetUserDetailResult GetUserDetail(Guid sessionId, Guid userId)
        {
            return this.Channel.GetUserDetail(sessionId, userId);
        }

        public wsGetStaffUserDetailResult GetStaffUserDetail(Guid sessionId, Guid userId)
        {
            return this.Channel.GetStaffUserDetail(sessionId, userId);
        }

        public wsUpdateAccountResult UpdateUserAccount(Guid sessionId, wsUserForAdministrativeUpdate user)
        {
            return this.Channel.UpdateUserAccount(sessionId, user);
        }

        /// <summary>
        /// These defaults match the interface. C# takes defaults from the static type at the call
        /// site, so if the two ever differed, calls through SiIUserAdministration and through this
        /// class would send different values. For example, GetStaffUserList(id, false, 0, 20) sends
        /// orderBy "", ascending and a null whereFilter.
        /// </summary>
        public wsGetStaffUserListResult GetStaffUserList(Guid sessionId, bool onlyTotalCount, System.Int32 pageIndex, System.Int32 resultsPerPage, string orderBy = "", wsSortDirection sortDirection = wsSortDirection.ascending, List<wsWhereFilter> whereFilter = null)
        {
            return this.Channel.GetStaffUserList(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        public wsGetLoggedOnUserListResult GetLoggedOnUserList(Guid sessionId, bool onlyTotalCount, System.Int32 pageIndex, System.Int32 resultsPerPage)
        {
            return this.Channel.GetLoggedOnUserList(sessionId, onlyTotalCount, pageIndex, resultsPerPage);
        }

        public wsGetStaffRolesResult GetStaffRoles(Guid sessionId)
        {
            return this.Channel.GetStaffRoles(sessionId);
        }

        public wsGetTrialRolesResult GetTrialRoles(Guid sessionId)
        {
            return this.Channel.GetTrialRoles(sessionId);
        }

        public wsGetCustomerUserRolesResult GetCustomerUserRoles(Guid sessionId)
        {
            return this.Channel.GetCustomerUserRoles(sessionId);
        }

        public wsCreateStaffUserResult CreateStaffUser(Guid sessionId, wsStaffUser user)
        {
            return this.Channel.CreateStaffUser(sessionId, user);
        }

        public wsCreateCustomerUserResult CreateCustomerUser(Guid sessionId, Guid customerId, wsUserComplete user)
        {
            return this.Channel.CreateCustomerUser(sessionId, customerId, user);
        }

        public wsUpdateAccountResult UpdateStaffUserAccount(Guid sessionId, wsStaffUser user)
        {
            return this.Channel.UpdateStaffUserAccount(sessionId, user);
        }

        /// <summary>
        /// roles is handed over as the caller built it; an empty or null list is passed on without
        /// change.
        /// </summary>
        public wsAssignRolesResult AssignRoles(Guid sessionId, Guid userId, List<Guid> roles)
        {
            return this.Channel.AssignRoles(sessionId, userId, roles);
        }

        /// <summary>
        /// Unlike GetStaffUserList, this method has no defaults, so every ordering and filter
        /// argument must be given.
        /// </summary>
        public wsGetMarketListResult GetMarketList(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return Channel.GetMarketList(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        public wsAssignStaffUserToMarketResult AssignStaffUserToMarket(Guid sessionId, Guid marketId, List<Guid> staffUserIds)
        {
            return Channel.AssignStaffUserToMarket(sessionId, marketId, staffUserIds);
        }

        /// <summary>
        /// One call covers every id in userIds, sent in a single message.
        /// </summary>
        public wsSetUserStateResult SetUserState(Guid sessionId, List<Guid> userIds, wsUserState userState)
        {
            return Channel.SetUserState(sessionId, userIds, userState);
        }

        public wsUpdateAccountResult UpdateCustomerUserAccount(Guid sessionId, wsUserComplete user)
        {
            return this.Channel.UpdateCustomerUserAccount(sessionId, user);
        }

        public wsUpdateRoleResult UpdateRole(Guid sessionId, wsRoleComplete role)
        {
            return this.Channel.UpdateRole(sessionId, role);
        }

        public wsCreateRoleResult CreateRole(Guid sessionId, Guid customerId, wsRoleComplete role)
        {
            return this.Channel.CreateRole(sessionId, customerId, role);
        }

        public wsGetRoleDetailResult GetRoleDetail(Guid sessionId, Guid roleId)
        {
            return this.Channel.GetRoleDetail(sessionId, roleId);
        }

        public wsGetWorkflowListResult GetWorkflowList(Guid sessionId)
        {
            return this.Channel.GetWorkflowList(sessionId);
        }

        /// <summary>
        /// Arguments are forwarded in the contract's order, with orderBy between onlyTotalCount and
        /// pageIndex and sortDirection after resultsPerPage.
        /// </summary>
        public wsGetUserMetadataResult GetUserMetadata(Guid sessionId, Guid uid, bool isUserUid, bool onlyTotalCount, string orderBy, int pageIndex, int resultsPerPage, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter)
        {
            return this.Channel.GetUserMetadata(sessionId, uid, isUserUid, onlyTotalCount, orderBy, pageIndex, resultsPerPage, sortDirection, whereFilter);
        }
	}
}
