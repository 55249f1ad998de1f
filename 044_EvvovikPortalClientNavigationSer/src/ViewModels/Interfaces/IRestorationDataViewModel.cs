using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using System.Collections.Generic;
using System.Windows.Input;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel. Is the root viewmodel for the restoration data of an order.
    /// </summary>
    public interface IRestorationDataViewModel : IViewModelBase
    {
        /// <summary>
        /// Gets the SelectToothCommand property.
        /// Changes the tooth in the tooth chart usercontrol to the one associated with the given toothnumber.
        /// </summary>
        ICommand SelectToothCommand { get; }


        /// <summary>
        /// Gets or sets the order restorations.
        /// </summary>
        /// <value>The order restorations.</value>
        List<IRestorationEntryViewModel> OrderRestorations { get; set; }


        /// <summary>
        /// Gets or sets the name of the patient.
        /// </summary>
        /// <value>The name of the patient.</value>
        string PatientName { get; set; }

        /// <summary>
        /// Gets the type of the portal client.
        /// </summary>
        /// <value>The type of the portal client.</value>
        PortalClientType PortalClientType { get;}

        /// <summary>
        /// Sets the order.
        /// </summary>
        /// <param name="order">The given order.</param>
        void SetOrder(Order order);

    }
}
