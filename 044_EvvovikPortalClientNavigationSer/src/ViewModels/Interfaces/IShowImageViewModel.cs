using System.Windows.Media.Imaging;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel for showing an image.
    /// </summary>
    public interface IShowImageViewModel : IViewModelBase
    {
        /// <summary>
        /// Gets or sets the image to show.
        /// </summary>
        /// <value>The image.</value>
        BitmapImage Image { get; set; }
    }
}
