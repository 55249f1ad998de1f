using Evvovik.PortalClient.Domain.Model;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel holding the order data.
    /// </summary>
    public interface IOrderDataViewModel : IViewModelBase
    {
        /// <summary>
        /// Gets the AddLabToFavouritsCommand property.
        /// Adds the currently selected receiver to the current favourite receiver list.
        /// </summary>
        ICommand AddLabToFavouritsCommand { get; }

        /// <summary>
        /// The default time span to be used for new orders
        /// </summary>
        TimeSpan DefaultTime { get; }

        /// <summary>
        /// Gets the SelectLabCommand property.
        /// Opens a window for receiver selection.
        /// </summary>
        ICommand SelectLabCommand { get; }


        /// <summary>
        /// Gets or sets the favourite receiver list.
        /// </summary>
        /// <value>The favourite receiver list.</value>
        ObservableCollection<Company> FavouriteReceiverList { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Patient data should be anonymized or not
        /// </summary>
        /// <value><c>true</c> if [anonymize data]; otherwise, <c>false</c>.</value>
        bool AnonymizeData { set; get; }

        /// <summary>
        /// Gets or sets a value indicating whether the anonymize checkbox is enabled. 
        /// <c>true</c> default. 
        /// Disabled in the AdminPortal while the model is in creation state.
        /// <c>false</c> if the user should not be able to change the value of 
        /// <see cref="AnonymizeData"/>.
        /// </summary>
        bool AnonymizeCheckboxEnabled { get; set; }


        /// <summary>
        /// Gets a value indicating whether this instance has pending changes.
        /// true if there are pending changes on the order.
        /// </summary>
        bool HasPendingChanges { get; }


        /// <summary>
        /// Adds the receiver to favourites.
        /// </summary>
        void AddReceiverToFavourites(Object parameter);

        /// <summary>
        /// Sets the current order to newest version.
        /// </summary>
        Task<Order> SetCurrentOrderToNewestVersion();

        /// <summary>
        /// Selects the command called receiver asynchronous.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        Task SelectReceiverAsync(Object parameter);

        /// <summary>
        /// Initializes the properties in this ViewModel that are dependant on the ViewModel itself.
        /// </summary>
        Task InitializePropertiesAsync();

        /// <summary>
        /// Validates the order data.
        /// </summary>
        Task ValidateOrderDataAsync();

        /// <summary>
        /// Initialize the order object to update its data.
        /// </summary>
        Task UpdateOrderAsync();

        /// <summary>
        /// Determines if the command to cancel a file download can be called.
        /// </summary>
        /// <param name="parameter">not used</param>
        /// <returns>True if CurrentOrder is not null.</returns>
        bool CanCancelFileDownload(Object parameter);
       
        /// <summary>
        /// Determines if the command to show an additional file can be called.
        /// </summary>
        /// <param name="parameter">not used</param>
        /// <returns>True if CurrentOrder is not null.</returns>
        bool CanShowAdditionalFile(Object parameter);

        /// <summary>
        /// Cancels the file downloads.
        /// </summary>
        void CancelFileDownloads();

        /// <summary>
        /// Sets the order.
        /// </summary>
        /// <param name="order">The order.</param>
        Task SetOrderAsync(Order order);

        /// <summary>
        /// Handles possible changes when submitting an order, eihter by user prompt asking of the changes should 
        /// be discarded or saved to DB, or automatically in case of an uneditable state.
        /// </summary>
        /// <returns>True if changes were saved to DB; otherwise false.</returns>
        Task<bool> HandlePossibleChangesOnExitAsync();
    }
}
