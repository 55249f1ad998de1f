/*
 * Sends the client's authentication calls to a remote service. Each reply becomes a domain result,
 * and the outcome is reported through the injected message handler. Most methods await the
 * generated async client, map its reply to the domain result type with the shared AutoMapper
 * instance, and build a pipe-separated text of the inputs and the result. They then switch on the
 * mapped status to choose a handler call; GetDateTimeAsync and AddLogEntryAsync only write log
 * lines. CryptedUserLoginAsync instead posts to a REST endpoint through the base class helper,
 * branching on the HTTP status code and then on the body's status. The service client and message
 * handler are set once in the constructor and shared by every call, and the same handler is also
 * passed to the base class; the handler calls only report and leave the returned result as it is.
 */
namespace Evvovik.PortalClient.DataService.Repository
{
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;

    using Evvovik.DentalPortal.Server.WebService.SoapService;
    using Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.ParameterDefinitions;
    using Evvovik.PortalClient.DataService.Repository.Interface;
    using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
    using Evvovik.PortalClient.Domain;
    using Evvovik.PortalClient.Domain.Model.Enum;
    using Evvovik.PortalClient.Domain.Model.Results;
    using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
    using Evvovik.PortalClient.Domain.RuntimeData.Interface;

    /// <summary>
    /// The authentication repository.
    /// </summary>
    public class AuthenticationRepository : HttpBaseRepository, IAuthenticationRepository
    {
        /// <summary>
        /// Gets or sets the is user login allowed async func.
        /// </summary>
        public Func<UserLoginResult, Task<UserLoginResult>> CheckUserCredentialsAsync { get; set; }

        /// <summary>
        /// The authentication wcf client.
        /// </summary>
        private readonly SiIAuthenticationAsync authenticationWcfClient;

        /// <summary>
        /// The message handler.
        /// </summary>
        private readonly IMessageHandler messageHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticationRepository" /> class.
        /// </summary>
        /// <param name="authenticationWcfClient">
        /// The authentication wcf client.
        /// </param>
        /// <param name="messageHandler">
        /// The message handler.
        /// </param>
        public AuthenticationRepository(SiIAuthenticationAsync authenticationWcfClient, IMessageHandler messageHandler)
            : base(messageHandler)
        {
            // Set the authentication client
            this.authenticationWcfClient = authenticationWcfClient;

            // Set the message handler
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// The get date time async.
        /// </summary>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public virtual async Task<GetDateTimeResult> GetDateTimeAsync()
        {
            // Nothing here catches an exception from the remote call or from the mapping. An
            // exception from either faults the returned task before any status logging takes
            // place.
            var clientResult = await this.authenticationWcfClient.GetDateTimeAsync();

            // The mapper turns the service reply into the domain GetDateTimeResult. Only its
            // Status is read below, and the object is returned exactly as mapped.
            var result = AutoMapperWrapper.Mapper.Map<GetDateTimeResult>(clientResult);
            // The status only chooses a log level: Successful writes an info line, and Unknown,
            // Failed and UnknownError write warnings. A status outside these four cases writes
            // nothing, and no HandleResult method is called.
            switch (result.Status)
            {
                case GetDateTimeResultCode.Unknown:
                    this.messageHandler.LogWarn("Method: GetDateTime returns Unknown");
                    break;
                case GetDateTimeResultCode.Successful:
                    this.messageHandler.LogInfo("Method: GetDateTime returns successful");
                    break;
                case GetDateTimeResultCode.Failed:
                    this.messageHandler.LogWarn("Method: GetDateTime returns failed");
                    break;
                case GetDateTimeResultCode.UnknownError:
                    this.messageHandler.LogWarn("Method: GetDateTime returns UnknownError");
                    break;
            }

            // The result is returned whatever its status, so a Failed outcome reaches the caller
            // as a value to inspect, not as an exception.
            return result;
        }

        /// <summary>
        /// Portal login by device chat id async.
        /// </summary>
        /// <param name="webserviceVersion">
        /// The webservice version.
        /// </param>
        /// <param name="applicationName">
        /// The application name.
        /// </param>
        /// <param name="applicationVersion">
        /// The application version.
        /// </param>
        /// <param name="applicationId">
        /// The application id.
        /// </param>
        /// <param name="acType">
        /// The application client type.
        /// </param>
        /// <param name="processorId">
        /// The processor id.
        /// </param>
        /// <param name="systemHddSerialNumber">
        /// The system hdd serial number.
        /// </param>
        /// <param name="macAddress">
        /// The mac address.
        /// </param>
        /// <param name="acquisitionUnitName">
        /// The Acquisition Unit name via DeviceSelectionId
        /// </param>
        /// <param name="acquisitionUnitSerialNumber">
        /// The Acquisition Unit serial number via DeviceSelectionId
        /// </param>
        /// <param name="portalWcfClientAssemblyName">
        /// The portal wcf client assembly name.
        /// </param>
        /// <param name="portalWcfClientAssemblyVersion">
        /// The portal wcf client assembly version.
        /// </param>
        /// <param name="hwInfoVendor">
        /// The hw info vendor.
        /// </param>
        /// <param name="hwInfoName">
        /// The hw info name.
        /// </param>
        /// <param name="hwInfoIdentifyingNumber">
        /// The hw info identifying number.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public virtual async Task<WorkstationLoginResult> WorkstationLoginChatAsync(
            string webserviceVersion,
            string applicationName,
            string applicationVersion,
            string applicationId,
            string acType,
            string processorId,
            string systemHddSerialNumber,
            string macAddress,
            string acquisitionUnitName,
            string acquisitionUnitSerialNumber,
            string portalWcfClientAssemblyName,
            string portalWcfClientAssemblyVersion,
            string hwInfoVendor,
            string hwInfoName,
            string hwInfoVersion,
            string hwInfoIdentifyingNumber)
        {
            // The chat login and the portal-client login call the same remote operation with the
            // same sixteen string values. Only the final SessionType argument differs:
            // AConnectChat here, PortalClient in WorkstationLoginPortalClientAsync.
            var clientResult =
                await
                this.authenticationWcfClient.WorkstationLoginPortalAsync(
                    webserviceVersion, 
                    applicationName, 
                    applicationVersion, 
                    applicationId, 
                    acType, 
                    processorId, 
                    systemHddSerialNumber, 
                    macAddress, 
                    acquisitionUnitName, 
                    acquisitionUnitSerialNumber, 
                    portalWcfClientAssemblyName, 
                    portalWcfClientAssemblyVersion, 
                    hwInfoVendor, 
                    hwInfoName, 
                    hwInfoVersion, 
                    hwInfoIdentifyingNumber, 
                    Evvovik.DentalPortal.Server.Interface.SessionType.AConnectChat);

            // Mapping happens before the report text is built, so that text can include the mapped
            // result alongside the inputs.
            var result = AutoMapperWrapper.Mapper.Map<WorkstationLoginResult>(clientResult);

            // The builder collects every input as 'name = value | ' pairs, and that text is passed
            // to whichever handler call the status selects. For example, an applicationName of
            // Demo appends 'applicationName = Demo | '. AppendFormat writes a null argument as an
            // empty string, so a missing value appears as 'name =  | '.
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("webserviceVersion = {0} | ", webserviceVersion);
            stringBuilder.AppendFormat("applicationName = {0} | ", applicationName);
            stringBuilder.AppendFormat("applicationVersion = {0} | ", applicationVersion);
            stringBuilder.AppendFormat("applicationId = {0} | ", applicationId);
            stringBuilder.AppendFormat("acType = {0} | ", acType);
            stringBuilder.AppendFormat("processorId = {0} | ", processorId);
            stringBuilder.AppendFormat("systemHddSerialNumber, = {0} | ", systemHddSerialNumber);
            stringBuilder.AppendFormat("macAddress = {0} | ", macAddress);
            stringBuilder.AppendFormat("acquisitionUnitName = {0} | ", acquisitionUnitName);
            stringBuilder.AppendFormat("acquisitionUnitSerialNumber = {0} | ", acquisitionUnitSerialNumber);
            stringBuilder.AppendFormat("portalWcfClientAssemblyName = {0} | ", portalWcfClientAssemblyName);
            stringBuilder.AppendFormat("portalWcfClientAssemblyVersion = {0} | ", portalWcfClientAssemblyVersion);
            stringBuilder.AppendFormat("hwInfoVendor = {0} | ", hwInfoVendor);
            stringBuilder.AppendFormat("hwInfoName = {0} | ", hwInfoName);
            stringBuilder.AppendFormat("hwInfoVersion = {0} | ", hwInfoVersion);
            stringBuilder.AppendFormat("hwInfoIdentifyingNumber = {0} | ", hwInfoIdentifyingNumber);
            // The result is appended through its own string form, so what this pair shows depends
            // on the ToString of WorkstationLoginResult.
            stringBuilder.AppendFormat("result = {0} | ", result);

            // Each status below is reported under the WorkstationLoginChat resource with the built
            // text. The boolean arguments are fixed in this variant. The portal-client variant
            // instead forwards its caller's notifyUserOnNegativeResult into the first boolean
            // slot, and it passes true as the last boolean where this variant passes false.
            switch (result.Status)
            {
                // For UnknownError and Unknown the three booleans are true, true and false, in the
                // same order for both statuses.
                case WorkstationLoginResultCode.UnknownError:
                    await
                        this.messageHandler.HandleResultUnknownErrorAsync(
                            SiEStringResource.WorkstationLoginChat, 
                            true, 
                            true, 
                            false, 
                            stringBuilder.ToString());

                    break;
                case WorkstationLoginResultCode.Unknown:
                    await
                        this.messageHandler.HandleResultUnknownAsync(
                            SiEStringResource.WorkstationLoginChat, 
                            true, 
                            true, 
                            false, 
                            stringBuilder.ToString());
                    break;
                // Success takes only the resource and the text, so no flags apply to it.
                case WorkstationLoginResultCode.Successful:
                    this.messageHandler.HandleResultSuccessful(
                        SiEStringResource.WorkstationLoginChat, 
                        stringBuilder.ToString());

                    break;
                // Failed and HardwareMismatch use the same handler overload with identical flags
                // and LogType.Notification. Only the second string resource differs,
                // WorkstationLoginChatFailed versus WorkstationLoginHardwareMismatch, so the two
                // outcomes are told apart by that message alone.
                case WorkstationLoginResultCode.Failed:
                    await
                        this.messageHandler.HandleResultFailedAsync(
                            SiEStringResource.WorkstationLoginChat, 
                            SiEStringResource.WorkstationLoginChatFailed, 
                            true, 
                            true, 
                            LogType.Notification, 
                            true, 
                            false, 
                            stringBuilder.ToString());

                    break;
                case WorkstationLoginResultCode.HardwareMismatch:
                    await this.messageHandler.HandleResultFailedAsync(
                            SiEStringResource.WorkstationLoginChat, 
                            SiEStringResource.WorkstationLoginHardwareMismatch, 
                            true, 
                            true, 
                            LogType.Notification, 
                            true, 
                            false, 
                            stringBuilder.ToString());

                    break;

                // Any status not listed above skips reporting, and the mapped result is returned
                // unchanged.
                default:
                    break;
            }

            // The mapped result is returned for every status, including the negative ones reported
            // above.
            return result;
        }

        /// <summary>
        /// Portal login by device async.
        /// </summary>
        /// <param name="webserviceVersion">
        /// The webservice version.
        /// </param>
        /// <param name="applicationName">
        /// The application name.
        /// </param>
        /// <param name="applicationVersion">
        /// The application version.
        /// </param>
        /// <param name="applicationId">
        /// The application id.
        /// </param>
        /// <param name="acType">
        /// The application client type.
        /// </param>
        /// <param name="processorId">
        /// The processor id.
        /// </param>
        /// <param name="systemHddSerialNumber">
        /// The system hdd serial number.
        /// </param>
        /// <param name="macAddress">
        /// The mac address.
        /// </param>
        /// <param name="acquisitionUnitName">
        /// The Acquisition Unit name via DeviceSelectionId
        /// </param>
        /// <param name="acquisitionUnitSerialNumber">
        /// The Acquisition Unit serial number via DeviceSelectionId
        /// </param>
        /// <param name="portalWcfClientAssemblyName">
        /// The portal wcf client assembly name.
        /// </param>
        /// <param name="portalWcfClientAssemblyVersion">
        /// The portal wcf client assembly version.
        /// </param>
        /// <param name="hwInfoVendor">
        /// The hw info vendor.
        /// </param>
        /// <param name="hwInfoName">
        /// The hw info name.
        /// </param>
        /// <param name="hwInfoVersion">
        /// The hw info version.
        /// </param>
        /// <param name="hwInfoIdentifyingNumber">
        /// The hw info identifying number.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public virtual async Task<WorkstationLoginResult> WorkstationLoginPortalClientAsync(
            string webserviceVersion,
            string applicationName,
            string applicationVersion,
            string applicationId,
            string acType,
            string processorId,
            string systemHddSerialNumber,
            string macAddress,
            string acquisitionUnitName,
            string acquisitionUnitSerialNumber,
            string portalWcfClientAssemblyName,
            string portalWcfClientAssemblyVersion,
            string hwInfoVendor,
            string hwInfoName,
            string hwInfoVersion,
            string hwInfoIdentifyingNumber,
            bool notifyUserOnNegativeResult)
        {
            // This is the same remote operation as the chat login, tagged with
            // SessionType.PortalClient instead of AConnectChat.
            var clientResult =
                await
                this.authenticationWcfClient.WorkstationLoginPortalAsync(
                    webserviceVersion, 
                    applicationName, 
                    applicationVersion, 
                    applicationId, 
                    acType, 
                    processorId, 
                    systemHddSerialNumber, 
                    macAddress, 
                    acquisitionUnitName, 
                    acquisitionUnitSerialNumber, 
                    portalWcfClientAssemblyName, 
                    portalWcfClientAssemblyVersion, 
                    hwInfoVendor, 
                    hwInfoName, 
                    hwInfoVersion, 
                    hwInfoIdentifyingNumber, 
                    Evvovik.DentalPortal.Server.Interface.SessionType.PortalClient);

            var result = AutoMapperWrapper.Mapper.Map<WorkstationLoginResult>(clientResult);

            // The report text matches the chat variant field for field, including the mapped
            // result at the end.
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("webserviceVersion = {0} | ", webserviceVersion);
            stringBuilder.AppendFormat("applicationName = {0} | ", applicationName);
            stringBuilder.AppendFormat("applicationVersion = {0} | ", applicationVersion);
            stringBuilder.AppendFormat("applicationId = {0} | ", applicationId);
            stringBuilder.AppendFormat("acType = {0} | ", acType);
            stringBuilder.AppendFormat("processorId = {0} | ", processorId);
            stringBuilder.AppendFormat("systemHddSerialNumber, = {0} | ", systemHddSerialNumber);
            stringBuilder.AppendFormat("macAddress = {0} | ", macAddress);
            stringBuilder.AppendFormat("acquisitionUnitName = {0} | ", acquisitionUnitName);
            stringBuilder.AppendFormat("acquisitionUnitSerialNumber = {0} | ", acquisitionUnitSerialNumber);
            stringBuilder.AppendFormat("portalWcfClientAssemblyName = {0} | ", portalWcfClientAssemblyName);
            stringBuilder.AppendFormat("portalWcfClientAssemblyVersion = {0} | ", portalWcfClientAssemblyVersion);
            stringBuilder.AppendFormat("hwInfoVendor = {0} | ", hwInfoVendor);
            stringBuilder.AppendFormat("hwInfoName = {0} | ", hwInfoName);
            stringBuilder.AppendFormat("hwInfoVersion = {0} | ", hwInfoVersion);
            stringBuilder.AppendFormat("hwInfoIdentifyingNumber = {0} | ", hwInfoIdentifyingNumber);
            stringBuilder.AppendFormat("result = {0} | ", result);

            // Negative outcomes are reported under the WorkstationLogin resource.
            // notifyUserOnNegativeResult fills the first boolean of every negative-outcome call,
            // so passing false changes that argument for UnknownError, Unknown, Failed and
            // HardwareMismatch alike.
            switch (result.Status)
            {
                case WorkstationLoginResultCode.UnknownError:
                    await
                        this.messageHandler.HandleResultUnknownErrorAsync(
                            SiEStringResource.WorkstationLogin, 
                            notifyUserOnNegativeResult, 
                            true, 
                            true, 
                            stringBuilder.ToString());

                    break;
                case WorkstationLoginResultCode.Unknown:
                    await
                        this.messageHandler.HandleResultUnknownAsync(
                            SiEStringResource.WorkstationLogin, 
                            notifyUserOnNegativeResult, 
                            true, 
                            true, 
                            stringBuilder.ToString());
                    break;
                // The success path takes no flags, so notifyUserOnNegativeResult has no effect on
                // it.
                case WorkstationLoginResultCode.Successful:
                    this.messageHandler.HandleResultSuccessful(
                        SiEStringResource.WorkstationLogin, 
                        stringBuilder.ToString());

                    break;
                // Failed and HardwareMismatch differ only in the second resource,
                // WorkstationLoginFailed versus WorkstationLoginHardwareMismatch. Both pass true
                // as the last boolean, where the chat variant passes false.
                case WorkstationLoginResultCode.Failed:
                    await
                        this.messageHandler.HandleResultFailedAsync(
                            SiEStringResource.WorkstationLogin, 
                            SiEStringResource.WorkstationLoginFailed, 
                            notifyUserOnNegativeResult, 
                            true, 
                            LogType.Notification, 
                            true, 
                            true, 
                            stringBuilder.ToString());

                    break;
                case WorkstationLoginResultCode.HardwareMismatch:
                    await
                        this.messageHandler.HandleResultFailedAsync(
                            SiEStringResource.WorkstationLogin, 
                            SiEStringResource.WorkstationLoginHardwareMismatch, 
                            notifyUserOnNegativeResult, 
                            true, 
                            LogType.Notification, 
                            true, 
                            true, 
                            stringBuilder.ToString());

                    break;

                // Any other status is not reported and is returned as mapped.
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// The workstation logout async.
        /// </summary>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public virtual async Task<WorkstationLogoutResult> WorkstationLogoutAsync(Guid sessionId)
        {
            // Only the session id is sent to the service for the logout.
            var clientResult = await this.authenticationWcfClient.WorkstationLogoutAsync(sessionId);

            var result = AutoMapperWrapper.Mapper.Map<WorkstationLogoutResult>(clientResult);

            var stringBuilder = new StringBuilder();
            // The report text starts with a fixed 'no parameters | ' followed by the result, so
            // the session id never appears in this method's handler output.
            stringBuilder.AppendFormat("no parameters | ");
            stringBuilder.AppendFormat("result = {0} | ", result);

            // Unknown and UnknownError are reported with the flags true, false and false; success
            // passes only the resource and text.
            switch (result.Status)
            {
                case WorkstationLogoutResultCode.UnknownError:
                    await
                        this.messageHandler.HandleResultUnknownErrorAsync(
                            SiEStringResource.WorkstationLogout, 
                            true, 
                            false, 
                            false, 
                            stringBuilder.ToString());

                    break;
                case WorkstationLogoutResultCode.Unknown:
                    await
                        this.messageHandler.HandleResultUnknownAsync(
                            SiEStringResource.WorkstationLogout,
                            true,
                            false,
                            false,
                            stringBuilder.ToString());
                    break;
                case WorkstationLogoutResultCode.Successful:
                    this.messageHandler.HandleResultSuccessful(
                        SiEStringResource.WorkstationLogout,
                        stringBuilder.ToString());

                    break;
                case WorkstationLogoutResultCode.Failed:
                    // Unlike the workstation logins, Failed uses the shorter handler overload.
                    // That overload takes no message resource, is given LogType.Warning, and
                    // receives false for every boolean.
                    await
                        this.messageHandler.HandleResultFailedAsync(
                            SiEStringResource.WorkstationLogout,
                            false,
                            LogType.Warning,
                            false,
                            false,
                            stringBuilder.ToString());

                    break;

                default:
                    break;
            }

            // The mapped logout result is returned for every status.
            return result;
        }

        /// <summary>
        /// The user login async.
        /// </summary>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="baseAddress">
        /// The base address.
        /// </param>
        /// <param name="username">
        /// The username.
        /// </param>
        /// <param name="cryptedPassword">
        /// The crypted password.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public virtual async Task<UserLoginResult> CryptedUserLoginAsync(
            Guid sessionId,
            string baseAddress,
            string username,
            string cryptedPassword)
        {
            // The REST parameter object carries the session id, the username and the password
            // value exactly as the caller supplied it; nothing here transforms that value.
            var p = new AuthenticationParameters { SessionId = sessionId, Username = username, CryptedPassword = cryptedPassword };

            // The URL is formed by plain concatenation, so baseAddress must end with a separator.
            // A base ending in 'api/' gives 'api/Authentication/CryptedUserLogin', while one
            // ending in 'api' gives 'apiAuthentication/CryptedUserLogin'. postContentAsync comes
            // from the base class.
            var response = await this.postContentAsync(baseAddress + "Authentication/CryptedUserLogin", p);

            // This Unknown default is what the caller receives when the response has no content.
            var result = new UserLoginResult { Status = UserLoginResultCode.Unknown };
            // A response with content goes through the status switches below. One without content
            // is reported in the else branch as a failed request or a failed response.
            if (response.Content != null)
            {
                // The body is read as the service's REST UserLoginResult model whatever the HTTP
                // status. The 401 and 500 branches below depend on the body status, so error
                // responses are read the same way as successful ones.
                var restContent = await response.Content.ReadAsAsync<Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.UserLoginResult>();
                // Mapping happens before the null check; a null mapped result keeps the Unknown
                // default.
                result = AutoMapperWrapper.Mapper.Map<UserLoginResult>(restContent) ?? result;

                // When the body reads as null, the method ends here without any handler call, so
                // nothing is logged or shown for this response.
                if (restContent == null)
                {
                    return result;
                }

                // The report carries the username, a fixed '***' in place of the password value,
                // and the mapped result. The session id is not included.
                var stringBuilder = new StringBuilder();
                stringBuilder.AppendFormat("username = {0} | ", username);
                stringBuilder.AppendFormat("cryptedPassword = {0} | ", "***");
                stringBuilder.AppendFormat("result = {0} | ", result);

                // Reporting depends on both the HTTP status and the body status, and only the
                // listed pairs produce a handler call. For example, HTTP 200 with body status
                // InvalidUser matches no inner case, and HTTP 403 matches no outer case. Either
                // way the mapped result is returned without any report.
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        switch (result.Status)
                        {
                            case UserLoginResultCode.Successful:
                                {
                                    // Success is reported before the optional delegate runs, so
                                    // the handler always sees the server's success and not any
                                    // replacement.
                                    this.messageHandler.HandleResultSuccessful(
                                        SiEStringResource.UserLogin,
                                        stringBuilder.ToString());

                                    // When the delegate is set, whatever it returns replaces the
                                    // result, and that replacement is never passed to the handler.
                                    // When the delegate is null, the mapped success result is
                                    // returned as is.
                                    if (this.CheckUserCredentialsAsync != null)
                                    {
                                        result = await this.CheckUserCredentialsAsync(result);
                                    }

                                    break;
                                }

                            // Suspended, PasswordChangeRequired and PasswordExpired arrive with
                            // HTTP 200 and are reported as messages. All three use identical flags
                            // and LogType.Info and differ only in the message resource.
                            case UserLoginResultCode.Suspended:
                                {
                                    await
                                        this.messageHandler.HandleResultMessageAsync(
                                            SiEStringResource.UserLogin,
                                            SiEStringResource.UserLoginSuspended,
                                            true, 
                                            false, 
                                            LogType.Info, 
                                            false, 
                                            false, 
                                            false,
                                            stringBuilder.ToString());

                                    break;
                                }

                            case UserLoginResultCode.PasswordChangeRequired:
                                {
                                    await
                                        this.messageHandler.HandleResultMessageAsync(
                                            SiEStringResource.UserLogin,
                                            SiEStringResource.UserLoginPasswordChangeRequired,
                                            true, 
                                            false, 
                                            LogType.Info, 
                                            false, 
                                            false, 
                                            false,
                                            stringBuilder.ToString());

                                    break;
                                }

                            case UserLoginResultCode.PasswordExpired:
                                {
                                    await
                                        this.messageHandler.HandleResultMessageAsync(
                                            SiEStringResource.UserLogin,
                                            SiEStringResource.UserLoginPasswordExpired,
                                            true, 
                                            false, 
                                            LogType.Info, 
                                            false, 
                                            false, 
                                            false,
                                            stringBuilder.ToString());

                                    break;
                                }
                        }

                        break;

                    // Under HTTP 500, UnknownError and Unknown go to their dedicated handlers. The
                    // other server-side statuses each get their own message resource with
                    // LogType.Info, and any remaining body status is not reported.
                    case HttpStatusCode.InternalServerError:
                        switch (result.Status)
                        {
                            // UnknownError and Unknown both use the flags true, false and false,
                            // matching the logout and culture methods.
                            case UserLoginResultCode.UnknownError:
                                {
                                    await
                                        this.messageHandler.HandleResultUnknownErrorAsync(
                                            SiEStringResource.UserLogin,
                                            true, 
                                            false, 
                                            false, 
                                            stringBuilder.ToString());

                                    break;
                                }

                            case UserLoginResultCode.Unknown:
                                {

                                    await
                                        this.messageHandler.HandleResultUnknownAsync(
                                            SiEStringResource.UserLogin,
                                            true,
                                            false,
                                            false,
                                            stringBuilder.ToString());

                                    break;
                                }

                            // GeneralError, DatabaseVersionCheckFailed, LicenseCheckFailed and
                            // MaintenanceMode share identical flags. Only the resource passed as
                            // the second argument changes, from ServerGeneralError to
                            // MaintenanceMode.
                            case UserLoginResultCode.GeneralError:
                                {
                                    await
                                        this.messageHandler.HandleResultMessageAsync(
                                            SiEStringResource.UserLogin,
                                            SiEStringResource.ServerGeneralError,
                                            true, 
                                            false, 
                                            LogType.Info, 
                                            false, 
                                            false, 
                                            false,
                                            stringBuilder.ToString());

                                    break;
                                }

                            case UserLoginResultCode.DatabaseVersionCheckFailed:
                                {
                                    await
                                        this.messageHandler.HandleResultMessageAsync(
                                            SiEStringResource.UserLogin,
                                            SiEStringResource.ServerDatabaseVersionCheckFailed,
                                            true, 
                                            false, 
                                            LogType.Info, 
                                            false, 
                                            false, 
                                            false,
                                            stringBuilder.ToString());

                                    break;
                                }

                            case UserLoginResultCode.LicenseCheckFailed:
                                {
                                    await
                                        this.messageHandler.HandleResultMessageAsync(
                                            SiEStringResource.UserLogin,
                                            SiEStringResource.ServerLicenseCheckFailed,
                                            true, 
                                            false, 
                                            LogType.Info, 
                                            false, 
                                            false, 
                                            false,
                                            stringBuilder.ToString());

                                    break;
                                }

                            case UserLoginResultCode.MaintenanceMode:
                                {
                                    await
                                        this.messageHandler.HandleResultMessageAsync(
                                            SiEStringResource.UserLogin,
                                            SiEStringResource.MaintenanceMode,
                                            true, 
                                            false, 
                                            LogType.Info, 
                                            false, 
                                            false, 
                                            false,
                                            stringBuilder.ToString());

                                    break;
                                }
                        }

                        break;
                    // Under HTTP 401, InvalidUser, UserDisabled and Unauthorized are reported as
                    // messages with identical flags, while InvalidSession goes to the dedicated
                    // invalid-session handler.
                    case HttpStatusCode.Unauthorized:
                        switch (result.Status)
                        {
                            case UserLoginResultCode.InvalidUser:
                                {
                                    await
                                        this.messageHandler.HandleResultMessageAsync(
                                            SiEStringResource.UserLogin,
                                            SiEStringResource.StringResourceUserLoginInvalidUser,
                                            true, 
                                            false,
                                            LogType.Info, 
                                            false, 
                                            false, 
                                            false,
                                            stringBuilder.ToString());

                                    break;
                                }

                            case UserLoginResultCode.UserDisabled:
                                {
                                    await
                                        this.messageHandler.HandleResultMessageAsync(
                                            SiEStringResource.UserLogin,
                                            SiEStringResource.UserLoginUserDisabled,
                                            true, 
                                            false,
                                            LogType.Info, 
                                            false, 
                                            false, 
                                            false,
                                            stringBuilder.ToString());

                                    break;
                                }

                            // An Unauthorized body status under HTTP 401 uses
                            // StringResourceResultUnauthorized with the same Info-level flags as
                            // the other two 401 message cases.
                            case UserLoginResultCode.Unauthorized:
                                {
                                    await
                                        this.messageHandler.HandleResultMessageAsync(
                                            SiEStringResource.UserLogin,
                                            SiEStringResource.StringResourceResultUnauthorized,
                                            true,
                                            false,
                                            LogType.Info,
                                            false,
                                            false,
                                            false,
                                            stringBuilder.ToString());
                                        
                                    break;
                                }

                            case UserLoginResultCode.InvalidSession:
                                {
                                    // The invalid-session handler receives false as its only flag,
                                    // the same value SetSessionCultureAsync passes.
                                    await
                                        this.messageHandler.HandleResultInvalidSessionAsync(
                                            SiEStringResource.UserLogin,
                                            false,
                                            stringBuilder.ToString());

                                    break;
                                }
                        }

                        break;
                }
            }
            else
            {
                // With no content, the numeric status is turned into text and its first digit is
                // tested. For example, 404 becomes '404' and is reported as ServerRequestFailed,
                // while 500 or 302 is reported as ServerResponseFailed. The report text in this
                // branch is only the reason phrase.
                if (((int)response.StatusCode).ToString().StartsWith("4"))
                {
                    await
                        this.messageHandler.HandleResultFailedAsync(
                            SiEStringResource.UserLogin,
                            SiEStringResource.ServerRequestFailed,
                            true,
                            true,
                            LogType.Warning,
                            true,
                            true,
                            "reasonPhrase: " + response.ReasonPhrase);
                }
                else
                {
                    // Both no-content branches pass the same flags with LogType.Warning and differ
                    // only in the message resource.
                    await
                        this.messageHandler.HandleResultFailedAsync(
                            SiEStringResource.UserLogin,
                            SiEStringResource.ServerResponseFailed,
                            true,
                            true,
                            LogType.Warning,
                            true,
                            true,
                            "reasonPhrase: " + response.ReasonPhrase);
                }
            }

            // Without content this returns the Unknown default; otherwise it returns the mapped
            // result or the delegate's replacement.
            return result;
        }

        /// <summary>
        /// The user logout async.
        /// </summary>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public virtual async Task<UserLogoutResult> UserLogoutAsync(Guid sessionId)
        {
            // This follows the WorkstationLogoutAsync pattern for the user session. The session id
            // is sent but left out of the report text.
            var clientResult = await this.authenticationWcfClient.UserLogoutAsync(sessionId);

            var result = AutoMapperWrapper.Mapper.Map<UserLogoutResult>(clientResult);

            var stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("no parameters | ");
            stringBuilder.AppendFormat("result = {0} | ", result);

            // The statuses map to handler calls exactly as in WorkstationLogoutAsync, with
            // UserLogout as the resource.
            switch (result.Status)
            {
                case UserLogoutResultCode.UnknownError:
                    await
                        this.messageHandler.HandleResultUnknownErrorAsync(
                            SiEStringResource.UserLogout, 
                            true, 
                            false, 
                            false, 
                            stringBuilder.ToString());

                    break;
                case UserLogoutResultCode.Unknown:
                    await
                        this.messageHandler.HandleResultUnknownAsync(
                            SiEStringResource.UserLogout,
                            true,
                            false,
                            false,
                            stringBuilder.ToString());
                    break;
                case UserLogoutResultCode.Successful:
                    this.messageHandler.HandleResultSuccessful(
                        SiEStringResource.UserLogout,
                        stringBuilder.ToString());

                    break;
                // Failed uses the short overload with LogType.Warning and false for every boolean,
                // as the workstation logout does.
                case UserLogoutResultCode.Failed:
                    await
                        this.messageHandler.HandleResultFailedAsync(
                            SiEStringResource.UserLogout,
                            false,
                            LogType.Warning,
                            false,
                            false,
                            stringBuilder.ToString());

                    break;

                default:
                    break;
            }

            // The mapped logout result is returned whatever its status.
            return result;
        }

        /// <summary>
        /// The set session culture async.
        /// </summary>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="cultureCode">
        /// The culture code.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public virtual async Task<SetSessionCultureResult> SetSessionCultureAsync(Guid sessionId, string cultureCode)
        {
            // The culture code is forwarded without any check here, and the status of the mapped
            // reply decides what is reported.
            var clientResult = await this.authenticationWcfClient.SetSessionCultureAsync(sessionId, cultureCode);

            var result = AutoMapperWrapper.Mapper.Map<SetSessionCultureResult>(clientResult);

            var stringBuilder = new StringBuilder();
            // Only cultureCode and the result appear in the report; the session id is left out.
            stringBuilder.AppendFormat("cultureCode = {0} | ", cultureCode);
            stringBuilder.AppendFormat("result = {0} | ", result);

            switch (result.Status)
            {
                case SetSessionCultureResultCode.UnknownError:
                    await
                        this.messageHandler.HandleResultUnknownErrorAsync(
                            SiEStringResource.SetSessionCulture,
                            true, 
                            false, 
                            false, 
                            stringBuilder.ToString());

                    break;
                case SetSessionCultureResultCode.Unknown:
                    await
                        this.messageHandler.HandleResultUnknownAsync(
                            SiEStringResource.SetSessionCulture,
                            true,
                            false,
                            false,
                            stringBuilder.ToString());
                    break;
                case SetSessionCultureResultCode.Successful:
                    this.messageHandler.HandleResultSuccessful(
                        SiEStringResource.SetSessionCulture,
                        stringBuilder.ToString());

                    break;
                // A failed culture change is reported with the
                // StringResourceSetSessionCultureFailed message, LogType.Warning, true for the
                // first two booleans and false for the last two.
                case SetSessionCultureResultCode.Failed:
                    await
                        this.messageHandler.HandleResultFailedAsync(
                            SiEStringResource.SetSessionCulture,
                            SiEStringResource.StringResourceSetSessionCultureFailed,
                            true,
                            true,
                            LogType.Warning,
                            false,
                            false,
                            stringBuilder.ToString());

                    break;
                // InvalidSession has its own case here, while the two logout switches have no such
                // case.
                case SetSessionCultureResultCode.InvalidSession:
                    await
                        this.messageHandler.HandleResultInvalidSessionAsync(
                            SiEStringResource.SetSessionCulture,
                            false,
                            stringBuilder.ToString());

                    break;

                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// The add log entry async.
        /// </summary>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="logType">
        /// The log type.
        /// </param>
        /// <param name="code">
        /// The code.
        /// </param>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="dataFormat">
        /// The data format.
        /// </param>
        /// <param name="timestamp">
        /// The timestamp.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public virtual async Task<AddLogEntryResult> AddLogEntryAsync(
            Guid sessionId,
            LogType logType,
            string code,
            string message,
            string data,
            string dataFormat,
            DateTime timestamp)
        {
            // The domain LogType is converted to the service's wsLogType through the shared mapper
            // inside the argument list, so the conversion runs before the remote call. The other
            // values pass through unchanged.
            var clientResult =
                await
                this.authenticationWcfClient.AddLogEntryAsync(
                    sessionId, 
                    AutoMapperWrapper.Mapper.Map<Evvovik.DentalPortal.Server.Interface.wsLogType>(logType), 
                    code, 
                    message, 
                    data, 
                    dataFormat, 
                    timestamp);

            var result = AutoMapperWrapper.Mapper.Map<AddLogEntryResult>(clientResult);

            // The message and data strings are copied verbatim into the log text, so a large data
            // value produces an equally large log line.
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("logType = {0} | ", logType);
            stringBuilder.AppendFormat("code = {0} | ", code);
            stringBuilder.AppendFormat("message = {0} | ", message);
            stringBuilder.AppendFormat("data = {0} | ", data);
            stringBuilder.AppendFormat("dataFormat = {0} | ", dataFormat);
            stringBuilder.AppendFormat("timestamp = {0} | ", timestamp);
            stringBuilder.AppendFormat("result = {0} | ", result);

            // This method only writes log lines and never calls a HandleResult method. Successful
            // logs at info, the other four listed statuses log at warn, and an unlisted status
            // writes nothing.
            switch (result.Status)
            {
                case AddLogEntryResultCode.UnknownError:
                    // Concatenating the builder appends its current text after the fixed prefix,
                    // giving for example 'Method: AddLogEntry returns UnknownError | logType = ...
                    // | '.
                    this.messageHandler.LogWarn("Method: AddLogEntry returns UnknownError | " + stringBuilder);
                    break;
                case AddLogEntryResultCode.Unknown:
                    this.messageHandler.LogWarn("Method: AddLogEntry returns Unknown | " + stringBuilder);
                    break;
                case AddLogEntryResultCode.Successful:
                    this.messageHandler.LogInfo("Method: AddLogEntry returns successful | " + stringBuilder);
                    break;
                case AddLogEntryResultCode.Failed:
                    this.messageHandler.LogWarn("Method: AddLogEntry returns failed | " + stringBuilder);
                    break;
                case AddLogEntryResultCode.InvalidSession:
                    this.messageHandler.LogWarn("Method: AddLogEntry returns InvalidSession | " + stringBuilder);
                    break;
            }

            // The mapped result is returned whatever was logged, so the caller decides how to
            // react to a failed log entry.
            return result;
        }
    }
}
