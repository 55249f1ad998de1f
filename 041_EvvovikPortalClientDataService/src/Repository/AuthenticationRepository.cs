/*
 * Wraps the authentication operations of the dental portal server behind the client-side result
 * types. Most methods await the injected async service client, map its reply through
 * AutoMapperWrapper into a domain result, build a " | "-separated log string from the arguments
 * and the mapped result, then pick one IMessageHandler call from the result's Status before
 * returning it. CryptedUserLoginAsync instead posts to a REST endpoint through the base class and
 * branches first on the HTTP status code, then on the login status. It can also hand a successful
 * login to the optional CheckUserCredentialsAsync hook. Exceptions from the service, the HTTP call
 * or the mapping propagate unchanged to the caller.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.DataService.Repository.Interface;
using System.Net.Http;
using Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.ParameterDefinitions;

namespace Evvovik.PortalClient.DataService.Repository
{
    /// <summary>
    /// Inherits from HttpBaseRepository only for the REST post used by CryptedUserLoginAsync. Every
    /// other operation goes through the injected service client.
    /// </summary>
    public class AuthenticationRepository : HttpBaseRepository, IAuthenticationRepository
    {
        #region Private fields

        /// <summary>
        /// Service client used by every method except CryptedUserLoginAsync; it is set once in the
        /// constructor and only read afterwards.
        /// </summary>
        private readonly SiIAuthenticationAsync authenticationWcfClient;

        /// <summary>
        /// Same handler instance that is passed to the base constructor, so log output and user
        /// notifications from both layers go to one place.
        /// </summary>
        private readonly IMessageHandler messageHandler;

        #endregion

        #region Construction

        /// <summary>
        /// Neither argument is checked here.
        /// </summary>
        public AuthenticationRepository(SiIAuthenticationAsync authenticationWcfClient, IMessageHandler messageHandler) : base(messageHandler)
        {
            this.authenticationWcfClient = authenticationWcfClient;
            this.messageHandler = messageHandler;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Optional post-login hook that CryptedUserLoginAsync reads at call time. It is awaited
        /// only when the HTTP status is OK and the login status is UserAuthenticationSuccessful.
        /// Whatever it returns replaces the result handed back to the caller. When it is null, the
        /// mapped result is returned unchanged.
        /// </summary>
        public Func<UserLoginResult, Task<UserLoginResult>> CheckUserCredentialsAsync { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Only writes to the log and never raises a user notification. A status outside the four
        /// tested values produces no log line at all.
        /// </summary>
        public virtual async Task<GetDateTimeResult> GetDateTimeAsync()
        {
            try
            {
                var wcfResult = await authenticationWcfClient.GetDateTimeAsync();
                var result = AutoMapperWrapper.Mapper.Map<GetDateTimeResult>(wcfResult);

                // Each branch tests a distinct status value, so at most one log line is written
                // per call.
                if (result.Status == GetDateTimeResultCode.unknownError)
                    messageHandler.LogWarn("Method: GetDateTime returns UnknownError");
                else if (result.Status == GetDateTimeResultCode.unknown)
                    messageHandler.LogWarn("Method: GetDateTime returns Unknown");
                else if (result.Status == GetDateTimeResultCode.GetDateTimeSuccessful)
                    messageHandler.LogInfo("Method: GetDateTime returns successful");
                else if (result.Status == GetDateTimeResultCode.GetDateTimeFailed)
                    messageHandler.LogWarn("Method: GetDateTime returns failed");

                return result;
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace, so callers see the service or
                // mapping exception exactly as raised.
                throw;
            }
        }

        /// <summary>
        /// Sends the sixteen descriptive strings unchanged and tags the session as Chat. Unlike
        /// WorkstationLoginPortalClientAsync, every handler flag is fixed here rather than taken
        /// from the caller. The handler calls use the Chat resource key, but the version-mismatch
        /// branch reuses the Portal mismatch text.
        /// </summary>
        public virtual async Task<WorkstationLoginResult> WorkstationLoginChatAsync(string webserviceVersion, string applicationName, string applicationVersion, string applicationId, string acType,
            string processorId, string systemHddSerialNumber, string macAddress, string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalWcfClientAssemblyName,
            string portalWcfClientAssemblyVersion, string hwInfoVendor, string hwInfoName, string hwInfoVersion, string hwInfoIdentifyingNumber)
        {
            try
            {
                // Same remote operation as the portal-client login; the only argument that differs
                // is the trailing SessionType.
                var wcfResult = await authenticationWcfClient.WorkstationLoginPortalAsync(webserviceVersion, applicationName, applicationVersion, applicationId, acType,
                    processorId, systemHddSerialNumber, macAddress, acquisitionUnitName, acquisitionUnitSerialNumber, portalWcfClientAssemblyName,
                    portalWcfClientAssemblyVersion, hwInfoVendor, hwInfoName, hwInfoVersion, hwInfoIdentifyingNumber, Evvovik.DentalPortal.Server.Interface.SessionType.Chat);
                var result = AutoMapperWrapper.Mapper.Map<WorkstationLoginResult>(wcfResult);

                // The log text is assembled after the call so that it can end with the mapped
                // result, which is rendered through its ToString. With webserviceVersion "2" and
                // applicationName "A", it starts "webserviceVersion = 2 | applicationName = A | ".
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

                var logMessage = stringBuilder.ToString();

                // WrongWebserviceVersion is routed to the failed handler with the version-mismatch
                // text. Status values not listed here fall through with no log entry and no
                // message.
                if (result.Status == WorkstationLoginResultCode.unknownError)
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Wcf_WorkstationLoginChat, true, true, false, logMessage);
                else if (result.Status == WorkstationLoginResultCode.unknown)
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.Wcf_WorkstationLoginChat, true, true, false, logMessage);
                else if (result.Status == WorkstationLoginResultCode.WorkstationLoginSuccessful)
                    messageHandler.HandleResultSuccessful(SiEStringResource.Wcf_WorkstationLoginChat, logMessage);
                else if (result.Status == WorkstationLoginResultCode.WorkstationLoginFailed)
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Wcf_WorkstationLoginChat, SiEStringResource.Wcf_WorkstationLoginChat_ResultCode_Failed,
                        true, true, LogType.Warn, true, false, logMessage);
                else if (result.Status == WorkstationLoginResultCode.WrongWebserviceVersion)
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Wcf_WorkstationLoginChat, SiEStringResource.Wcf_WorkstationLoginPortal_ResultCode_FailedVersionMismatch,
                        true, true, LogType.Warn, true, false, logMessage);

                // The result is returned whatever its status, so callers must inspect Status
                // themselves.
                return result;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// This WorkstationLogin is called by the PortalClient
        /// </summary>
        public virtual async Task<WorkstationLoginResult> WorkstationLoginPortalClientAsync(string webserviceVersion, string applicationName, string applicationVersion,
            string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress, string acquisitionUnitName, string acquisitionUnitSerialNumber,
            string portalWcfClientAssemblyName, string portalWcfClientAssemblyVersion, string hwInfoVendor, string hwInfoName, string hwInfoVersion, string hwInfoIdentifyingNumber,
            bool notifyUserOnNegativeResult)
        {
            // notifyUserOnNegativeResult replaces the fixed first flag of the Chat variant in all
            // four negative branches, so a caller can run the login without prompting the user.
            // The success branch does not use it.
            try
            {
                // Identical call to the Chat login except that the session is tagged PortalClient.
                var wcfResult = await authenticationWcfClient.WorkstationLoginPortalAsync(webserviceVersion, applicationName, applicationVersion, applicationId, acType,
                    processorId, systemHddSerialNumber, macAddress, acquisitionUnitName, acquisitionUnitSerialNumber, portalWcfClientAssemblyName,
                    portalWcfClientAssemblyVersion, hwInfoVendor, hwInfoName, hwInfoVersion, hwInfoIdentifyingNumber, Evvovik.DentalPortal.Server.Interface.SessionType.PortalClient);
                var result = AutoMapperWrapper.Mapper.Map<WorkstationLoginResult>(wcfResult);

                // Same field order and separator as the Chat login log, so entries from both paths
                // line up.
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

                var logMessage = stringBuilder.ToString();

                // Compared with the Chat dispatch, the later boolean flags passed are true instead
                // of false, and the resource keys are the Portal ones.
                if (result.Status == WorkstationLoginResultCode.unknownError)
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Wcf_WorkstationLoginPortal, notifyUserOnNegativeResult, true, true, logMessage);
                else if (result.Status == WorkstationLoginResultCode.unknown)
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.Wcf_WorkstationLoginPortal, notifyUserOnNegativeResult, true, true, logMessage);
                else if (result.Status == WorkstationLoginResultCode.WorkstationLoginSuccessful)
                    messageHandler.HandleResultSuccessful(SiEStringResource.Wcf_WorkstationLoginPortal, logMessage);
                else if (result.Status == WorkstationLoginResultCode.WorkstationLoginFailed)
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Wcf_WorkstationLoginPortal, SiEStringResource.Wcf_WorkstationLoginPortal_ResultCode_Failed,
                        notifyUserOnNegativeResult, true, LogType.Warn, true, true, logMessage);
                else if (result.Status == WorkstationLoginResultCode.WrongWebserviceVersion)
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Wcf_WorkstationLoginPortal, SiEStringResource.Wcf_WorkstationLoginPortal_ResultCode_FailedVersionMismatch,
                        notifyUserOnNegativeResult, true, LogType.Warn, true, true, logMessage);

                return result;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// The session id goes to the service but is not written to the log; the message holds only
        /// the mapped result.
        /// </summary>
        public virtual async Task<WorkstationLogoutResult> WorkstationLogoutAsync(Guid sessionId)
        {
            try
            {
                var wcfResult = await authenticationWcfClient.WorkstationLogoutAsync(sessionId);
                var result = AutoMapperWrapper.Mapper.Map<WorkstationLogoutResult>(wcfResult);

                var logMessage = string.Format("no parameters | result = {0} | ", result);

                // The failed branch uses the shorter handler overload with no separate result-code
                // text and logs at Error level. Unlisted statuses are ignored.
                if (result.Status == WorkstationLogoutResultCode.unknownError)
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Wcf_WorkstationLogout, true, false, false, logMessage);
                else if (result.Status == WorkstationLogoutResultCode.unknown)
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.Wcf_WorkstationLogout, true, false, false, logMessage);
                else if (result.Status == WorkstationLogoutResultCode.WorkstationLogoutSuccessful)
                    messageHandler.HandleResultSuccessful(SiEStringResource.Wcf_WorkstationLogout, logMessage);
                else if (result.Status == WorkstationLogoutResultCode.WorkstationLogoutFailed)
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Wcf_WorkstationLogout, false, LogType.Error, false, false, logMessage);

                // Returned for every status, including failures.
                return result;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Posts the already-encrypted password to the REST API instead of the service client.
        /// Cancellation is checked before the request, after the response and after
        /// deserialization. A cancellation at any of these points yields a fresh Unknown result
        /// with no log entry. Once the message handlers or the credentials hook start running, the
        /// token is not checked again.
        /// </summary>
        public virtual async Task<UserLoginResult> CryptedUserLoginAsync(Guid sessionId, string baseAddress, string username, string cryptedPassword, CancellationToken ct = default)
        {
            // Cancellation is checked here before any request is made.
            if (ct.IsCancellationRequested)
                return new UserLoginResult() { Status = UserLoginResultCode.unknown };

            try
            {
                // The password is forwarded exactly as given; this method neither encrypts nor
                // inspects it.
                var parameters = new AuthenticationParameters()
                {
                    SessionId = sessionId,
                    Username = username,
                    CryptedPassword = cryptedPassword
                };

                // The URL is plain string concatenation, so baseAddress must end with a slash.
                // "api/" gives "api/Authentication/CryptedUserLogin", while "api" would give
                // "apiAuthentication/CryptedUserLogin".
                var response = await postContentAsync($"{baseAddress}Authentication/CryptedUserLogin", parameters, ct);

                // Default returned when the body maps to null or when no body arrived at all.
                var result = new UserLoginResult() { Status = UserLoginResultCode.unknown };

                // Second cancellation point, after the network round trip but before the body is
                // read.
                if (ct.IsCancellationRequested)
                    return new UserLoginResult() { Status = UserLoginResultCode.unknown };

                // A response with content is interpreted as a login result. A response without
                // content is treated as a connectivity problem in the else branch.
                if (!(response.Content is null))
                {
                    // The body is read for any HTTP status, because the branches below combine the
                    // HTTP code with the status carried in the body.
                    var userLoginResult = await response.Content.ReadAsAsync<Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.UserLoginResult>();
                    // The ?? keeps the Unknown default if the mapper yields null, so result is
                    // never null from here on.
                    result = AutoMapperWrapper.Mapper.Map<UserLoginResult>(userLoginResult) ?? result;

                    if (ct.IsCancellationRequested)
                        return new UserLoginResult() { Status = UserLoginResultCode.unknown };

                    // When the body deserializes to null, the Unknown default is returned with no
                    // log entry and no message to the user.
                    if (!(userLoginResult is null))
                    {
                        // The password is replaced by "***" so that the encrypted value never
                        // reaches the log. The username is logged as given.
                        var stringBuilder = new StringBuilder();
                        stringBuilder.AppendFormat("username = {0} | ", username);
                        stringBuilder.AppendFormat("cryptedPassword = {0} | ", "***");
                        stringBuilder.AppendFormat("result = {0} | ", result);
                        var logMessage = stringBuilder.ToString();

                        // The HTTP code is checked first, then the login status, and only the
                        // listed pairs trigger a handler. For example, UsernameOrPasswordIncorrect
                        // shows the illegal-credentials message with 200, but it is ignored with
                        // 500 or 401. Any other HTTP code with a body triggers no handler, and the
                        // result is still returned.
                        if (response.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            switch (result.Status)
                            {
                                case UserLoginResultCode.UserAuthenticationSuccessful:
                                    // The success is logged before the hook runs, so the log
                                    // records the server's answer even if the hook changes the
                                    // result.
                                    messageHandler.HandleResultSuccessful(SiEStringResource.UserLogin, logMessage);
                                    if (!(CheckUserCredentialsAsync is null))
                                        result = await CheckUserCredentialsAsync(result);
                                    break;
                                case UserLoginResultCode.UsernameOrPasswordIncorrect:
                                    // Wrong credentials go through the general message handler at
                                    // Info level rather than through the failed handler.
                                    await messageHandler.HandleResultMessageAsync(SiEStringResource.UserLogin, SiEStringResource.Wcf_UserLogin_ResultCode_IllegalUserCredentials,
                                        true,
                                        false, LogType.Info, false, false, false, logMessage);
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if (response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                        {
                            // With a 500 response, only the unknown, unknownError and
                            // NoPermissionToLogin statuses produce output.
                            switch (result.Status)
                            {
                                case UserLoginResultCode.unknownError:
                                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.UserLogin,  true, false, false, logMessage);
                                    break;
                                case UserLoginResultCode.unknown:
                                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.UserLogin, true, false, false, logMessage);
                                    break;
                                // Listed explicitly but produces no message under a 500 response.
                                case UserLoginResultCode.UsernameOrPasswordIncorrect:
                                    break;
                                // A missing login permission is shown using the
                                // administrator-rights-required text.
                                case UserLoginResultCode.NoPermissionToLogin:
                                    await messageHandler.HandleResultMessageAsync(SiEStringResource.UserLogin, SiEStringResource.Wcf_UserLogin_ResultCode_AdministratorRightsRequired, true,
                                        false, LogType.Info, false, false, false, logMessage);
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        {
                            // With a 401 response, only InvalidSession is handled; every other
                            // status passes through silently.
                            switch (result.Status)
                            {
                                case UserLoginResultCode.InvalidSession:
                                    await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.UserLogin, false, logMessage);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // The decision uses the first digit of the decimal status text. For example,
                    // 404 becomes "404", which starts with "4" and selects the not-connected
                    // message, whereas 502 or even 200 selects the unknown-connectivity message.
                    // The reason phrase is the only detail that gets logged, and the result stays
                    // Unknown.
                    if (((int)response.StatusCode).ToString().StartsWith("4"))
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.UserLogin, SiEStringResource.Wcf_UserLogin_NotConnected, true, true, LogType.Error,
                            true, true, $"reasonPhrase: {response.ReasonPhrase}");
                    else
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.UserLogin, SiEStringResource.Wcf_UserLogin_UnknownConnectivityError, true, true, LogType.Error,
                            true, true, $"reasonPhrase: {response.ReasonPhrase}");
                }

                // The value is either the mapped server result, the hook's replacement, or the
                // Unknown default.
                return result;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Follows the same pattern as WorkstationLogoutAsync: the session id is not logged,
        /// failures are logged at Error level without a result-code text, and unlisted statuses are
        /// ignored.
        /// </summary>
        public virtual async Task<UserLogoutResult> UserLogoutAsync(Guid sessionId)
        {
            try
            {
                var wcfResult = await authenticationWcfClient.UserLogoutAsync(sessionId);
                var result = AutoMapperWrapper.Mapper.Map<UserLogoutResult>(wcfResult);

                // Only the mapped result appears in the log text.
                var logMessage = string.Format("no parameters | result = {0} | ", result);

                if (result.Status == UserLogoutResultCode.unknownError)
                    await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Wcf_UserLogout, true, false, false, logMessage);
                else if (result.Status == UserLogoutResultCode.unknown)
                    await messageHandler.HandleResultUnknownAsync(SiEStringResource.Wcf_UserLogout, true, false, false, logMessage);
                else if (result.Status == UserLogoutResultCode.UserLogoutSuccessful)
                    messageHandler.HandleResultSuccessful(SiEStringResource.Wcf_UserLogout, logMessage);
                else if (result.Status == UserLogoutResultCode.UserLogoutFailed)
                    await messageHandler.HandleResultFailedAsync(SiEStringResource.Wcf_UserLogout, false, LogType.Error, false, false, logMessage);

                return result;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// On cancellation this method returns null rather than an Unknown result, so callers must
        /// handle a null return.
        /// </summary>
        public virtual async Task<SetSessionCultureResult> SetSessionCultureAsync(Guid sessionId, string cultureCode, CancellationToken ct = default)
        {
            if (ct.IsCancellationRequested)
                return null;

            try
            {
                // The token is not passed to the service call. Cancellation is only observed
                // before the call and after the reply has been mapped.
                var wcfResult = await authenticationWcfClient.SetSessionCultureAsync(sessionId, cultureCode);
                var result = AutoMapperWrapper.Mapper.Map<SetSessionCultureResult>(wcfResult);

                var stringBuilder = new StringBuilder();
                stringBuilder.AppendFormat("cultureCode = {0} | ", cultureCode);
                stringBuilder.AppendFormat("result = {0} | ", result);

                var logMessage = stringBuilder.ToString();

                // A cancellation here discards a reply that has already been received, without
                // logging or notifying.
                if (ct.IsCancellationRequested)
                    return null;

                // Only this operation's failed branch uses the result-code-specific text.
                // InvalidSession goes to the dedicated invalid-session handler.
                switch (result.Status)
                {
                    case SetSessionCultureResultCode.unknownError:
                        await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Wcf_SetSessionCulture, true, false, false, logMessage);
                        break;
                    case SetSessionCultureResultCode.unknown:
                        await messageHandler.HandleResultUnknownAsync(SiEStringResource.Wcf_SetSessionCulture, true, false, false, logMessage);
                        break;
                    case SetSessionCultureResultCode.SetSessionCultureSuccessful:
                        messageHandler.HandleResultSuccessful(SiEStringResource.Wcf_SetSessionCulture, logMessage);
                        break;
                    case SetSessionCultureResultCode.SetSessionCultureFailed:
                        await messageHandler.HandleResultFailedAsync(SiEStringResource.Wcf_SetSessionCulture, SiEStringResource.Wcf_SetSessionCulture_ResultCode_Failed, true, true, LogType.Error, false, false, logMessage);
                        break;
                    case SetSessionCultureResultCode.InvalidSession:
                        await messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.Wcf_SetSessionCulture, false, logMessage);
                        break;
                    default:
                        break;
                }

                return result;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Records a log entry on the server. Its outcome is only written to the local log and
        /// never shown to the user, so a failure here cannot trigger a further notification.
        /// </summary>
        public virtual async Task<AddLogEntryResult> AddLogEntryAsync(Guid sessionId, LogType logType, string code, string message, string data, string dataFormat, DateTime timestamp)
        {
            try
            {
                // The domain LogType is converted to the service's wsLogType through the same
                // mapper configuration before the call.
                var wcfResult = await authenticationWcfClient.AddLogEntryAsync(sessionId, AutoMapperWrapper.Mapper.Map<Evvovik.DentalPortal.Server.Interface.wsLogType>(logType), code, message, data, dataFormat, timestamp);
                var result = AutoMapperWrapper.Mapper.Map<AddLogEntryResult>(wcfResult);

                // Unlike the login methods, the free-text message and data are copied into the
                // local log in full.
                var stringBuilder = new StringBuilder();
                stringBuilder.AppendFormat("logType = {0} | ", logType);
                stringBuilder.AppendFormat("code = {0} | ", code);
                stringBuilder.AppendFormat("message = {0} | ", message); 
                stringBuilder.AppendFormat("data = {0} | ", data);
                stringBuilder.AppendFormat("dataFormat = {0} | ", dataFormat); 
                stringBuilder.AppendFormat("timestamp = {0} | ", timestamp);
                stringBuilder.AppendFormat("result = {0} | ", result);

                var logMessage = stringBuilder.ToString();

                // Each status writes one line that names the method and status, followed by the
                // full parameter text. Success is logged at Info level and every negative status
                // at Warn level.
                switch (result.Status)
                {
                    case AddLogEntryResultCode.UnknownError:
                        messageHandler.LogWarn(string.Format("Method: AddLogEntry returns UnknownError | {0}", logMessage));
                        break;
                    case AddLogEntryResultCode.Unknown:
                        messageHandler.LogWarn(string.Format("Method: AddLogEntry returns Unknown | {0}", logMessage));
                        break;
                    case AddLogEntryResultCode.AddLogEntrySuccessful:
                        messageHandler.LogInfo(string.Format("Method: AddLogEntry returns successful | {0}", logMessage));
                        break;
                    case AddLogEntryResultCode.AddLogEntryFailed:
                        messageHandler.LogWarn(string.Format("Method: AddLogEntry returns failed | {0}", logMessage));
                        break;
                    case AddLogEntryResultCode.InvalidSession:
                        messageHandler.LogWarn(string.Format("Method: AddLogEntry returns InvalidSession | {0}", logMessage));
                        break;
                    default:
                        break;
                }

                // Returned for every status, so callers must check Status to detect a failed
                // write.
                return result;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        #endregion
    }
}
