using Evvovik.PortalClient.Domain.Model;
using System;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel for a collection of restorations.
    /// </summary>
    public interface IOrderRestorationsViewModel : IViewModelBase
    {
        /// <summary>
        /// Sets the selected restoration.
        /// Don't call this method directly, because it doesn't change any ui. Instead, since this class ignores the ui if it would be rendered, call
        /// <see cref="IRestorationDataViewModel.SetSelectedRestoration(Restoration)"/> on the <see cref="IRestorationDataViewModel"/> to 
        /// change both, the ui and this class.
        /// </summary>
        /// <param name="restoration">The restoration.</param>
        /// <exception cref="InvalidOperationException">Code is not tested but has been saved for future use.</exception>
        void SetSelectedRestoration(Restoration restoration);

        /// <summary>
        /// Action that is triggered if the selected restoration changes.
        /// </summary>
        /// <value>The restoration selection change.</value>
        Action<IRestorationEntryViewModel> SelectedRestorationChanged { get; set; }
    }
}
