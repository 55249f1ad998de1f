using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines an interface for showing an additional file.
    /// </summary>
    public interface IAdditionalFileViewModel : IViewModelBase
    {
        /// <summary>
        /// The file to be shown.
        /// </summary>
        File File { get; set; }

        /// <summary>
        /// Determines if calls to <see cref="ShowAdditionalFileCommand"/> can be made.
        /// </summary>
        /// <param name="parameter">Not used</param>
        /// <returns>true if <see cref="File"/> is not null.</returns>
        bool CanShowAdditionalFile(object parameter);
    }
}
