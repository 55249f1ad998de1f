/*
 * Relays user-account operations to a remote user service and reports each outcome through an
 * injected message handler. Every method follows the same path. It calls the service client with
 * the session id, maps the reply to a domain result with the shared AutoMapper wrapper, builds a
 * log text from the inputs and the result, passes that text to the message handler method chosen
 * by the result's Status, and returns the mapped result. Both collaborators are set once in the
 * constructor and are shared by every method. A non-success status is not turned into an exception
 * here, so callers must inspect Status themselves.
 */
namespace Evvovik.PortalClient.DataService.Repository
{
    using System;
    using System.Threading.Tasks;

    using Microsoft.Practices.Unity;

    using Evvovik.DentalPortal.Server.Interface;
    using Evvovik.DentalPortal.Server.WebService.SoapService;
    using Evvovik.PortalClient.Domain.Model;
    using Evvovik.PortalClient.Domain.Model.Enum;
    using Evvovik.PortalClient.Domain.Model.Results;
    using Evvovik.PortalClient.Domain;
    using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
    using Evvovik.PortalClient.DataService.Repository.Interface;
    using PortalClientResourceManager = Evvovik.PortalClient.Domain.PortalClientResourceManager;

    /// <summary>
    /// Every public method is virtual and async, so a derived class can replace one call without
    /// touching the shared reporting pattern of the others.
    /// </summary>
    public class UserRepository : IUserRepository
    {
        /// <summary>
        /// Client for the remote user service. Each method makes exactly one awaited call through
        /// it before any mapping or reporting happens.
        /// </summary>
        private readonly SiIUserAsync userWcfClient;

        /// <summary>
        /// Receives the outcome of every call. Titles and summaries come from the string resources,
        /// and the last argument is always the log text built from that call.
        /// </summary>
        private readonly IMessageHandler messageHandler;

        /// <summary>
        /// Both arguments are stored without null checks, so a missing dependency only shows up as
        /// a NullReferenceException on the first call that uses it.
        /// </summary>
        public UserRepository(SiIUserAsync userWcfClient, IMessageHandler messageHandler)
        {
            this.userWcfClient = userWcfClient;
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// Sends the flag to the service and reports the outcome under the SetSavePasswordForSubmit
        /// resource title.
        /// </summary>
        public virtual async Task<SetSavePasswordForSubmitResult> SetSavePasswordForSubmitAsync(Guid sessionId, bool savePasswordForSubmit)
        {
            var wcfResult = await this.userWcfClient.SetSavePasswordForSubmitAsync(sessionId, savePasswordForSubmit);

            // The switch below reads Status from the mapped domain result rather than from the
            // service reply, so the mapping profile must translate the service result code into
            // SetSavePasswordForSubmitResultCode.
            var result = AutoMapperWrapper.Mapper.Map<SetSavePasswordForSubmitResult>(wcfResult);

            var logErrorMessage = new System.Text.StringBuilder();
            // The two AppendFormat calls add no separator between them. With the flag set to true,
            // the text begins "savePasswordForSubmit = True" and is followed directly by "result =
            // ", the result's ToString output and " | ".
            logErrorMessage.AppendFormat("savePasswordForSubmit = {0}", savePasswordForSubmit);
            logErrorMessage.AppendFormat("result = {0} | ", result);
            var message = logErrorMessage.ToString();

            // This switch has no default branch. A status outside the six listed values reaches no
            // handler, and the result is still returned unchanged.
            switch (result.Status)
            {
                case SetSavePasswordForSubmitResultCode.Failed:
                    // The Failed branch is the only one that passes a separate summary resource
                    // and an explicit LogType.Error along with the title.
                    await
                        this.messageHandler.HandleResultFailedAsync(
                            PortalClientResourceManager.SiEStringResource.SetSavePasswordForSubmitResultMessageErrorTitle,
                            PortalClientResourceManager.SiEStringResource.SetSavePasswordForSubmitResultMessageErrorSummary, true, true, LogType.Error, false, false, message);
                    break;
                case SetSavePasswordForSubmitResultCode.InsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(
                        PortalClientResourceManager.SiEStringResource.SetSavePasswordForSubmitResultMessageErrorTitle, false, false, message);
                    break;
                case SetSavePasswordForSubmitResultCode.InvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(PortalClientResourceManager.SiEStringResource.SetSavePasswordForSubmitResultMessageErrorTitle, false, message);
                    break;
                // This is the only handler call made without await, so the method moves straight
                // on to returning the result.
                case SetSavePasswordForSubmitResultCode.Successful:
                    this.messageHandler.HandleResultSuccessful(
                        PortalClientResourceManager.SiEStringResource.SetSavePasswordForSubmitResultMessageErrorTitle, message);
                    break;
                // UnknownSiError and UnknownError go to two different handler methods with
                // identical argument lists, so the distinction between the two codes must be kept
                // in the mapping.
                case SetSavePasswordForSubmitResultCode.UnknownSiError:
                    await this.messageHandler.HandleResultUnknownAsync(
                        PortalClientResourceManager.SiEStringResource.SetSavePasswordForSubmitResultMessageErrorTitle, true, false, false, message);
                    break;
                case SetSavePasswordForSubmitResultCode.UnknownError:
                    await this.messageHandler.HandleResultUnknownErrorAsync(PortalClientResourceManager.SiEStringResource.SetSavePasswordForSubmitResultMessageErrorTitle, true, false, false, message);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Same pattern as above, sending the chosen favourite receiver id and reporting under the
        /// SetLastSelectedFavoriteLab resources.
        /// </summary>
        public virtual async Task<SetLastSelectedFavoriteLabResult> SetLastSelectedFavoriteLabAsync(Guid sessionId, Guid lastSelectedFavoriteReceiverId)
        {
            var wcfResult = await this.userWcfClient.SetLastSelectedFavoriteLabAsync(sessionId, lastSelectedFavoriteReceiverId);

            var result = AutoMapperWrapper.Mapper.Map<SetLastSelectedFavoriteLabResult>(wcfResult);

            var logErrorMessage = new System.Text.StringBuilder();
            // Formatting a Guid with {0} uses its default hyphenated form, so the full receiver id
            // ends up in the log text.
            logErrorMessage.AppendFormat("lastSelectedFavoriteReceiverId = {0}", lastSelectedFavoriteReceiverId);
            logErrorMessage.AppendFormat("result = {0} | ", result);
            var message = logErrorMessage.ToString();

            // Covers the same six status values as the save-password method and also has no
            // default branch.
            switch (result.Status)
            {
                case SetLastSelectedFavoriteLabResultCode.Failed:
                    await
                        this.messageHandler.HandleResultFailedAsync(
                            PortalClientResourceManager.SiEStringResource.SetLastSelectedFavoriteLabResultMessageErrorTitle,
                            PortalClientResourceManager.SiEStringResource.SetLastSelectedFavoriteLabResultMessageErrorSummary, true, true, LogType.Error, false, false, message);
                    break;
                case SetLastSelectedFavoriteLabResultCode.InsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(
                        PortalClientResourceManager.SiEStringResource.SetLastSelectedFavoriteLabResultMessageErrorTitle, false, false, message);
                    break;
                case SetLastSelectedFavoriteLabResultCode.InvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(PortalClientResourceManager.SiEStringResource.SetLastSelectedFavoriteLabResultMessageErrorTitle, false, message);
                    break;
                case SetLastSelectedFavoriteLabResultCode.Successful:
                    this.messageHandler.HandleResultSuccessful(
                        PortalClientResourceManager.SiEStringResource.SetLastSelectedFavoriteLabResultMessageErrorTitle, message);
                    break;
                case SetLastSelectedFavoriteLabResultCode.UnknownSiError:
                    await this.messageHandler.HandleResultUnknownAsync(
                        PortalClientResourceManager.SiEStringResource.SetLastSelectedFavoriteLabResultMessageErrorTitle, true, false, false, message);
                    break;
                case SetLastSelectedFavoriteLabResultCode.UnknownError:
                    await this.messageHandler.HandleResultUnknownErrorAsync(PortalClientResourceManager.SiEStringResource.SetLastSelectedFavoriteLabResultMessageErrorTitle, true, false, false, message);
                    break;
            }

            return result;
        }

        /// <summary>
        /// The only method that maps in both directions: the domain User is converted to the
        /// service's update type before the call, and the reply is converted back afterwards.
        /// </summary>
        public virtual async Task<UpdateAccountResult> UpdateUserAccountAsync(Guid sessionId, User boUser)
        {
            // A User property missing from the mapping to wsUserForUpdate is not sent to the
            // service at all.
            wsUserForUpdate user = AutoMapperWrapper.Mapper.Map<wsUserForUpdate>(boUser); 

            var wcfResult = await this.userWcfClient.UpdateUserAccountAsync(sessionId, user);

            var result = AutoMapperWrapper.Mapper.Map<UpdateAccountResult>(wcfResult);

            var logErrorMessage = new System.Text.StringBuilder();
            // boUser is dereferenced here, after the remote update has already been sent, so a
            // null user fails at this point at the latest.
            logErrorMessage.AppendFormat("UserId = {0}", boUser.Uid);
            logErrorMessage.AppendFormat("result = {0} | ", result);
            var message = logErrorMessage.ToString();

            switch (result.Status)
            {
                case UpdateUserAccountResultCode.Failed:
                    // In this branch the update title resource is passed as both the title and the
                    // summary argument.
                    await
                        this.messageHandler.HandleResultFailedAsync(
                            PortalClientResourceManager.SiEStringResource.UpdateAccountResultMessageErrorTitle,
                            PortalClientResourceManager.SiEStringResource.UpdateAccountResultMessageErrorTitle, true, true, LogType.Error, false, false, message);
                    break;
                case UpdateUserAccountResultCode.InsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(
                        PortalClientResourceManager.SiEStringResource.UpdateAccountResultMessageErrorTitle, false, false, message);
                    break;
                case UpdateUserAccountResultCode.InvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(PortalClientResourceManager.SiEStringResource.UpdateAccountResultMessageErrorTitle, false, message);
                    break;
                case UpdateUserAccountResultCode.Successful:
                    this.messageHandler.HandleResultSuccessful(
                        PortalClientResourceManager.SiEStringResource.UpdateAccountResultMessageErrorTitle, message);
                    break;
                case UpdateUserAccountResultCode.UnknownSiError:
                    await this.messageHandler.HandleResultUnknownAsync(
                        PortalClientResourceManager.SiEStringResource.UpdateAccountResultMessageErrorTitle, true, false, false, message);
                    break;
                case UpdateUserAccountResultCode.UnknownError:
                    await this.messageHandler.HandleResultUnknownErrorAsync(PortalClientResourceManager.SiEStringResource.UpdateAccountResultMessageErrorTitle, true, false, false, message);
                    break;
                // This is the only switch in the class with a default branch. Any unlisted status
                // is reported the same way as UnknownSiError, through HandleResultUnknownAsync
                // with the same flags.
                default:
                    await this.messageHandler.HandleResultUnknownAsync(
                        PortalClientResourceManager.SiEStringResource.UpdateAccountResultMessageErrorTitle, true, false, false, message);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Needs only the session id, so the log text below contains nothing but the mapped result.
        /// </summary>
        public virtual async Task<GetUserDetailResult> GetUserDetailAsync(Guid sessionId)
        {
            var wcfResult = await this.userWcfClient.GetUserDetailAsync(sessionId);

            var result = AutoMapperWrapper.Mapper.Map<GetUserDetailResult>(wcfResult);

            var logErrorMessage = new System.Text.StringBuilder();
            logErrorMessage.AppendFormat("result = {0} | ", result);
            var message = logErrorMessage.ToString();

            // Switches on GetUserResultCode and, like the first two methods, has no default
            // branch.
            switch (result.Status)
            {
                case GetUserResultCode.Failed:
                    await
                        this.messageHandler.HandleResultFailedAsync(
                            PortalClientResourceManager.SiEStringResource.GetUserDetailResultMessageErrorTitle,
                            PortalClientResourceManager.SiEStringResource.GetUserDetailResultMessageErrorSummary, true, true, LogType.Error, false, false, message);
                    break;
                case GetUserResultCode.InsufficientPermission:
                    await this.messageHandler.HandleResultInsufficientPermissionAsync(
                        PortalClientResourceManager.SiEStringResource.GetUserDetailResultMessageErrorTitle, false, false, message);
                    break;
                case GetUserResultCode.InvalidSession:
                    await this.messageHandler.HandleResultInvalidSessionAsync(PortalClientResourceManager.SiEStringResource.GetUserDetailResultMessageErrorTitle, false, message);
                    break;
                case GetUserResultCode.Successful:
                    this.messageHandler.HandleResultSuccessful(
                        PortalClientResourceManager.SiEStringResource.GetUserDetailResultMessageErrorTitle, message);
                    break;
                case GetUserResultCode.UnknownSiError:
                    await this.messageHandler.HandleResultUnknownAsync(
                        PortalClientResourceManager.SiEStringResource.GetUserDetailResultMessageErrorTitle, true, false, false, message);
                    break;
                case GetUserResultCode.UnknownError:
                    await this.messageHandler.HandleResultUnknownErrorAsync(PortalClientResourceManager.SiEStringResource.GetUserDetailResultMessageErrorTitle, true, false, false, message);
                    break;
            }

            // The result is returned whatever its status, so callers should check Status before
            // relying on the rest of its contents.
            return result;
        }
    }
}
