using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// List entry for one chat member (ChatMemberEntryViewModel).
    /// </summary>
    public interface IChatMemberEntryViewModel : IViewModelBase
    {
        MessagingUser User { get; set; }

        bool SkypeVisible { get; set; }

        bool UserCanSkype { get; set; }
    }
}
