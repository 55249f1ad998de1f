using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel for a restoration.
    /// </summary>
    public interface IRestorationEntryViewModel
    {
        /// <summary>
        /// Gets or sets the UID of the restoration.
        /// </summary>
        /// <value>The UID.</value>
        Guid Uid { set; get; }

        /// <summary>
        /// Gets or sets a value indicating whether the ui element that represents this viewmodel is expanded.
        /// </summary>
        /// <value><c>true</c> if this instance is expanded; otherwise, <c>false</c>.</value>
        bool IsExpanded { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is the current selected restoration.
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Return the restoration element locations of all top level restoration elements.
        /// This string has a human readable form.
        /// </summary>
        string ToothNumbers { get; }

        /// <summary>
        /// Gets or sets the material.
        /// </summary>
        /// <value>The material.</value>
        string Material { set; get; }

        /// <summary>
        /// Gets or sets the material class.
        /// </summary>
        string MaterialClass { set; get; }

        /// <summary>
        /// Gets or sets the design mode.
        /// </summary>
        /// <value>The design mode.</value>
        string DesignMode { set; get; }

        /// <summary>
        /// Gets or sets the restoration element list.
        /// </summary>
        /// <value>The restoration element list.</value>
        List<IRestorationElementEntryViewModel> RestorationElementList { get; set; }

        /// <summary>
        /// An action that is triggered if the selected restoration element changes.
        /// </summary>
        Action<IRestorationElementEntryViewModel> SelectedRestorationElementChanged { set; get; }

        /// <summary>
        /// Gets or sets the action thta is triggered if the selection state changes.
        /// </summary>
        /// <value>The selection state change.</value>
        Action<IRestorationEntryViewModel> SelectionStateChanged { get; set; }

        /// <summary>
        /// Gets or sets the currently selected restoration element.
        /// </summary>
        /// <value>The currently selected restoration element.</value>
        IRestorationElementEntryViewModel SelectedRestorationElement { get; set; }

        /// <summary>
        /// Initializes the viewmodel with the specified restoration.
        /// </summary>
        /// <param name="restoration">The restoration.</param>
        void InitWithRestoration(Restoration restoration);
    }
}
