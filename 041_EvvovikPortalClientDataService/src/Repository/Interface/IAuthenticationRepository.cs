using System;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.DataService.Repository.Interface
{
    /// <summary>
    /// Contract for workstation and user sessions on the portal. Every call after workstation login
    /// identifies itself by a session id. The two workstation logins take the same sixteen
    /// identifying values, including processor ID, system disk serial and MAC address. Only the
    /// portal client variant can also ask the server to send its worst service message to the user
    /// when login fails. User login sends the password already encrypted and can be cancelled.
    /// </summary>
    public interface IAuthenticationRepository
    {
        /// <summary>
        /// Get application, server date
        /// </summary>
        Task<GetDateTimeResult> GetDateTimeAsync();

        /// <summary>
        /// Logs in the given PC/workstation
        /// </summary>
        /// <param name="webserviceVersion">Portal web service version</param>
        /// <param name="applicationName">Application name</param>
        /// <param name="applicationVersion">Application version number</param>
        /// <param name="applicationId">Application identifier</param>
        /// <param name="acType">Aquisition unit type</param>
        /// <param name="processorId">CPU/Processor ID</param>
        /// <param name="systemHddSerialNumber">OS HDD serial number</param>
        /// <param name="macAddress">MAC address</param>
        /// <param name="acquisitionUnitName">Aquisition unit name</param>
        /// <param name="acquisitionUnitSerialNumber">Aquisition unit serial number</param>
        /// <param name="portalWcfClientAssemblyName">Portal web service proxy assembly</param>
        /// <param name="portalWcfClientAssemblyVersion">Portal web service proxy assembly version</param>
        /// <param name="hwInfoVendor">Unity specific hardware info (OEM)</param>
        /// <param name="hwInfoName">Unity specific hardware info (model)</param>
        /// <param name="hwInfoVersion">Unity specific hardware info (version)</param>
        /// <param name="hwInfoIdentifyingNumber">Unity specific hardware info (serial number)</param>
        /// <returns>Response <see cref="WorkstationLoginResult"/></returns>
        Task<WorkstationLoginResult> WorkstationLoginChatAsync(string webserviceVersion, string applicationName,
            string applicationVersion, string applicationId, string acType, string processorId,
            string systemHddSerialNumber, string macAddress, string acquisitionUnitName,
            string acquisitionUnitSerialNumber, string portalWcfClientAssemblyName,
            string portalWcfClientAssemblyVersion, string hwInfoVendor, string hwInfoName, string hwInfoVersion, string hwInfoIdentifyingNumber);

        /// <summary>
        /// Logs in the given PC/workstation
        /// </summary>
        /// <param name="webserviceVersion">Portal web service version</param>
        /// <param name="applicationName">Application name</param>
        /// <param name="applicationVersion">Application version number</param>
        /// <param name="applicationId">Application identifier</param>
        /// <param name="acType">Aquisition unit type</param>
        /// <param name="processorId">CPU/Processor ID</param>
        /// <param name="systemHddSerialNumber">OS HDD serial number</param>
        /// <param name="macAddress">MAC address</param>
        /// <param name="acquisitionUnitName">Aquisition unit name</param>
        /// <param name="acquisitionUnitSerialNumber">Aquisition unit serial number</param>
        /// <param name="portalWcfClientAssemblyName">Portal web service proxy assembly</param>
        /// <param name="portalWcfClientAssemblyVersion">Portal web service proxy assembly version</param>
        /// <param name="hwInfoVendor">Unity specific hardware info (OEM)</param>
        /// <param name="hwInfoName">Unity specific hardware info (model)</param>
        /// <param name="hwInfoVersion">Unity specific hardware info (version)</param>
        /// <param name="hwInfoIdentifyingNumber">Unity specific hardware info (serial number)</param>
        /// <param name="notifyUserOnNegativeResult">If set to true the worst service message will be sent to the current client (if any)</param>
        /// <returns>Response <see cref="WorkstationLoginResult"/></returns>
        Task<WorkstationLoginResult> WorkstationLoginPortalClientAsync(string webserviceVersion, string applicationName,
            string applicationVersion, string applicationId, string acType, string processorId,
            string systemHddSerialNumber, string macAddress, string acquisitionUnitName,
            string acquisitionUnitSerialNumber, string portalWcfClientAssemblyName,
            string portalWcfClientAssemblyVersion, string hwInfoVendor, string hwInfoName, string hwInfoVersion, string hwInfoIdentifyingNumber,
            bool notifyUserOnNegativeResult);

        /// <summary>
        /// Logout the user.
        /// </summary>
        /// <returns>Response WorkstationLogoutResult</returns>
        Task<WorkstationLogoutResult> WorkstationLogoutAsync(Guid sessionId);

        /// <summary>
        /// User Login with crypting password
        /// </summary>
        Task<UserLoginResult> CryptedUserLoginAsync(Guid sessionId, string baseAddress, string username, string cryptedPassword, CancellationToken ct = default);

        /// <summary>
        /// Logout the user.
        /// </summary>
        Task<UserLogoutResult> UserLogoutAsync(Guid sessionId);

        /// <summary>
        /// This is a settable delegate, not a method. It takes a user login result and produces one
        /// asynchronously, so whoever holds the repository can replace the credential check at run
        /// time.
        /// </summary>
        Func<UserLoginResult, Task<UserLoginResult>> CheckUserCredentialsAsync { get; set; }

        /// <summary>
        /// Sets the culture used by the session. cultureCode is a culture name string, and the call
        /// can be cancelled.
        /// </summary>
        Task<SetSessionCultureResult> SetSessionCultureAsync(Guid sessionId, string cultureCode, CancellationToken ct = default);

        /// <summary>
        /// Used to write a log entry to database
        /// </summary>
        Task<AddLogEntryResult> AddLogEntryAsync(Guid sessionId, LogType logType, string code, string message, string data, string dataFormat, DateTime timestamp);
    }
}
