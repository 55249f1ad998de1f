/*
 * Wraps four user-related SOAP operations behind IUserRepository so callers get domain result
 * types. Each method works the same way. It awaits the injected proxy and converts the response
 * with the shared static AutoMapperWrapper.Mapper. It then builds a short log hint string and
 * passes the result status to the injected message handler, which reports or logs that outcome.
 * The mapped result goes back to the caller after the handler call, whatever the status. The two
 * injected references are the only state, they are never changed after construction, and the
 * methods do not depend on one another or on any call order.
 */
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.DentalPortal.Server.Interface;
using System;
using System.Text;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.DataService.Repository
{
    /// <summary>
    /// Repostiory for requests related to lab users
    /// </summary>
    public class UserRepository : IUserRepository
    {
        /// <summary>
        /// Proxy that every method in this class sends its request through; the class never creates
        /// or disposes it.
        /// </summary>
        private readonly SiIUserAsync userWcfClient;
        /// <summary>
        /// Receives each recognized outcome together with the method's resource key and the log
        /// hint, so user feedback and logging happen here and not in the caller.
        /// </summary>
        private readonly IMessageHandler messageHandler;

        /// <summary>
        /// Constructor of class UserRepository
        /// </summary>
        /// <param name="userWcfClient">Web service proxy (SOAP/WCF)</param>
        public UserRepository(SiIUserAsync userWcfClient, IMessageHandler messageHandler)
        {
            // No null checks are made, so a missing dependency only shows up as a
            // NullReferenceException on the first call that uses it.
            this.userWcfClient = userWcfClient;
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// Executes a manual service request to set the SavePasswordForSubmit setting
        /// </summary>
        /// <param name="sessionId">guid of the session belonging to the logged in user</param>
        /// <param name="savePasswordForSubmit">the value to set the SavePasswordForSubmit setting to</param>
        /// <returns> Task</returns>
        public virtual async Task<SetSavePasswordForSubmitResult> SetSavePasswordForSubmitAsync(Guid sessionId, bool savePasswordForSubmit)
        {
            // There is no try/catch, so any exception from the service call propagates to the
            // caller and no handler method runs.
            var request = await userWcfClient.SetSavePasswordForSubmitAsync(sessionId, savePasswordForSubmit);
            // The shared mapper must have a mapping registered from the proxy's response type to
            // SetSavePasswordForSubmitResult, or this call fails at runtime.
            var result = AutoMapperWrapper.Mapper.Map<SetSavePasswordForSubmitResult>(request);

            var log = new StringBuilder();
            // The two AppendFormat calls add no separator between them. Passing true gives
            // "savePasswordForSubmit = True" followed directly by "result = " plus the result's
            // ToString() and " | ".
            log.AppendFormat("savePasswordForSubmit = {0}", savePasswordForSubmit);
            log.AppendFormat("result = {0} | ", result);

            var hintLogMessage = log.ToString();
            // There is no default branch, so a status that matches none of the five cases triggers
            // no handler call, and the result is still returned.
            switch (result.Status)
            {
                case SetSavePasswordForSubmitResultCode.Unknown:
                    await messageHandler.HandleResultUnknownErrorAsync(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_SetSavePasswordForSubmitAsync, parameters: hintLogMessage);
                    break;
                case SetSavePasswordForSubmitResultCode.SetSavePasswordForSubmitSuccessful:
                    // Success is the only branch whose handler call is synchronous and not
                    // awaited.
                    messageHandler.HandleResultSuccessful(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_SetSavePasswordForSubmitAsync, hintLogMessage);
                    break;
                case SetSavePasswordForSubmitResultCode.SetSavePasswordForSubmitFailed:
                    // Failure passes a second, error-specific resource key and asks the handler to
                    // log on the server at Warn level, unlike the other branches.
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_SetSavePasswordForSubmitAsync, PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_SetSavePasswordForSubmitAsync_MySqlError, logServer: true, logType: LogType.Warn, parameters: hintLogMessage);
                    break;
                case SetSavePasswordForSubmitResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_SetSavePasswordForSubmitAsync, parameters: hintLogMessage);
                    break;
                case SetSavePasswordForSubmitResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_SetSavePasswordForSubmitAsync, parameters: hintLogMessage);
                    break;
            }

            // Callers must check result.Status themselves, because failed, invalid-session and
            // permission outcomes are returned the same way as success.
            return result;
        }


        /// <summary>
        /// Executes a manual service request to set the last selected favorite lab for the given user
        /// </summary>
        /// <param name="sessionId">guid of the session belonging to the logged in user</param>
        /// <param name="lastSelectedFavoriteReceiverId">the Guid of the receiver to set the last used favorite lab to</param>
        /// <returns> Task</returns>
        public virtual async Task<SetLastSelectedFavoriteLabResult> SetLastSelectedFavoriteLabAsync(Guid sessionId, Guid lastSelectedFavoriteReceiverId)
        {
            // Both arguments are sent unchanged; a Guid.Empty receiver id is not rejected here and
            // reaches the service as is.
            var request = await userWcfClient.SetLastSelectedFavoriteLabAsync(sessionId, lastSelectedFavoriteReceiverId);
            var result = AutoMapperWrapper.Mapper.Map<SetLastSelectedFavoriteLabResult>(request);

            var log = new StringBuilder();
            // A Guid formats here in its default 36-character hyphenated form, for example
            // 00000000-0000-0000-0000-000000000000.
            log.AppendFormat("lastSelectedFavoriteReceiverId = {0}", lastSelectedFavoriteReceiverId);
            log.AppendFormat("result = {0} | ", result);

            var hintLogMessage = log.ToString();
            // As in SetSavePasswordForSubmitAsync, an unmatched status gets no handler call
            // because there is no default branch.
            switch (result.Status)
            {
                case SetLastSelectedFavoriteLabResultCode.Unknown:
                    await messageHandler.HandleResultUnknownErrorAsync(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_SetLastSelectedFavoriteLabAsync, parameters: hintLogMessage);
                    break;
                // The member name SetLastSelectedFavoriteLabSuccesful is used as the enum declares
                // it.
                case SetLastSelectedFavoriteLabResultCode.SetLastSelectedFavoriteLabSuccesful:
                    messageHandler.HandleResultSuccessful(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_SetLastSelectedFavoriteLabAsync, hintLogMessage);
                    break;
                case SetLastSelectedFavoriteLabResultCode.SetLastSelectedFavoriteLabFailed:
                    // Like the other failure branches, this passes a separate error-specific key
                    // and requests server logging at Warn level.
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_SetLastSelectedFavoriteLabAsync, PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_SetLastSelectedFavoriteLabAsync_MySqlError, logServer: true, logType: LogType.Warn, parameters: hintLogMessage);
                    break;
                case SetLastSelectedFavoriteLabResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_SetLastSelectedFavoriteLabAsync, parameters: hintLogMessage);
                    break;
                case SetLastSelectedFavoriteLabResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_SetLastSelectedFavoriteLabAsync, parameters: hintLogMessage);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Executes a manual service request to update a specific LabCommUsers record
        /// </summary>
        /// <param name="sessionId">guid of the session belonging to the logged in user</param>
        /// <param name="boUser">Business object containing the information for the user to be updated</param>
        /// <returns> Task</returns>
        public virtual async Task<UpdateAccountResult> UpdateUserAccountAsync(Guid sessionId, User boUser)
        {
            // This is the only method that maps its input before the call, converting the domain
            // User into the service's wsUserForUpdate shape.
            var wsData = AutoMapperWrapper.Mapper.Map<wsUserForUpdate>(boUser);
            var request = await userWcfClient.UpdateUserAccountAsync(sessionId, wsData);
            var result = AutoMapperWrapper.Mapper.Map<UpdateAccountResult>(request);

            var log = new StringBuilder();
            // boUser.Uid is read only after the service call has returned, so the hint identifies
            // the updated user by that id.
            log.AppendFormat("UserId = {0}", boUser.Uid);
            log.AppendFormat("result = {0} | ", result);

            var hintLogMessage = log.ToString();
            // The status enum here has a lowercase unknown member, which is used as it stands.
            switch (result.Status)
            {
                case UpdateUserAccountResultCode.unknown:
                    await messageHandler.HandleResultUnknownErrorAsync(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_UpdateUserAccountAsync, parameters: hintLogMessage);
                    break;
                case UpdateUserAccountResultCode.UpdateAccountSuccessful:
                    messageHandler.HandleResultSuccessful(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_UpdateUserAccountAsync, hintLogMessage);
                    break;
                case UpdateUserAccountResultCode.UpdateAccountFailed:
                    // The same resource key is passed as both the operation key and the failure
                    // detail key.
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_UpdateUserAccountAsync, PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_UpdateUserAccountAsync, logServer: true, logType: LogType.Warn, parameters: hintLogMessage);
                    break;
                case UpdateUserAccountResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_UpdateUserAccountAsync, parameters: hintLogMessage);
                    break;
                case UpdateUserAccountResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_UpdateUserAccountAsync, parameters: hintLogMessage);
                    break;   
                // This is the only method with a default branch. A status outside the five listed
                // values calls HandleResultUnknownAsync, a different method from the
                // HandleResultUnknownErrorAsync used for the unknown member.
                default:
                    await messageHandler.HandleResultUnknownAsync(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_UpdateUserAccountAsync, parameters: hintLogMessage);
                    break;
            }

            // The result is returned after whichever handler branch ran, including the default
            // one.
            return result;
        }

        /// <summary>
        /// Executes a manual service request to get the details of the logged in user
        /// </summary>
        /// <param name="sessionId">guid of the session belonging to the logged in user</param>
        /// <returns> Task</returns>
        public virtual async Task<GetUserDetailResult> GetUserDetailAsync(Guid sessionId)
        {
            // Only the session id is sent, so the service identifies the user from the session
            // alone.
            var request = await userWcfClient.GetUserDetailAsync(sessionId);
            var result = AutoMapperWrapper.Mapper.Map<GetUserDetailResult>(request);

            var log = new StringBuilder();
            // With no input parameters to record, the hint holds just "result = " plus the
            // result's ToString() and " | ".
            log.AppendFormat("result = {0} | ", result);

            var hintLogMessage = log.ToString();
            // Again there is no default branch, so an unexpected status is returned silently, with
            // no handler call.
            switch (result.Status)
            {
                case GetUserResultCode.unknown:
                    await messageHandler.HandleResultUnknownErrorAsync(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_GetUserDetailAsync, parameters: hintLogMessage);
                    break;
                case GetUserResultCode.GetUserDetailSuccessful:
                    messageHandler.HandleResultSuccessful(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_GetUserDetailAsync, hintLogMessage);
                    break;
                case GetUserResultCode.GetUserDetailFailed:
                    await messageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_GetUserDetailAsync, PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_GetUserDetailAsync_MySqlError, logServer: true, logType: LogType.Warn, parameters: hintLogMessage);
                    break;
                case GetUserResultCode.InvalidSession:
                    await messageHandler.HandleResultInvalidSessionAsync(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_GetUserDetailAsync, parameters: hintLogMessage);
                    break;
                case GetUserResultCode.InsufficientPermission:
                    await messageHandler.HandleResultInsufficientPermissionAsync(PortalClientResourceManager.SiEStringResource.SipdS_Service_UserRepository_GetUserDetailAsync, parameters: hintLogMessage);
                    break;
            }

            // Callers read the user details from this result and should check Status first, since
            // it is returned for failed calls as well.
            return result;
        }

    }
}
