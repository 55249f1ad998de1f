using System;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel for a media object that can be displayed.
    /// </summary>
    public interface IShowVideoViewModel : IViewModelBase
    {
        /// <summary>
        /// Gets or sets the name of the file to be shown. This property will be set via constructor usually.
        /// </summary>
        /// <value>The image file path.</value>
        Uri FileName { get; set; }
    }
}
