/*
 * Gives callers a task-based client for the SiIUserAsync user contract by deriving from WCF
 * ClientBase and implementing the same interface, so each method passes its arguments unchanged to
 * the channel and returns the channel's task without awaiting it. The constructor fixes the
 * endpoint, either from configuration or from an explicit binding and address. ClientBase builds
 * the channel from that endpoint when Channel is first used, and every later call on the instance
 * goes through that one channel.
 */
namespace Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy
{
    using Evvovik.DentalPortal.Server.Interface;
    using System;
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    public class SiIUserAsyncServiceProxy : System.ServiceModel.ClientBase<SiIUserAsync>, SiIUserAsync
    {
        
        /// <summary>
        /// With no arguments, the endpoint for SiIUserAsync is read from the client configuration
        /// rather than supplied by the caller.
        /// </summary>
        public SiIUserAsyncServiceProxy()
        {
        }
        
        /// <summary>
        /// endpointConfigurationName picks one named client endpoint from configuration and takes
        /// its binding and address as configured.
        /// </summary>
        public SiIUserAsyncServiceProxy(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        /// <summary>
        /// The string remoteAddress replaces only the configured address, while the binding and
        /// behaviors of the named endpoint stay in force.
        /// </summary>
        public SiIUserAsyncServiceProxy(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public SiIUserAsyncServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress  remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        /// <summary>
        /// Builds the endpoint entirely in code from binding and remoteAddress, so no configuration
        /// entry is needed.
        /// </summary>
        public SiIUserAsyncServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress  remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Returning the channel's task directly means the request starts here, and any failure is
        /// observed only by whoever awaits the result.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetUserDetailResult> GetUserDetailAsync(System.Guid sessionId)
        {
            return base.Channel.GetUserDetailAsync(sessionId);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetUserDetailResult> GetUserDetailByIdAsync(System.Guid sessionId, System.Guid userId)
        {
            return base.Channel.GetUserDetailByIdAsync(sessionId, userId);
        }

        public Task<wsResetPasswordResult> ResetPasswordAsync(Guid sessionId, Guid userId)
        {
            return Channel.ResetPasswordAsync(sessionId, userId);
        }

        public Task<wsChangePasswordResult> ChangePasswordAsync(Guid sessionId, string oldPassword, string newPassword)
        {
            return Channel.ChangePasswordAsync(sessionId, oldPassword, newPassword);
        }

        /// <summary>
        /// This is the only member that takes no sessionId: the hash string is sent in its place
        /// along with the new password.
        /// </summary>
        public Task<wsSetPasswordResult> SetPasswordAsync(string hash, string newPassword)
        {
            return Channel.SetPasswordAsync(hash, newPassword);
        }

        public Task<wsUpdateAccountResult> UpdateUserAccountAsync(Guid sessionId, wsUserForUpdate user)
        {
            return Channel.UpdateUserAccountAsync(sessionId, user);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsIsUsernameUniqueResult> IsUsernameUniqueAsync(System.Guid sessionId, string username)
        {
            return base.Channel.IsUsernameUniqueAsync(sessionId, username);
        }

        public Task<wsCreateAccountResult> CreateUserAccountAsync(Guid sessionId, wsUserForCreate wsUser)
        {
            return Channel.CreateUserAccountAsync(sessionId, wsUser);
        }

        public Task<wsGetCustomerUserRolesResult> GetCustomerUserRolesAsync(Guid sessionId)
        {
            return Channel.GetCustomerUserRolesAsync(sessionId);
        }

        /// <summary>
        /// All ids in userIds travel in one call with a single userState, so one request changes
        /// them all; the list is forwarded without any null or empty check.
        /// </summary>
        public System.Threading.Tasks.Task<wsSetUserStateResult> SetUserStateAsync(System.Guid sessionId, System.Collections.Generic.List<System.Guid> userIds,         wsUserState userState)
        {
            return Channel.SetUserStateAsync(sessionId, userIds, userState);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetWorkflowListResult> GetWorkflowListAsync(System.Guid sessionId)
        {
            return Channel.GetWorkflowListAsync(sessionId);
        }
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetCustomerUserRolesResult> GetCustomerUserRolesByUserAsync(System.Guid sessionId, System.Guid userId)
        {
            return Channel.GetCustomerUserRolesByUserAsync(sessionId, userId);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetCustomerUserRolesResult> GetCustomerUserRolesByUserTypeAsync(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsUserType userType)
        {
            return Channel.GetCustomerUserRolesByUserTypeAsync(sessionId, userType);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSetSavePasswordForSubmitResult> SetSavePasswordForSubmitAsync(System.Guid sessionId, bool savePasswordForSubmit)
        {
            return Channel.SetSavePasswordForSubmitAsync(sessionId, savePasswordForSubmit);
        }
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSetLastSelectedFavoriteLabResult> SetLastSelectedFavoriteLabAsync(System.Guid sessionId, System.Guid lastSelectedFavoriteLabId)
        {
            return Channel.SetLastSelectedFavoriteLabAsync(sessionId, lastSelectedFavoriteLabId);
        }

        /// <summary>
        /// Returns a task and forwards like the other members even though its name lacks the Async
        /// suffix, so callers must await it in the same way.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsIsLastAdminUserResult> IsLastAdminUser(System.Guid sessionId, System.Guid userId)
        {
            return base.Channel.IsLastAdminUser(sessionId, userId);
        }
    }
}
