/*
 * Declares asynchronous user calls: setting the save-password-for-submit flag and the last
 * selected favorite receiver, updating the account from a User, and fetching user details.
 */
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
  public interface IUserData
  {
    Task<SetSavePasswordForSubmitResult> SetSavePasswordForSubmitAsync(bool savePasswordForSubmit);
    Task<SetLastSelectedFavoriteLabResult> SetLastSelectedFavoriteReceiverAsync(System.Guid lastSelectedFavoriteReceiverId);
    Task<UpdateAccountResult> UpdateUserAccountAsync(User userToUpdate);
    Task<GetUserDetailResult> GetUserAsync();
  }
}
