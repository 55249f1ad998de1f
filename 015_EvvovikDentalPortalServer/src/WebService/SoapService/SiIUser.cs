/*
 * WCF contract for the signed-in user's own account: reading details, changing passwords, creating
 * and updating accounts, looking up roles and workflows, setting account state and storing
 * per-user preferences. Operations identify the caller by session id and each returns its own ws
 * result object. SiIUserAsync mirrors this contract under the same contract name for task-based
 * clients.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    [ServiceContract]
    public interface SiIUser
    {
        [OperationContract]
        wsGetUserDetailResult GetUserDetail(Guid sessionId);

        [OperationContract]
        wsGetUserDetailResult GetUserDetailById(Guid sessionId, Guid userId);

        [OperationContract]
        wsResetPasswordResult ResetPassword(Guid sessionId, Guid userId);

        [OperationContract]
        wsChangePasswordResult ChangePassword(Guid sessionId, string oldPassword, string newPassword);

        /// <summary>
        /// The only operation here without a session id; it takes a hash string in its place.
        /// </summary>
        [OperationContract]
        wsSetPasswordResult SetPassword(string hash, string newPassword);

        [OperationContract]
        wsUpdateAccountResult UpdateUserAccount(Guid sessionId, wsUserForUpdate user);

        [OperationContract]
        wsIsUsernameUniqueResult IsUsernameUnique(Guid sessionId, string username);

        [OperationContract]
        wsCreateAccountResult CreateUserAccount(Guid sessionId, wsUserForCreate wsUser);

        [OperationContract]
        wsGetCustomerUserRolesResult GetCustomerUserRoles(Guid sessionId);

        /// <summary>
        /// Takes a list, so one call can set the same state on several users.
        /// </summary>
        [OperationContract]
        wsSetUserStateResult SetUserState(Guid sessionId, List<Guid> userIds, wsUserState userState);

        [OperationContract]
        wsGetWorkflowListResult GetWorkflowList(Guid sessionId);

        /// <summary>
        /// Returns the same result type as GetCustomerUserRoles, scoped to one user here and to one
        /// user type in the next operation.
        /// </summary>
        [OperationContract]
        wsGetCustomerUserRolesResult GetCustomerUserRolesByUser(Guid sessionId, Guid userId);

        [OperationContract]
        wsGetCustomerUserRolesResult GetCustomerUserRolesByUserType(Guid sessionId, wsUserType userType);

        [OperationContract]
        wsSetSavePasswordForSubmitResult SetSavePasswordForSubmit(Guid sessionId, bool savePasswordForSubmit);

        [OperationContract]
        wsSetLastSelectedFavoriteLabResult SetLastSelectedFavoriteLab(Guid sessionId, Guid lastSelectedFavoriteLabId);

        [OperationContract]
        wsIsLastAdminUserResult IsLastAdminUser(Guid sessionId, Guid userId);
    }
}
