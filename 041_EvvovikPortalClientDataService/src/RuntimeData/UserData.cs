/*
 * Forwards user account and preference calls to the user repository, always under the current
 * session. Each method first throws SessionException when runtimeData holds no session. Most
 * methods also throw RepositoryException when no repository is set. The repository's result is
 * returned unchanged, so status handling is left to the caller.
 */
using System.Threading.Tasks;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
    /// <summary>
    ///     Handles dynamic application data locally and by calling
    ///     the repository for saving remote data
    ///     Main User interaction purposes: User settings, Order settings, GlobalData
    /// </summary>
    public class UserData : IUserData
    {
        private readonly IUserRepository repository;
        private readonly IRuntimeData runtimeData;

        public UserData(IUserRepository userRepository,
            IRuntimeData runtimeData)
        {
            this.repository = userRepository;
            this.runtimeData = runtimeData;
        }

        /// <summary>
        /// Stores whether the password is kept for submit; the flag is sent as given, and false is
        /// as valid as true.
        /// </summary>
        public virtual async Task<SetSavePasswordForSubmitResult> SetSavePasswordForSubmitAsync(bool savePasswordForSubmit)
        {
            if (this.runtimeData.SessionId.Equals(System.Guid.Empty))
            {
                throw new SessionException("");
            }

            if (this.repository == null)
            {
                throw new RepositoryException("user");
            }

            return await this.repository.SetSavePasswordForSubmitAsync(this.runtimeData.SessionId, savePasswordForSubmit);
        }

        /// <summary>
        /// Stores the receiver last chosen as a favourite, through the repository's favourite-lab
        /// call.
        /// </summary>
        public virtual async Task<SetLastSelectedFavoriteLabResult> SetLastSelectedFavoriteReceiverAsync(System.Guid lastSelectedFavoriteReceiverId)
        {
            if (this.runtimeData.SessionId.Equals(System.Guid.Empty))
            {
                throw new SessionException("");
            }

            if (this.repository == null)
            {
                throw new RepositoryException("user");
            }

            // An empty id is rejected after the session and repository checks, so a missing
            // session is reported first.
            if (lastSelectedFavoriteReceiverId == System.Guid.Empty)
            {
                throw new System.ArgumentException("lastSelectedFavoriteLabId is empty");
            }

            return await this.repository.SetLastSelectedFavoriteLabAsync(this.runtimeData.SessionId, lastSelectedFavoriteReceiverId);
        }

        /// <summary>
        /// Sends the changed user to the repository; a null user throws ArgumentException after the
        /// session check.
        /// </summary>
        public virtual async Task<UpdateAccountResult> UpdateUserAccountAsync(User userToUpdate)
        {
            if (this.runtimeData.SessionId.Equals(System.Guid.Empty))
            {
                throw new SessionException("");
            }

            if (userToUpdate == null)
            {
                throw new System.ArgumentException("User is empty");
            }

            return await this.repository.UpdateUserAccountAsync(this.runtimeData.SessionId, userToUpdate);
        }

        /// <summary>
        /// Reads the details of the user who owns the current session; no other user can be
        /// requested.
        /// </summary>
        public virtual async Task<GetUserDetailResult> GetUserAsync()
        {
            if (this.runtimeData.SessionId.Equals(System.Guid.Empty))
            {
                throw new SessionException("");
            }

            if (this.repository == null)
            {
                throw new RepositoryException("user");
            }

            return await this.repository.GetUserDetailAsync(this.runtimeData.SessionId);
        }
    }
}
