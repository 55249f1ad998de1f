/*
 * WCF contract for the account of the signed-in user. It covers reading details, changing,
 * resetting or setting passwords, updating or creating accounts, querying roles and workflows, and
 * saving per-user preferences. Every operation except SetPassword takes a session id as its first
 * argument.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.Interface
{
    #region Interface
    [ServiceContract(Namespace = Namespace.ServiceContract.SiIUserService)]
    public interface SiIUser
    {
        [OperationContract]
        wsGetUserDetailResult GetUserDetail(Guid sessionId);

        /// <summary>
        /// GetUserDetail takes no user id and this one takes one; both return
        /// wsGetUserDetailResult.
        /// </summary>
        [OperationContract]
        wsGetUserDetailResult GetUserDetailById(Guid sessionId, Guid userId);

        [OperationContract]
        wsResetPasswordResult ResetPassword(Guid sessionId, Guid userId);

        [OperationContract]
        wsChangePasswordResult ChangePassword(Guid sessionId, string oldPassword, string newPassword);

        /// <summary>
        /// This is the only operation in this contract without a session id, so the hash string is
        /// its only identifying argument.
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
        /// Takes a list of user ids, so one call changes the state of several users;
        /// SiIUserAdministration declares the same signature.
        /// </summary>
        [OperationContract]
        wsSetUserStateResult SetUserState(Guid sessionId, List<Guid> userIds, wsUserState userState);

        [OperationContract]
        wsGetWorkflowListResult GetWorkflowList(Guid sessionId);

        /// <summary>
        /// Three role queries share wsGetCustomerUserRolesResult: one with no filter, one for a
        /// single user and one for a user type.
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
    #endregion
}
