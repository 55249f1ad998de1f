/*
 * Defines the contract shared by the portal's view models: change notification, title and close
 * flags, a read-only current order, and settable delegates. Through these delegates the view model
 * asks whoever wires them for state machine actions, step menu updates, waiting indicators, file
 * opening and order lookups.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Nova;
using Evvovik.PortalClient.Domain.StateMachine;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    public interface IViewModelBase : INotifyPropertyChanged
    {
        string TitleText { get; set; }

        bool InputFinished { get; set; }

        bool IsCloseable { get; set; }

        bool PreventMainInteractionDuringOverlay { get; set; }

        Order CurrentOrder { get; }

        /// <summary>
        /// Returns a Task, so the view model can await the requested state machine action before
        /// going on.
        /// </summary>
        Func<StateMachineActionRequest, object, Task> StateMachineActionRequested { get; set; }

        Action<StepMenuItemFunction, bool, bool, bool, bool, bool, bool> UpdateStepMenuItemActionRequested { get; set; }

        Action ShowWaitingIndicatorRequested { get; set; }

        Action HideWaitingIndicatorRequested { get; set; }

        Action<File> OpenFileRequested { get; set; }

        Func<Guid, Task<Order>> GetOrderAsyncRequested { get; set; }

        Func<VisibilityMode> GetCurrentVisibilityRequested { get; set; }

        Func<bool> GetCurrentShowOrderEnabledFlagRequested { get; set; }

        void ShowWaitingIndicator();

        void HideWaitingIndicator(bool calledInternally = true);

        /// <summary>
        /// These two are meant to be called as a pair, once when a message box opens and once when
        /// it closes.
        /// </summary>
        void MessageBoxShowing();
        void MessageBoxClosed();
    }
}
