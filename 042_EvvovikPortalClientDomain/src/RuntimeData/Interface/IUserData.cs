using System;
using System.Threading.Tasks;

using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    /// <summary>
    /// Account calls for the logged-in user. None take a cancellation token. UpdateUserAccountAsync
    /// may not accept every property of the given User on the server.
    /// </summary>
    public interface IUserData
    {
        /// <summary>
        /// Whether the user will be asked for a password before a dental case is submitted or his password is used (on workstations with multiple logins - multi-user enabled).
        /// </summary>
        Task<SetSavePasswordForSubmitResult> SetSavePasswordForSubmitAsync(bool savePasswordForSubmit);

        /// <summary>
        /// Updates user account on server.
        /// </summary>
        /// <param name="lastSelectedFavoriteReceiverId">The receiver id that was last selected by the dentist. This receiver is availble as a pinned in orderlist select form (Favorite Receivers).</param>
        Task<SetLastSelectedFavoriteLabResult> SetLastSelectedFavoriteReceiverAsync(Guid lastSelectedFavoriteReceiverId);

        /// <summary>
        /// Updates user account on server.
        /// </summary>
        /// <param name="userToUpdate">The user objects holds all possible editable properties. See <see cref="User"/>Not all poperties will be accepted an portal server. Redundant patient information must be deleted.</param>
        Task<UpdateAccountResult> UpdateUserAccountAsync(User userToUpdate);

        /// <summary>
        /// Returns full user account information.
        /// </summary>
        Task<GetUserDetailResult> GetUserAsync();
    }
}
