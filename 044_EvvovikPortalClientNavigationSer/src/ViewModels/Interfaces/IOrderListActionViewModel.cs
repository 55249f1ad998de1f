using System.Windows.Input;
using System.Windows.Media;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel with options for an action within a row of an order list.
    /// </summary>
    public interface IOrderListActionViewModel
    {
        /// <summary>
        /// The command that belongs to an action.
        /// </summary>
        ICommand Command { get; set; }

        /// <summary>
        /// Indicates if there is at least one other action on the right side of the current one.
        /// </summary>
        bool HasAdditionalActionOnTheRight { get; set; }

        /// <summary>
        /// Indicates if the command is visible.
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// For displaying a tooltip describing what the action is meant to do.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// The path defining a ContentGeometry, which are typically used for action icons.
        /// </summary>
        Geometry ContentGeometry { get; set; }
    }
}
