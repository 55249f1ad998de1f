using Evvovik.PortalClient.Domain.Model;
using System;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel for a restoration element entry.
    /// </summary>
    public interface IRestorationElementEntryViewModel
    {
        /// <summary>
        /// Gets or sets the restoration element.
        /// </summary>
        /// <value>The restoration element.</value>
        RestorationElement RestorationElement { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is the current selected restoration element.
        /// </summary>
        /// <value><c>true</c> if this is the current selected restoration element; otherwise, <c>false</c>.</value>
        bool IsSelected { get; set; }

        /// <summary>
        /// Initializes this viewmodel object with a given restoration element.
        /// </summary>
        /// <param name="restoration">The restoration.</param>
        /// <param name="restorationElement">The restoration element.</param>
        /// <param name="changedAction">Action to set this restoration element as the selected element</param>
        void InitWithRestorationAndElement(Restoration restoration, RestorationElement restorationElement, Action<IRestorationElementEntryViewModel> changedAction);


        /// <summary>
        /// Gets or sets the material of the restoration element, if available.
        /// </summary>
        string Material { set; get; }

        /// <summary>
        /// Gets or sets the material class of the restoration element, if available.
        /// </summary>
        string MaterialClass { set; get; }

    }
}
