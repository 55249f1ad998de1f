using System.Windows;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces
{
    /// <summary>
    /// Defines an interface for changing and retrieving settings for floating control size and position.
    /// </summary>
    public interface IFloatingControlHelper
    {
        /// <summary>
        /// Saves the <see cref="FloatingLocation"/> depending on the setting <see cref="UISettingsKeys.RememberMovingAndSizing"/>.
        /// </summary>
        /// <param name="FloatingLocation">The set of coordinates representign the floating location of a ui control (e.g. login window, chat overview). This value can be null.</param>
        void SaveFloatingLocation(Point? FloatingLocation);

        /// <summary>
        /// Retrieves the <see cref="FloatingLocation"/> depending on the setting <see cref="UISettingsKeys.RememberMovingAndSizing"/>.
        /// </summary>
        /// <param name="FloatingLocation">The set of coordinates representign the floating location of a ui control (e.g. login window, chat overview). This value can be null.</param>
        /// <returns>The floating location.</returns>
        Point? GetFloatingLocation(Point? FloatingLocation);

        /// <summary>
        /// Saves the <see cref="FloatingSize"/> depending on the setting <see cref="UISettingsKeys.RememberMovingAndSizing"/>.
        /// </summary>
        /// <param name="FloatingSize">the size of a ui control (e.g. login window, chat overview). This value can be null.</param>
        void SaveFloatingSize(Size? FloatingSize);

        /// <summary>
        /// Retrieves the <see cref="FloatingSize"/> depending on the setting <see cref="UISettingsKeys.RememberMovingAndSizing"/>.
        /// </summary>
        /// <param name="FloatingSize">The floating size (width and height) of a ui control (e.g. login window, chat overview). This value can be null.</param>
        /// <returns>The floating size.</returns>
        Size? GetFloatingSize(Size? FloatingSize);
    }
}
