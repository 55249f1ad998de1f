/*
 * Provides a blocking client proxy for the SiIAuthentication contract, built on WCF ClientBase.
 * Each method forwards its arguments unchanged to the channel and returns the service's result
 * object. The channel is built from the endpoint chosen in the constructor and is shared by every
 * call on the instance. Most operations take a sessionId. Login, GetDateTime, the five
 * WorkstationLogin variants, the two forgot mails and the two hash validators take none, so they
 * can be called without one.
 */
namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{
    using Evvovik.DentalPortal.Server.Interface;
    using System;
    using System.ServiceModel;
    
    /// <summary>
    /// Implements the contract interface itself, so code written against SiIAuthentication can
    /// accept this proxy in place of any other implementation.
    /// </summary>
    public class SiIAuthenticationServiceProxy : System.ServiceModel.ClientBase<SiIAuthentication>, SiIAuthentication
    {
        
        /// <summary>
        /// The endpoint for SiIAuthentication is read from client configuration.
        /// </summary>
        public SiIAuthenticationServiceProxy()
        {
        }
        
        public SiIAuthenticationServiceProxy(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        public SiIAuthenticationServiceProxy(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        /// <summary>
        /// The named configured binding is used with the caller's EndpointAddress in place of the
        /// configured address.
        /// </summary>
        public SiIAuthenticationServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        /// <summary>
        /// Binding and address are supplied in code, so no configuration entry is read.
        /// </summary>
        public SiIAuthenticationServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }
        
        /// <summary>
        /// username and password are forwarded as given; CryptedUserLogin below has the same shape
        /// with cryptedPassword in place of password and returns the same result type.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsUserLoginResult UserLogin(System.Guid sessionId, string username, string password)
        {
            return base.Channel.UserLogin(sessionId, username, password);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsGetCurrentUserShouldResetPasswordResult GetCurrentUserShouldResetPassword(System.Guid sessionId)
        {
            return base.Channel.GetCurrentUserShouldResetPassword(sessionId);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsUserLoginResult CryptedUserLogin(System.Guid sessionId, string username, string cryptedPassword)
        {
            return base.Channel.CryptedUserLogin(sessionId, username, cryptedPassword);
        }
        
        /// <summary>
        /// Takes no sessionId but adds a cultureCode, and it returns wsLoginResult rather than the
        /// wsUserLoginResult that UserLogin returns.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsLoginResult Login(string username, string password, string cultureCode)
        {
            return base.Channel.Login(username, password, cultureCode);
        }
        
        /// <summary>
        /// Has no parameters at all, so it can be called with no session.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetDateTimeResult GetDateTime()
        {
            return base.Channel.GetDateTime();
        }
        
        /// <summary>
        /// All three logout calls return wsUserLogoutResult; this one adds userName next to
        /// sessionId, while UserLogout and UserLogoutByTimeout take sessionId alone.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsUserLogoutResult UserLogoutByUserName(System.Guid sessionId, string userName)
        {
            return base.Channel.UserLogoutByUserName(sessionId, userName);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsUserLogoutResult UserLogout(System.Guid sessionId)
        {
            return base.Channel.UserLogout(sessionId);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsUserLogoutResult UserLogoutByTimeout(System.Guid sessionId)
        {
            return base.Channel.UserLogoutByTimeout(sessionId);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsValidateSessionResult ValidateSession(System.Guid sessionId)
        {
            return base.Channel.ValidateSession(sessionId);
        }
        
        /// <summary>
        /// All eleven parameters are strings forwarded in declaration order, so swapping two of
        /// them at a call site still compiles and sends the wrong values.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsWorkstationLoginResult WorkstationLogin(string applicationName, string applicationVersion, string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress, string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName, string portalClientAssemblyVersion)
        {
            return base.Channel.WorkstationLogin(applicationName, applicationVersion, applicationId, acType, processorId, systemHddSerialNumber, macAddress, acquisitionUnitName, acquisitionUnitSerialNumber, portalClientAssemblyName, portalClientAssemblyVersion);
        }
        
        /// <summary>
        /// Matches WorkstationLogin with webserviceVersion added in front, making twelve strings;
        /// the Chat and PortalClient variants below have the identical signature and differ only in
        /// the operation they call.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsWorkstationLoginResult WorkstationLoginNova(string webserviceVersion, string applicationName, string applicationVersion, string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress, string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName, string portalClientAssemblyVersion)
        {
            return base.Channel.WorkstationLoginNova(webserviceVersion, applicationName, applicationVersion, applicationId, acType, processorId, systemHddSerialNumber, macAddress, acquisitionUnitName, acquisitionUnitSerialNumber, portalClientAssemblyName, portalClientAssemblyVersion);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsWorkstationLoginResult WorkstationLoginChat(string webserviceVersion, string applicationName, string applicationVersion, string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress, string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName, string portalClientAssemblyVersion)
        {
            return base.Channel.WorkstationLoginChat(webserviceVersion, applicationName, applicationVersion, applicationId, acType, processorId, systemHddSerialNumber, macAddress, acquisitionUnitName, acquisitionUnitSerialNumber, portalClientAssemblyName, portalClientAssemblyVersion);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsWorkstationLoginResult WorkstationLoginPortalClient(string webserviceVersion, string applicationName, string applicationVersion, string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress, string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName, string portalClientAssemblyVersion)
        {
            return base.Channel.WorkstationLoginPortalClient(webserviceVersion, applicationName, applicationVersion, applicationId, acType, processorId, systemHddSerialNumber, macAddress, acquisitionUnitName, acquisitionUnitSerialNumber, portalClientAssemblyName, portalClientAssemblyVersion);
        }
        
        /// <summary>
        /// Extends the twelve-string list with four hwInfo strings and a SessionType, seventeen
        /// arguments in all, forwarded in the same order.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsWorkstationLoginResult WorkstationLoginPortal(string webserviceVersion, string applicationName, string applicationVersion, string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress, string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName, string portalClientAssemblyVersion, string hwInfoVendor, string hwInfoName, string hwInfoVersion, string hwInfoIdentifyingNumber, Evvovik.DentalPortal.Server.Interface.SessionType sessionType)
        {
            return base.Channel.WorkstationLoginPortal(webserviceVersion, applicationName, applicationVersion, applicationId, acType, processorId, systemHddSerialNumber, macAddress, acquisitionUnitName, acquisitionUnitSerialNumber, portalClientAssemblyName, portalClientAssemblyVersion, hwInfoVendor, hwInfoName, hwInfoVersion, hwInfoIdentifyingNumber, sessionType);
        }
        
        /// <summary>
        /// WorkstationLogout and WorkstationLogoutByTimeout share a signature and result type, so
        /// the caller's choice between them decides only which operation is sent.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsWorkstationLogoutResult WorkstationLogout(System.Guid sessionId)
        {
            return base.Channel.WorkstationLogout(sessionId);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsWorkstationLogoutResult WorkstationLogoutByTimeout(System.Guid sessionId)
        {
            return base.Channel.WorkstationLogoutByTimeout(sessionId);
        }
        
        /// <summary>
        /// Changes the culture of an existing session, whereas Login takes a cultureCode at
        /// sign-in.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsSetSessionCultureResult SetSessionCulture(System.Guid sessionId, string cultureCode)
        {
            return base.Channel.SetSessionCulture(sessionId, cultureCode);
        }
        
        /// <summary>
        /// Identifies the account by username plus a wsArea, while SendForgotUsernameMail takes
        /// only an email.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsSendForgotPasswordMailResult SendForgotPasswordMail(string username, Evvovik.DentalPortal.Server.Interface.wsArea area)
        {
            return base.Channel.SendForgotPasswordMail(username, area);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsSendForgotUsernameMailResult SendForgotUsernameMail(string email)
        {
            return base.Channel.SendForgotUsernameMail(email);
        }
        
        /// <summary>
        /// Both hash validators return wsValidateForgotPasswordHashResult, so the forgot-password
        /// and expired-password paths share one result type.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsValidateForgotPasswordHashResult ValidateForgotPasswordHash(string hash)
        {
            return base.Channel.ValidateForgotPasswordHash(hash);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsValidateForgotPasswordHashResult ValidateResetExpiredPasswordHash(string hash)
        {
            return base.Channel.ValidateResetExpiredPasswordHash(hash);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsGetStatusResult GetStatus(System.Guid sessionId)
        {
            return base.Channel.GetStatus(sessionId);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsGetNumberOfOpenSessionsResult GetNumberOfOpenSessions(System.Guid sessionId)
        {
            return base.Channel.GetNumberOfOpenSessions(sessionId);
        }
        
        /// <summary>
        /// timestamp comes from the caller and is forwarded untouched, so the entry carries the
        /// caller's time, not one set here.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsAddLogEntryResult AddLogEntry(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsLogType logType, string code, string message, string data, string dataFormat, System.DateTime timestamp)
        {
            return base.Channel.AddLogEntry(sessionId, logType, code, message, data, dataFormat, timestamp);
        }
        
        /// <summary>
        /// Has the same parameters and result type as UserLogin but is sent to a different
        /// operation.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsUserLoginResult UpdateAdministrationLogin(System.Guid sessionId, string username, string password)
        {
            return base.Channel.UpdateAdministrationLogin(sessionId, username, password);
        }
        
        /// <summary>
        /// CheckExistingExternalCredentials and CheckExternalCredentials have identical parameters
        /// and result types, so confusing the two compiles and only changes which operation runs.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsCheckExistingExternalCredentialsResult CheckExistingExternalCredentials(System.Guid sessionId, System.Guid userUid, string credentialName)
        {
            return base.Channel.CheckExistingExternalCredentials(sessionId, userUid, credentialName);
        }
        
        public Evvovik.DentalPortal.Server.Interface.wsCheckExistingExternalCredentialsResult CheckExternalCredentials(System.Guid sessionId, System.Guid userUid, string credentialName)
        {
            return base.Channel.CheckExternalCredentials(sessionId, userUid, credentialName);
        }
    }
}
