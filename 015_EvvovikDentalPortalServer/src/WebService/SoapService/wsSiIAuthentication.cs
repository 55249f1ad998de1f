/*
 * Declares the WCF authentication contract. The workstation login operations take application,
 * hardware and client-assembly identifiers, while the user login operations add credentials to a
 * session Guid. Further operations cover logout, session validation, culture, password and
 * username recovery mails, status, logging and external-credential checks. Login, GetDateTime, the
 * five workstation logins, the two forgot mails and the two hash validations take no session Guid;
 * all the rest do. A Task-based twin interface publishes the same contract name, with one async
 * method per operation and the same parameters.
 */
using System;
using System.Threading.Tasks;
using System.ServiceModel;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    /// <summary>
    /// With no Name set, the contract is published as SiIAuthentication, the same name the async
    /// interface below gives explicitly.
    /// </summary>
    [ServiceContract]
    public interface SiIAuthentication
    {
        #region UserLogin

        /// <summary>
        /// Adds a username and password to an existing session Guid, whereas Login takes
        /// credentials and a culture code with no session.
        /// </summary>
        [OperationContract]
        wsUserLoginResult UserLogin(Guid sessionId, string username, string password);

        #endregion


        #region GetCurrentUserHasChangedDefaultPassword
        /// <summary>
        /// The parameter is spelled SessionId here and in the async twin. Because parameter names
        /// appear in the SOAP message, both must keep this spelling.
        /// </summary>
        [OperationContract]
        wsGetCurrentUserShouldResetPasswordResult GetCurrentUserShouldResetPassword(Guid SessionId);
        #endregion

        #region CryptedUserLogin

        /// <summary>
        /// Has the same shape and result as UserLogin, except that the password argument is named
        /// cryptedPassword.
        /// </summary>
        [OperationContract]
        wsUserLoginResult CryptedUserLogin(Guid sessionId, string username, string cryptedPassword);

        #endregion

        #region Login

        [OperationContract]
        wsLoginResult Login(string username, string password, string cultureCode);

        #endregion

        #region GetDateTime

        /// <summary>
        /// Takes no arguments at all, not even a session, so it can be called before any login.
        /// </summary>
        [OperationContract]
        wsGetDateTimeResult GetDateTime();

        #endregion

        #region UserLogout

        /// <summary>
        /// This is one of three operations returning wsUserLogoutResult, and it alone takes a
        /// userName alongside the session.
        /// </summary>
        [OperationContract]
        wsUserLogoutResult UserLogoutByUserName(Guid sessionId, string userName);

        #endregion

        #region UserLogout

        [OperationContract]
        wsUserLogoutResult UserLogout(Guid sessionId);

        #endregion

        #region UserLogout

        /// <summary>
        /// Has the same signature as UserLogout and differs only in its operation name.
        /// </summary>
        [OperationContract]
        wsUserLogoutResult UserLogoutByTimeout(Guid sessionId);

        #endregion

        #region ValidateSession

        [OperationContract]
        wsValidateSessionResult ValidateSession(Guid sessionId);

        #endregion

        #region WorkstationLogin

        /// <summary>
        /// These eleven strings form the base set, running from applicationName through acType,
        /// processorId, systemHddSerialNumber and macAddress to the portal client assembly. The
        /// Nova, Chat and PortalClient variants prepend webserviceVersion to this list, and
        /// renaming or reordering any of them changes the message schema that clients were
        /// generated against.
        /// </summary>
        [OperationContract]
        wsWorkstationLoginResult WorkstationLogin(string applicationName, string applicationVersion,
            string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress,
            string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName,
            string portalClientAssemblyVersion);

        #endregion

		#region WorkstationLogin with WebServiceVersion

        [OperationContract]
        wsWorkstationLoginResult WorkstationLoginNova(string webserviceVersion, string applicationName, string applicationVersion,
            string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress,
            string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName,
            string portalClientAssemblyVersion);

        #endregion

		#region WorkstationLogin for chat without credentials

        /// <summary>
        /// Its parameter list matches WorkstationLoginNova exactly, so only the operation name
        /// differs.
        /// </summary>
        [OperationContract]
        wsWorkstationLoginResult WorkstationLoginChat(string webserviceVersion, string applicationName, string applicationVersion,
            string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress,
            string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName,
            string portalClientAssemblyVersion);

        #endregion
		#region Workstation Login Portal Client

        [OperationContract]
        wsWorkstationLoginResult WorkstationLoginPortalClient(string webserviceVersion, string applicationName, string applicationVersion,
            string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress,
            string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName,
            string portalClientAssemblyVersion);

        #endregion

		#region Workstation Login Portal

        /// <summary>
        /// Extends the webserviceVersion list with four hwInfo strings and a SessionType, giving
        /// sixteen strings plus the enum.
        /// </summary>
        [OperationContract]
        wsWorkstationLoginResult WorkstationLoginPortal(string webserviceVersion, string applicationName, string applicationVersion,
			string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress,
			string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName,
			string portalClientAssemblyVersion, string hwInfoVendor, string hwInfoName, string hwInfoVersion,
			string hwInfoIdentifyingNumber, SessionType sessionType);

        #endregion

		#region WorkstationLogout

        [OperationContract]
        wsWorkstationLogoutResult WorkstationLogout(Guid sessionId);

        #endregion

		#region WorkstationLogoutByTimeout

        /// <summary>
        /// Takes only the session, like WorkstationLogout, and the two differ only by operation
        /// name.
        /// </summary>
        [OperationContract]
        wsWorkstationLogoutResult WorkstationLogoutByTimeout(Guid sessionId);

        #endregion

		#region SetSessionCulture

        /// <summary>
        /// Changes the culture code of an existing session, while Login receives its culture code
        /// at sign-in.
        /// </summary>
        [OperationContract]
        wsSetSessionCultureResult SetSessionCulture(Guid sessionId, string cultureCode);

        #endregion

		#region SendForgotPasswordMail

        /// <summary>
        /// Identifies the account by a username plus a wsArea value, whereas SendForgotUsernameMail
        /// takes an email address.
        /// </summary>
        [OperationContract]
        wsSendForgotPasswordMailResult SendForgotPasswordMail(string username, wsArea area);

        #endregion

		#region SendForgotUsernameMail

        [OperationContract]
        wsSendForgotUsernameMailResult SendForgotUsernameMail(string email);

        #endregion

		#region ValidateForgotPasswordHash

        [OperationContract]
        wsValidateForgotPasswordHashResult ValidateForgotPasswordHash(string hash);

        #endregion

		#region ValidateResetExpiredPasswordHash

        /// <summary>
        /// Shares wsValidateForgotPasswordHashResult with ValidateForgotPasswordHash, so callers
        /// read both results the same way.
        /// </summary>
        [OperationContract]
        wsValidateForgotPasswordHashResult ValidateResetExpiredPasswordHash(string hash);

        #endregion

		#region GetStatus

        [OperationContract]
        wsGetStatusResult GetStatus(Guid sessionId);

        #endregion

		#region GetNumberOfOpenSessions

        [OperationContract]
        wsGetNumberOfOpenSessionsResult GetNumberOfOpenSessions(Guid sessionId);

        #endregion

		#region AddLogEntry

        /// <summary>
        /// The timestamp comes from the caller, and data is a plain string whose format is named
        /// separately in dataFormat.
        /// </summary>
        [OperationContract]
        wsAddLogEntryResult AddLogEntry(Guid sessionId, wsLogType logType, string code, string message, string data,
            string dataFormat, DateTime timestamp);

        #endregion

		#region UpdateAdministrationLogin

        /// <summary>
        /// Takes the same arguments as UserLogin and returns the same wsUserLoginResult.
        /// </summary>
        [OperationContract]
        wsUserLoginResult UpdateAdministrationLogin(Guid sessionId, string username, string password);

        #endregion

		#region CheckExistingExternalCredentials

        [OperationContract]
        wsCheckExistingExternalCredentialsResult CheckExistingExternalCredentials(Guid sessionId, Guid userUid, string credentialName);

        #endregion
        #region CheckExternalCredentials

        /// <summary>
        /// Has an identical signature and result type to CheckExistingExternalCredentials, so only
        /// the operation name sets the two apart.
        /// </summary>
        [OperationContract]
        wsCheckExistingExternalCredentialsResult CheckExternalCredentials(Guid sessionId, Guid userUid, string credentialName);

        #endregion

    }

    /// <summary>
    /// Name = SiIAuthentication gives this the same contract name as the synchronous interface. WCF
    /// strips the Async suffix from Task-returning methods, so each method here maps to the
    /// operation of the same name above, and its parameters must stay identical to that
    /// operation's.
    /// </summary>
    [ServiceContract(Name = "SiIAuthentication")]
    public interface SiIAuthenticationAsync
    {
        #region UserLogin

        [OperationContract]
        Task<wsUserLoginResult> UserLoginAsync(Guid sessionId, string username, string password);

        #endregion


        #region GetCurrentUserHasChangedDefaultPassword
        /// <summary>
        /// Keeps the capitalised SessionId of the synchronous operation so that both produce the
        /// same message element.
        /// </summary>
        [OperationContract]
        Task<wsGetCurrentUserShouldResetPasswordResult> GetCurrentUserShouldResetPasswordAsync(Guid SessionId);
        #endregion

        #region CryptedUserLogin

        [OperationContract]
        Task<wsUserLoginResult> CryptedUserLoginAsync(Guid sessionId, string username, string cryptedPassword);

        #endregion

        #region Login

        [OperationContract]
        Task<wsLoginResult> LoginAsync(string username, string password, string cultureCode);

        #endregion

        #region GetDateTime

        [OperationContract]
        Task<wsGetDateTimeResult> GetDateTimeAsync();

        #endregion

        #region UserLogout

        [OperationContract]
        Task<wsUserLogoutResult> UserLogoutByUserNameAsync(Guid sessionId, string userName);

        #endregion

        #region UserLogout

        [OperationContract]
        Task<wsUserLogoutResult> UserLogoutAsync(Guid sessionId);

        #endregion

        #region UserLogout

        [OperationContract]
        Task<wsUserLogoutResult> UserLogoutByTimeoutAsync(Guid sessionId);

        #endregion

        #region ValidateSession

        [OperationContract]
        Task<wsValidateSessionResult> ValidateSessionAsync(Guid sessionId);

        #endregion

        #region WorkstationLogin

        [OperationContract]
        Task<wsWorkstationLoginResult> WorkstationLoginAsync(string applicationName, string applicationVersion,
            string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress,
            string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName,
            string portalClientAssemblyVersion);

        #endregion

		#region WorkstationLogin with WebServiceVersion

        [OperationContract]
        Task<wsWorkstationLoginResult> WorkstationLoginNovaAsync(string webserviceVersion, string applicationName, string applicationVersion,
            string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress,
            string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName,
            string portalClientAssemblyVersion);

        #endregion

		#region WorkstationLogin for chat session without credentials

        [OperationContract]
        Task<wsWorkstationLoginResult> WorkstationLoginChatAsync(string webserviceVersion, string applicationName, string applicationVersion,
            string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress,
            string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName,
            string portalClientAssemblyVersion);

        #endregion
		#region Workstation Login Portal Client

        [OperationContract]
        Task<wsWorkstationLoginResult> WorkstationLoginPortalClientAsync(string webserviceVersion, string applicationName, string applicationVersion,
            string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress,
            string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName,
            string portalClientAssemblyVersion);

        #endregion

		#region Workstation Login Portal

        /// <summary>
        /// Must list the same sixteen strings and the SessionType in the same order as
        /// WorkstationLoginPortal, since both describe one operation.
        /// </summary>
        [OperationContract]
        Task<wsWorkstationLoginResult> WorkstationLoginPortalAsync(string webserviceVersion, string applicationName, string applicationVersion,
			string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress,
			string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName,
			string portalClientAssemblyVersion, string hwInfoVendor, string hwInfoName, string hwInfoVersion,
			string hwInfoIdentifyingNumber, SessionType sessionType);

        #endregion

		#region WorkstationLogout

        [OperationContract]
        Task<wsWorkstationLogoutResult> WorkstationLogoutAsync(Guid sessionId);

        #endregion

		#region WorkstationLogoutByTimeout

        [OperationContract]
        Task<wsWorkstationLogoutResult> WorkstationLogoutByTimeoutAsync(Guid sessionId);

        #endregion

		#region SetSessionCulture

        [OperationContract]
        Task<wsSetSessionCultureResult> SetSessionCultureAsync(Guid sessionId, string cultureCode);

        #endregion

		#region SendForgotPasswordMail

        [OperationContract]
        Task<wsSendForgotPasswordMailResult> SendForgotPasswordMailAsync(string username, wsArea area);

        #endregion

		#region SendForgotUsernameMail

        [OperationContract]
        Task<wsSendForgotUsernameMailResult> SendForgotUsernameMailAsync(string email);

        #endregion

		#region ValidateForgotPasswordHash

        [OperationContract]
        Task<wsValidateForgotPasswordHashResult> ValidateForgotPasswordHashAsync(string hash);

        #endregion

		#region ValidateResetExpiredPasswordHash

        [OperationContract]
        Task<wsValidateForgotPasswordHashResult> ValidateResetExpiredPasswordHashAsync(string hash);

        #endregion

		#region GetStatus

        [OperationContract]
        Task<wsGetStatusResult> GetStatusAsync(Guid sessionId);

        #endregion

		#region GetNumberOfOpenSessions

        [OperationContract]
        Task<wsGetNumberOfOpenSessionsResult> GetNumberOfOpenSessionsAsync(Guid sessionId);

        #endregion

		#region AddLogEntry

        [OperationContract]
        Task<wsAddLogEntryResult> AddLogEntryAsync(Guid sessionId, wsLogType logType, string code, string message,
            string data, string dataFormat, DateTime timestamp);

        #endregion

		#region UpdateAdministrationLogin

        [OperationContract]
        Task<wsUserLoginResult> UpdateAdministrationLoginAsync(Guid sessionId, string username, string password);

        #endregion

		#region CheckExistingExternalCredentials

        [OperationContract]
        Task<wsCheckExistingExternalCredentialsResult> CheckExistingExternalCredentialsAsync(Guid sessionId,
            Guid userUid, string credentialName);

        #endregion
        #region CheckExistingExternalCredentials

        /// <summary>
        /// Keeps the same parameters as CheckExternalCredentials, even though its region label
        /// repeats the name of the preceding operation.
        /// </summary>
        [OperationContract]
        Task<wsCheckExistingExternalCredentialsResult> CheckExternalCredentialsAsync(Guid sessionId,
            Guid userUid, string credentialName);

        #endregion


    }
}
