/*
 * Forwards user account requests to the user repository together with the current session id. Each
 * method checks that a session exists and throws instead of calling when a precondition fails;
 * otherwise it returns the repository's result unchanged.
 */
using System;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.DataService.Repository.Interface;
using System.Threading.Tasks;
using WpfUtil = Wpf.Util;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
    public class UserData : Domain.RuntimeData.Interface.IUserData
    {
        private readonly IUserRepository repository;
        private readonly Domain.RuntimeData.Interface.IRuntimeData runtimeData;

        public UserData(IUserRepository userRepository, Domain.RuntimeData.Interface.IRuntimeData runtimeData)
        {
            repository = userRepository;
            this.runtimeData = runtimeData;
        }

        /// <summary>
        /// The flag is forwarded as is; both true and false are accepted.
        /// </summary>
        public virtual async Task<SetSavePasswordForSubmitResult> SetSavePasswordForSubmitAsync(bool savePasswordForSubmit)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            if (repository == null)
            {
                throw new RepositoryException("user");
            }

            return await repository.SetSavePasswordForSubmitAsync(runtimeData.SessionId, savePasswordForSubmit);
        }

        /// <summary>
        /// The receiver id goes to the repository's SetLastSelectedFavoriteLabAsync. An empty Guid
        /// is rejected before any request, after the session and repository checks.
        /// </summary>
        public virtual async Task<SetLastSelectedFavoriteLabResult> SetLastSelectedFavoriteReceiverAsync(Guid lastSelectedFavoriteReceiverId)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            if (repository == null)
            {
                throw new RepositoryException("user");
            }

            if (lastSelectedFavoriteReceiverId == Guid.Empty)
            {
                throw new System.ArgumentException("lastSelectedFavoriteLabId is empty");
            }

            return await repository.SetLastSelectedFavoriteLabAsync(runtimeData.SessionId, lastSelectedFavoriteReceiverId);
        }

        /// <summary>
        /// Rejects a null user after the session check and sends the whole object along with the
        /// session id.
        /// </summary>
        public virtual async Task<UpdateAccountResult> UpdateUserAccountAsync(User userToUpdate)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            if (userToUpdate == null)
            {
                throw new ArgumentException("User is empty");
            }

            return await repository.UpdateUserAccountAsync(runtimeData.SessionId, userToUpdate);
        }

        /// <summary>
        /// Takes no arguments; the user detail is looked up by the session id alone.
        /// </summary>
        public virtual async Task<GetUserDetailResult> GetUserAsync()
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            if (repository == null)
            {
                throw new RepositoryException("user");
            }

            return await repository.GetUserDetailAsync(runtimeData.SessionId);
        }
    }
}
