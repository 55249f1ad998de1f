/*
 * WCF contract for administrative user management: staff and customer accounts, roles, markets,
 * logged-on users and user metadata. It overlaps SiIUser in GetUserDetail, UpdateUserAccount,
 * GetCustomerUserRoles, SetUserState and GetWorkflowList. Here GetUserDetail takes an explicit
 * user id and UpdateUserAccount takes wsUserForAdministrativeUpdate. The listing operations share
 * a paging shape of onlyTotalCount, pageIndex and resultsPerPage, and three of them add orderBy,
 * sortDirection and where filters.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    [ServiceContract]
    public interface SiIUserAdministration
  {
    [OperationContract]
    wsGetUserDetailResult GetUserDetail(Guid sessionId, Guid userId);

        [OperationContract]
        wsGetStaffUserDetailResult GetStaffUserDetail(Guid sessionId, Guid userId);

        [OperationContract]
    wsUpdateAccountResult UpdateUserAccount(Guid sessionId, wsUserForAdministrativeUpdate user);

        /// <summary>
        /// The defaults (empty orderBy, ascending, null filter list) let C# callers of this
        /// interface leave out sorting and filtering; GetMarketList declares the same parameters
        /// without defaults.
        /// </summary>
        [OperationContract]
        wsGetStaffUserListResult GetStaffUserList(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy = "", wsSortDirection sortDirection = wsSortDirection.ascending, List<wsWhereFilter> whereFilter = null);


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

        /// <summary>
        /// Creates a user under the given customer, whereas CreateStaffUser takes no customer id;
        /// CreateRole likewise takes one.
        /// </summary>
        [OperationContract]
        wsCreateCustomerUserResult CreateCustomerUser(Guid sessionId, Guid customerId, wsUserComplete user);

        [OperationContract]
    wsUpdateAccountResult UpdateStaffUserAccount(Guid sessionId, wsStaffUser user);

    [OperationContract]
    wsAssignRolesResult AssignRoles(Guid sessionId, Guid userId, List<Guid> roles);

        [OperationContract]
        wsGetMarketListResult GetMarketList(Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage,
            string orderBy, wsSortDirection sortDirection, List<wsWhereFilter> whereFilter);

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
        /// Parameter order differs from the other list calls: uid and isUserUid come first, and
        /// orderBy comes before pageIndex.
        /// </summary>
        [OperationContract]
        wsGetUserMetadataResult GetUserMetadata(Guid sessionId, Guid uid, bool isUserUid, bool onlyTotalCount, string orderBy, int pageIndex, int resultsPerPage, wsSortDirection sortDirection,
                List<wsWhereFilter> whereFilter);
    }
}
