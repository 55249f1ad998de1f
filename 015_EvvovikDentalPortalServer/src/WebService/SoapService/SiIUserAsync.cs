/*
 * Task-based counterpart of SiIUser for clients: Name sets the contract name to SiIUser, and each
 * method returns a Task of the same ws result type as its synchronous twin, with the same
 * parameters. WCF's task-based pattern drops an Async suffix when it forms the operation name, so
 * these calls map onto the SiIUser operations.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    [ServiceContract(Name = "SiIUser")]
    public interface SiIUserAsync
    {
        [OperationContract]
        Task<wsGetUserDetailResult> GetUserDetailAsync(Guid sessionId);

        [OperationContract]
        Task<wsGetUserDetailResult> GetUserDetailByIdAsync(Guid sessionId, Guid userId);

        [OperationContract]
        Task<wsResetPasswordResult> ResetPasswordAsync(Guid sessionId, Guid userId);

        [OperationContract]
        Task<wsChangePasswordResult> ChangePasswordAsync(Guid sessionId, string oldPassword, string newPassword);

        /// <summary>
        /// As in SiIUser, this call carries no session id, only the hash string and the new
        /// password.
        /// </summary>
        [OperationContract]
        Task<wsSetPasswordResult> SetPasswordAsync(string hash, string newPassword);

        [OperationContract]
        Task<wsUpdateAccountResult> UpdateUserAccountAsync(Guid sessionId, wsUserForUpdate user);

        [OperationContract]
        Task<wsIsUsernameUniqueResult> IsUsernameUniqueAsync(Guid sessionId, string username);

        [OperationContract]
        Task<wsCreateAccountResult> CreateUserAccountAsync(Guid sessionId, wsUserForCreate wsUser);

        [OperationContract]
        Task<wsGetCustomerUserRolesResult> GetCustomerUserRolesAsync(Guid sessionId);

        [OperationContract]
        Task<wsSetUserStateResult> SetUserStateAsync(Guid sessionId, List<Guid> userIds, wsUserState userState);

        [OperationContract]
        Task<wsGetWorkflowListResult> GetWorkflowListAsync(Guid sessionId);

        [OperationContract]
        Task<wsGetCustomerUserRolesResult> GetCustomerUserRolesByUserAsync(Guid sessionId, Guid userId);

        [OperationContract]
        Task<wsGetCustomerUserRolesResult> GetCustomerUserRolesByUserTypeAsync(Guid sessionId, wsUserType userType);

        /// <summary>
        /// System.Guid is the same type as the Guid used elsewhere; spelling out the full name
        /// changes nothing.
        /// </summary>
        [OperationContract]
        Task<wsSetSavePasswordForSubmitResult> SetSavePasswordForSubmitAsync(System.Guid sessionId, bool savePasswordForSubmit);

        [OperationContract]
        Task<wsSetLastSelectedFavoriteLabResult> SetLastSelectedFavoriteLabAsync(Guid sessionId, Guid lastSelectedFavoriteLabId);
        /// <summary>
        /// This method lacks the Async suffix, so its operation name is IsLastAdminUser either way.
        /// </summary>
        [OperationContract]
        Task<wsIsLastAdminUserResult> IsLastAdminUser(Guid sessionId, Guid userId);
    }
}
