using System;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.DataService.Repository.Interface
{
    /// <summary>
    /// Per-user settings and account data. savePasswordForSubmit only records the choice on the
    /// server; storing the password is left to the UI client. UpdateUserAccountAsync sends the
    /// whole User object, not single fields.
    /// </summary>
    public interface IUserRepository
    {
        /// <summary>
        /// Updates the setting for saving password to UI-client local storage
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param
        /// <param name="savePasswordForSubmit">Indicates wheteher password is to be saved to UI-client local
        /// storage for automatic usage when submitting orders</param>
        /// <returns>Response <see cref="SetSavePasswordForSubmitResult"/></returns>
        Task<SetSavePasswordForSubmitResult> SetSavePasswordForSubmitAsync(Guid sessionId, bool savePasswordForSubmit);

        /// <summary>
        /// Persists the currently selected favorite lab quick access button on the back end
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="lastSelectedFavoriteReceiverId">the receiver id of the currently used favorite lab</param>
        /// <returns>Response <see cref="SetLastSelectedFavoriteLabResult"/></returns>
        Task<SetLastSelectedFavoriteLabResult> SetLastSelectedFavoriteLabAsync(Guid sessionId, Guid lastSelectedFavoriteReceiverId);

        /// <summary>
        /// Updates a user account
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        /// <param name="boUser">user to be updated</param>
        /// <returns>Response <see cref="UpdateAccountResult"/></returns>
        Task<UpdateAccountResult> UpdateUserAccountAsync(Guid sessionId, User boUser);

        /// <summary>
        /// Gets the user detail.
        /// </summary>
        /// <param name="sessionId">session id used for user identification</param>
        Task<GetUserDetailResult> GetUserDetailAsync(Guid sessionId);
    }
}
