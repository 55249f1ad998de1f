/*
 * Forwards authentication, session, workstation and password-recovery calls of
 * SiIAuthenticationAsync to a remote service through a WCF channel inherited from ClientBase. Each
 * method passes its arguments unchanged and in the same order to the same-named operation on
 * Channel, and returns that operation's task without awaiting it. The chosen constructor decides
 * how ClientBase finds the endpoint. The resulting channel is shared by every call on the
 * instance, so once it faults, later calls on that instance fail and a new proxy is needed.
 * Nothing here checks, caches or converts values: results and failures come straight from the
 * service.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy
{
    /// <summary>
    /// Besides deriving from ClientBase of the contract, the class implements the contract itself,
    /// so code typed against SiIAuthenticationAsync can receive this proxy or any other
    /// implementation; every member is satisfied purely by delegation to Channel.
    /// </summary>
    public class SiIAuthenticationAsyncServiceProxy : ClientBase<SiIAuthenticationAsync>, SiIAuthenticationAsync
    {
        /// <summary>
        /// Uses the client endpoint configured for this contract in the application configuration
        /// file.
        /// </summary>
        public SiIAuthenticationAsyncServiceProxy()
        {
        }

        /// <summary>
        /// Picks a named endpoint element from configuration, needed when more than one endpoint is
        /// configured for the contract.
        /// </summary>
        public SiIAuthenticationAsyncServiceProxy(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Takes binding and behaviours from the named configuration endpoint but replaces its
        /// address; the string must parse as an absolute URI or the EndpointAddress construction
        /// throws.
        /// </summary>
        public SiIAuthenticationAsyncServiceProxy(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Same as the string overload but with a ready EndpointAddress, which can also carry an
        /// identity and headers.
        /// </summary>
        public SiIAuthenticationAsyncServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Builds the client entirely in code from binding and address, reading no configuration
        /// file.
        /// </summary>
        public SiIAuthenticationAsyncServiceProxy(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Sends the session id with a plain password; CryptedUserLoginAsync below takes
        /// cryptedPassword instead and returns the same wsUserLoginResult.
        /// </summary>
        public Task<wsUserLoginResult> UserLoginAsync(Guid sessionId, string username, string password)
        {
            // The channel's task is returned directly, so this method adds no continuation or
            // exception handling; errors reach the caller exactly as the channel reports them.
            return Channel.UserLoginAsync(sessionId, username, password);
        }

        /// <summary>
        /// The parameter is spelled SessionId here, unlike the other methods; because arguments are
        /// passed by position, the spelling has no effect on the call.
        /// </summary>
        public Task<wsGetCurrentUserShouldResetPasswordResult> GetCurrentUserShouldResetPasswordAsync(Guid SessionId)
        {
            return Channel.GetCurrentUserShouldResetPasswordAsync(SessionId);
        }

        public Task<wsUserLoginResult> CryptedUserLoginAsync(Guid sessionId, string username, string cryptedPassword)
        {
            return Channel.CryptedUserLoginAsync(sessionId, username, cryptedPassword);
        }

        /// <summary>
        /// Unlike UserLoginAsync, this takes no session id but adds a culture code, and returns
        /// wsLoginResult rather than wsUserLoginResult.
        /// </summary>
        public Task<wsLoginResult> LoginAsync(string username, string password, string cultureCode)
        {
            return Channel.LoginAsync(username, password, cultureCode);
        }

        /// <summary>
        /// The only operation in this proxy that takes no arguments.
        /// </summary>
        public Task<wsGetDateTimeResult> GetDateTimeAsync()
        {
            return Channel.GetDateTimeAsync();
        }

        /// <summary>
        /// The three user logout calls all return wsUserLogoutResult and differ only in which
        /// server operation they reach; this one also names the user.
        /// </summary>
        public Task<wsUserLogoutResult> UserLogoutByUserNameAsync(Guid sessionId, string userName)
        {
            return Channel.UserLogoutByUserNameAsync(sessionId, userName);
        }

        public Task<wsUserLogoutResult> UserLogoutAsync(Guid sessionId)
        {
            return Channel.UserLogoutAsync(sessionId);
        }

        public Task<wsUserLogoutResult> UserLogoutByTimeoutAsync(Guid sessionId)
        {
            return Channel.UserLogoutByTimeoutAsync(sessionId);
        }

        public Task<wsValidateSessionResult> ValidateSessionAsync(Guid sessionId)
        {
            return Channel.ValidateSessionAsync(sessionId);
        }

        /// <summary>
        /// Eleven string arguments are passed by position, so two swapped strings still compile but
        /// send the wrong values; the order must stay identical to the contract's.
        /// </summary>
        public Task<wsWorkstationLoginResult> WorkstationLoginAsync(string applicationName, string applicationVersion, string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress, string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName, string portalClientAssemblyVersion)
        {
            return Channel.WorkstationLoginAsync(applicationName, applicationVersion, applicationId, acType, processorId, systemHddSerialNumber, macAddress, acquisitionUnitName, acquisitionUnitSerialNumber, portalClientAssemblyName, portalClientAssemblyVersion);
        }

        /// <summary>
        /// The Nova, Chat and PortalClient variants share one signature: the eleven strings of
        /// WorkstationLoginAsync preceded by webserviceVersion. Only the called operation differs.
        /// </summary>
        public Task<wsWorkstationLoginResult> WorkstationLoginNovaAsync(string webserviceVersion, string applicationName, string applicationVersion, string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress, string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName, string portalClientAssemblyVersion)
        {
            return Channel.WorkstationLoginNovaAsync(
                webserviceVersion, applicationName, applicationVersion, applicationId, acType, processorId, systemHddSerialNumber, macAddress, acquisitionUnitName,
                acquisitionUnitSerialNumber, portalClientAssemblyName, portalClientAssemblyVersion);
        }

        public Task<wsWorkstationLoginResult> WorkstationLoginChatAsync(string webserviceVersion, string applicationName, string applicationVersion, string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress, string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName, string portalClientAssemblyVersion)
        {
            return Channel.WorkstationLoginChatAsync(
                webserviceVersion, applicationName, applicationVersion, applicationId, acType, processorId, systemHddSerialNumber, macAddress, acquisitionUnitName,
                acquisitionUnitSerialNumber, portalClientAssemblyName, portalClientAssemblyVersion);
        }

        public Task<wsWorkstationLoginResult> WorkstationLoginPortalClientAsync(string webserviceVersion, string applicationName, string applicationVersion, string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress, string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName, string portalClientAssemblyVersion)
        {
            return Channel.WorkstationLoginPortalClientAsync(
                webserviceVersion, applicationName, applicationVersion, applicationId, acType, processorId, systemHddSerialNumber, macAddress, acquisitionUnitName,
                acquisitionUnitSerialNumber, portalClientAssemblyName, portalClientAssemblyVersion);
        }

        /// <summary>
        /// The widest variant has seventeen arguments: the twelve strings of the Nova form, four
        /// hwInfo strings, and a SessionType.
        /// </summary>
        public Task<wsWorkstationLoginResult> WorkstationLoginPortalAsync(
            string webserviceVersion, string applicationName, string applicationVersion, string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress, string acquisitionUnitName,
            string acquisitionUnitSerialNumber, string portalClientAssemblyName, string portalClientAssemblyVersion,
            string hwInfoVendor, string hwInfoName, string hwInfoVersion, string hwInfoIdentifyingNumber, SessionType sessionType)
        {
            return Channel.WorkstationLoginPortalAsync(
                webserviceVersion, applicationName, applicationVersion, applicationId, acType, processorId, systemHddSerialNumber, macAddress, acquisitionUnitName,
                acquisitionUnitSerialNumber, portalClientAssemblyName, portalClientAssemblyVersion, hwInfoVendor, hwInfoName, hwInfoVersion,
                hwInfoIdentifyingNumber, sessionType);
        }

        /// <summary>
        /// The workstation logout pair mirrors the user logout calls but returns
        /// wsWorkstationLogoutResult.
        /// </summary>
        public Task<wsWorkstationLogoutResult> WorkstationLogoutAsync(Guid sessionId)
        {
            return Channel.WorkstationLogoutAsync(sessionId);
        }

        public Task<wsWorkstationLogoutResult> WorkstationLogoutByTimeoutAsync(Guid sessionId)
        {
            return Channel.WorkstationLogoutByTimeoutAsync(sessionId);
        }

        public Task<wsSetSessionCultureResult> SetSessionCultureAsync(Guid sessionId, string cultureCode)
        {
            return Channel.SetSessionCultureAsync(sessionId, cultureCode);
        }

        /// <summary>
        /// None of the forgot-password, forgot-username or hash-validation calls takes a session
        /// id; wsArea is passed through as given.
        /// </summary>
        public Task<wsSendForgotPasswordMailResult> SendForgotPasswordMailAsync(string username, wsArea area)
        {
            return Channel.SendForgotPasswordMailAsync(username, area);
        }

        public Task<wsSendForgotUsernameMailResult> SendForgotUsernameMailAsync(string email)
        {
            return Channel.SendForgotUsernameMailAsync(email);
        }

        public Task<wsValidateForgotPasswordHashResult> ValidateForgotPasswordHashAsync(string hash)
        {
            return Channel.ValidateForgotPasswordHashAsync(hash);
        }

        /// <summary>
        /// Shares the signature and result type of ValidateForgotPasswordHashAsync, so confusing
        /// the two compiles silently; only the server operation differs.
        /// </summary>
        public Task<wsValidateForgotPasswordHashResult> ValidateResetExpiredPasswordHashAsync(string hash)
        {
            return Channel.ValidateResetExpiredPasswordHashAsync(hash);
        }

        public Task<wsGetStatusResult> GetStatusAsync(Guid sessionId)
        {
            return Channel.GetStatusAsync(sessionId);
        }

        public Task<wsGetNumberOfOpenSessionsResult> GetNumberOfOpenSessionsAsync(Guid sessionId)
        {
            return Channel.GetNumberOfOpenSessionsAsync(sessionId);
        }

        /// <summary>
        /// The timestamp is sent as the caller's DateTime untouched; no clock value is read here.
        /// </summary>
        public Task<wsAddLogEntryResult> AddLogEntryAsync(Guid sessionId, wsLogType logType, string code, string message, string data, string dataFormat, DateTime timestamp)
        {
            return Channel.AddLogEntryAsync(sessionId, logType, code, message, data, dataFormat, timestamp);
        }

        /// <summary>
        /// Returns wsUserLoginResult like the login calls, although it takes an existing session id
        /// along with the credentials.
        /// </summary>
        public Task<wsUserLoginResult> UpdateAdministrationLoginAsync(Guid sessionId, string username, string password)
        {
            return Channel.UpdateAdministrationLoginAsync(sessionId, username, password);
        }

        /// <summary>
        /// CheckExistingExternalCredentialsAsync and CheckExternalCredentialsAsync have identical
        /// parameters and result types, so a mix-up between them compiles; they are told apart only
        /// by the operation name.
        /// </summary>
        public Task<wsCheckExistingExternalCredentialsResult> CheckExistingExternalCredentialsAsync(Guid sessionId, Guid userUid, string credentialName)
        {
            return Channel.CheckExistingExternalCredentialsAsync(sessionId, userUid, credentialName);
        }

        public Task<wsCheckExistingExternalCredentialsResult> CheckExternalCredentialsAsync(Guid sessionId, Guid userUid, string credentialName)
        {
            return Channel.CheckExternalCredentialsAsync(sessionId, userUid, credentialName);
        }
    }
}
