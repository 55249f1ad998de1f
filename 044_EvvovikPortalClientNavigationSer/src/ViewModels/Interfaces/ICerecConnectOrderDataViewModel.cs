using Evvovik.PortalClient.Domain.Model;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Represents all required user input data for a cerec connect orders.
    /// </summary>
    public interface ICerecConnectOrderDataViewModel : IViewModelBase, INotifyPropertyChanged
    {
        ICommand AddLabToFavouritsCommand
        {
            get;
        }

        ICommand SelectLabCommand { get; }

        /// <summary>
        /// Replacing the whole collection reaches WPF bindings only through PropertyChanged for
        /// this property; item changes are reported by the collection itself.
        /// </summary>
        ObservableCollection<Lab> FavouriteLabList
        {
            get;
            set;
        }

        bool HasPendingChanges
        {
            get;
        }

        /// <summary>
        /// Adds the lab to favourits.
        /// </summary>
        void AddLabToFavourits(object parameter);

        /// <summary>
        /// Sets the order to the newest version (from backend).
        /// </summary>
        Task<Order> SetCurrentOrderToNewestVersion();

        /// <summary>
        /// The object parameter matches ICommand.Execute, so a command can pass its parameter
        /// straight through.
        /// </summary>
        Task SelectLabAsync(object parameter);

        /// <summary>
        /// Initializes the properties.
        /// </summary>
        Task InitializePropertiesAsync();

        Task ValidateOrderDataAsync();

        Task UpdateOrderAsync();

        /// <summary>
        /// Same shape as ICommand.CanExecute(object).
        /// </summary>
        bool CanCancelFileDownload(object parameter);

        bool CanShowAdditionalFile(object parameter);

        void CancelFileDownloads();

        Task SetOrderAsync(Order order);
    }
}
