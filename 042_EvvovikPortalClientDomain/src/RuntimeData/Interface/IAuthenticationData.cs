using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    /// <summary>
    /// Contains all methods necessary for user authentication at the server
    /// </summary>
    public interface IAuthenticationData
    {
        /// <summary>
        /// This delegate is called after the server has returned the result of a user login. The user should then 
        /// be notified about the result.
        /// The GUI should set this property on startup.
        /// </summary>
        Func<UserLoginResult, Task<UserLoginResult>> CheckUserCredentialsAsync { get; set; }

        /// <summary>
        /// Requests the actual date time from the server within the established session.
        /// </summary>
        /// <returns><see cref="GetDateTimeResult"/>result</returns>
        Task<GetDateTimeResult> GetDateTimeAsync();

        /// <summary>
        /// This method attempts to log the workstation in with the limited membership service user
        /// (if no valid user session is still existing). The user does not have to log in.
        /// This is the default login on workstations. The user can continue to log in with his credentials.
        /// The anonymous client application user must be given in the appropriate web.config files.
        /// </summary>
        /// <returns><see cref="WorkstationLoginResult" /> result</returns>
        Task<WorkstationLoginResult> WorkstationLoginChatAsync();

        /// <summary>
        /// This method attempts to log the workstation in with the limited membership service user
        /// (if no valid user session is still existing). The user does not have to log in.
        /// This is the default login on when portal client is started. The user can continue to log in with his credentials.
        /// The anonymous client application user must be given in the appropriate web.config files.
        /// </summary>
        /// <param name="notifyUserOnNegativeResult">if <c>true</c> the method displays a dialog which tells the user about a negative result of the operation,
        /// if <c>false</c> no dialog is displayed.</param>
        /// <returns><see cref="WorkstationLoginResult" /> result</returns>
        Task<WorkstationLoginResult> WorkstationLoginPortalClientAsync(bool notifyUserOnNegativeResult = true);

        /// <summary>
        /// Logging out the workstation.
        /// </summary>
        /// <returns><see cref="WorkstationLogoutResult" /> result</returns>
        Task<WorkstationLogoutResult> WorkstationLogoutAsync();

        /// <summary>
        /// This method tries to log the user into the portal server. Credentials must be a valid username and password
        /// combination. If method succeeds <see cref="Model.Enum.UserLoginResultCode.UserAuthenticationSuccessful"/> is returned within the result.
        /// </summary>
        /// <param name="username">user name</param>
        /// <param name="cryptedPassword">crypted password</param>
        /// <param name="clientType">See <seealso cref="Evvovik.PortalClient.Domain.Model.Enum.PortalClientType"/> for possible values</param>
        /// <param name="isAutoLogin">identifies a login initiated on startup by a remembered username and password</param>
        /// <returns><see cref="UserLoginResult" /> result</returns>
        Task<UserLoginResult> CryptedUserLoginAsync(string username, string cryptedPassword, PortalClientType clientType, bool isAutoLogin = false, CancellationToken ct = default);

        /// <summary>
        /// Logout a user from the portal server. The method needs a valid user session.
        /// </summary>
        /// <returns><see cref="UserLogoutResult" /> result</returns>
        Task<UserLogoutResult> UserLogoutAsync();

        /// <summary>
        /// Set the users locale according to the given culture. The method needs a valid user session.
        /// </summary>
        /// <param name="cultureCode">culture code string</param>
        /// <returns><see cref="SetSessionCultureResult" /> result</returns>
        Task<SetSessionCultureResult> SetSessionCultureAsync(string cultureCode = "en-US", CancellationToken ct = default);

        /// <summary>
        /// Adds an entry to PortalServer.log.
        /// The log entries are also written in PortalClient.log of the calling portal client application 
        /// according to the current log level.
        /// </summary>
        /// <param name="logType">Possible values see <see cref="Evvovik.PortalClient.Domain.Model.Enum.LogType"/></param>
        /// <param name="code">Used to identify relevant context data</param>
        /// <param name="message"><see cref="String"/> containing a text message</param>
        /// <param name="data">serialized <see cref="String"/> with the current data context</param>
        /// <param name="dataFormat">format information of magic parameter <i>data</i></param>
        /// <param name="timestamp"><see cref="System.DateTime">DateTime</see> when this event occured</param>
        /// <returns><see cref="AddLogEntryResult"/></returns>
        Task<AddLogEntryResult> AddLogEntryAsync(LogType logType,
                                                 string code,
                                                 string message,
                                                 string data,
                                                 string dataFormat,
                                                 DateTime timestamp);
    }
}
