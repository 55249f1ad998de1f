/*
 * WCF contract for administering staff and customer users, roles and markets. It reads and updates
 * accounts, creates users and roles, and assigns roles to users and staff to markets. It also
 * lists users, markets and metadata page by page. The list operations share the arguments
 * onlyTotalCount, pageIndex and resultsPerPage, and some add ordering and where filters.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.Interface
{
    #region Interface
    [ServiceContract(Namespace = Namespace.ServiceContract.SiIUserAdministration)]
    public interface SiIUserAdministration
    {
        [OperationContract]
        wsGetUserDetailResult GetUserDetail(Guid sessionId, Guid userId);

        [OperationContract]
        wsGetStaffUserDetailResult GetStaffUserDetail(Guid sessionId, Guid userId);

        [OperationContract]
        wsUpdateAccountResult UpdateUserAccount(Guid sessionId, wsUserForAdministrativeUpdate user);

        /// <summary>
        /// Default values exist only in C#. The compiler fills them in at the call site from the
        /// type the call is made through. An omitted orderBy, sortDirection or whereFilter is
        /// therefore still sent as an empty string, ascending and null.
        /// </summary>
        [OperationContract]
        wsGetStaffUserListResult GetStaffUserList(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage,
            string orderBy = "", wsSortDirection sortDirection = wsSortDirection.ascending, List<wsWhereFilter> whereFilter = null);

        [OperationContract]
        wsGetLoggedOnUserListResult GetLoggedOnUserList(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage);

        [OperationContract]
        wsGetStaffRolesResult GetStaffRoles(Guid sessionId);

        [OperationContract]
        wsGetTrialRolesResult GetTrialRoles(Guid sessionId);

        [OperationContract]
        wsGetCustomerUserRolesResult GetCustomerUserRoles(Guid sessionId);

        [OperationContract]
        wsCreateStaffUserResult CreateStaffUser(Guid sessionId, wsStaffUser user);

        [OperationContract]
        wsCreateCustomerUserResult CreateCustomerUser(Guid sessionId, Guid customerId, wsUserComplete user);

        [OperationContract]
        wsUpdateAccountResult UpdateStaffUserAccount(Guid sessionId, wsStaffUser user);

        [OperationContract]
        wsAssignRolesResult AssignRoles(Guid sessionId, Guid userId, List<Guid> roles);

        /// <summary>
        /// Takes the same list arguments as GetStaffUserList but without defaults, so callers must
        /// pass orderBy, sortDirection and whereFilter every time.
        /// </summary>
        [OperationContract]
        wsGetMarketListResult GetMarketList(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter);

        [OperationContract]
        wsAssignStaffUserToMarketResult AssignStaffUserToMarket(Guid sessionId, Guid marketId, List<Guid> staffUserIds);

        [OperationContract]
        wsSetUserStateResult SetUserState(Guid sessionId, List<Guid> userIds, wsUserState userState);

        [OperationContract]
        wsUpdateAccountResult UpdateCustomerUserAccount(Guid sessionId, wsUserComplete user);

        [OperationContract]
        wsUpdateRoleResult UpdateRole(Guid sessionId, wsRoleComplete role);

        [OperationContract]
        wsCreateRoleResult CreateRole(Guid sessionId, Guid customerId, wsRoleComplete role);

        [OperationContract]
        wsGetRoleDetailResult GetRoleDetail(Guid sessionId, Guid roleId);

        [OperationContract]
        wsGetWorkflowListResult GetWorkflowList(Guid sessionId);

        /// <summary>
        /// The argument order differs from the other lists. orderBy comes before pageIndex, and
        /// sortDirection comes after resultsPerPage, so positional calls must follow this order.
        /// </summary>
        [OperationContract]
        wsGetUserMetadataResult GetUserMetadata(Guid sessionId, Guid uid, bool isUserUid, bool onlyTotalCount, string orderBy,
            int pageIndex, int resultsPerPage, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter);
    }
    #endregion
}
