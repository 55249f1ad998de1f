/*
 * Client-side WCF proxy for SiIUser. It derives from ClientBase and implements each contract
 * method by passing its arguments unchanged to the channel and returning the service's result. The
 * constructors choose the endpoint from configuration, optionally with an overriding address, or
 * from a binding and address in code. The proxy holds no state besides the channel, so one
 * instance serves any number of calls until it is closed or faults.
 */
using Evvovik.DentalPortal.Server.Interface;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{
    public class SiIUserServiceProxy : ClientBase<SiIUser>, SiIUser
    {
        public SiIUserServiceProxy()
        {
        }

        public SiIUserServiceProxy(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public SiIUserServiceProxy(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIUserServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIUserServiceProxy(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// The only argument is the session id, whereas GetUserDetailById names the user
        /// explicitly.
        /// </summary>
        public wsGetUserDetailResult GetUserDetail(Guid sessionId)
        {
            return this.Channel.GetUserDetail(sessionId);
        }

        public wsGetUserDetailResult GetUserDetailById(Guid sessionId, Guid userId)
        {
            return this.Channel.GetUserDetailById(sessionId, userId);
        }

        public wsResetPasswordResult ResetPassword(Guid sessionId, Guid userId)
        {
            return this.Channel.ResetPassword(sessionId, userId);
        }

        public wsChangePasswordResult ChangePassword(Guid sessionId, string oldPassword, string newPassword)
        {
            return this.Channel.ChangePassword(sessionId, oldPassword, newPassword);
        }

        /// <summary>
        /// This is the one method here without a session id. hash and newPassword go out as plain
        /// strings, as in ChangePassword, so the binding's security settings govern how they
        /// travel.
        /// </summary>
        public wsSetPasswordResult SetPassword(string hash, string newPassword)
        {
            return this.Channel.SetPassword(hash, newPassword);
        }

        public wsUpdateAccountResult UpdateUserAccount(Guid sessionId, wsUserForUpdate user)
        {
            return this.Channel.UpdateUserAccount(sessionId, user);
        }

        public wsIsUsernameUniqueResult IsUsernameUnique(Guid sessionId, string username)
        {
            return this.Channel.IsUsernameUnique(sessionId, username);
        }

        public wsCreateAccountResult CreateUserAccount(Guid sessionId, wsUserForCreate wsUser)
        {
            return this.Channel.CreateUserAccount(sessionId, wsUser);
        }

        public wsGetCustomerUserRolesResult GetCustomerUserRoles(Guid sessionId)
        {
            return this.Channel.GetCustomerUserRoles(sessionId);
        }

        /// <summary>
        /// Forwards the same way as SiIUserAdministrationServiceProxy.SetUserState, but through
        /// this contract's own operation.
        /// </summary>
        public wsSetUserStateResult SetUserState(Guid sessionId, List<Guid> userIds, wsUserState userState)
        {
            return Channel.SetUserState(sessionId, userIds, userState);
        }

        public wsGetWorkflowListResult GetWorkflowList(Guid sessionId)
        {
            return this.Channel.GetWorkflowList(sessionId);
        }

        public wsGetCustomerUserRolesResult GetCustomerUserRolesByUser(Guid sessionId, Guid userId)
        {
            return this.Channel.GetCustomerUserRolesByUser(sessionId, userId);
        }

        public wsGetCustomerUserRolesResult GetCustomerUserRolesByUserType(Guid sessionId, wsUserType userType)
        {
            return Channel.GetCustomerUserRolesByUserType(sessionId, userType);
        }

        /// <summary>
        /// Sends only the flag; the only other argument is the session id.
        /// </summary>
        public wsSetSavePasswordForSubmitResult SetSavePasswordForSubmit(Guid sessionId, bool savePasswordForSubmit)
        {
            return this.Channel.SetSavePasswordForSubmit(sessionId, savePasswordForSubmit);
        }

        public wsSetLastSelectedFavoriteLabResult SetLastSelectedFavoriteLab(Guid sessionId, Guid lastSelectedFavoriteLabId)
        {
            return this.Channel.SetLastSelectedFavoriteLab(sessionId, lastSelectedFavoriteLabId);
        }

        public wsIsLastAdminUserResult IsLastAdminUser(Guid sessionId, Guid userId)
        {
            return this.Channel.IsLastAdminUser(sessionId, userId);
        }
	}
}
