/*
 * Holds the state of one action button in an order list row and raises PropertyChanged for each
 * property it sets, so bindings follow every change.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// One action button of an order list row; the list that owns the row sets its command, and an
    /// action without a command is not shown.
    /// </summary>
    public class OrderListActionViewModel : IOrderListActionViewModel, INotifyPropertyChanged
    {
        private ICommand command;
        private bool hasAdditionalActionOnTheRight;
        private bool isVisible;
        private string description;
        private Geometry contentGeometry;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setting the command also sets IsVisible, so assigning null hides the button and any
        /// command shows it; a later direct write to IsVisible lasts only until Command is set
        /// again.
        /// </summary>
        public ICommand Command
        {
            get => command;
            set
            {
                command = value;
                onPropertyChanged();
                IsVisible = value != null;
            }
        }

        public bool HasAdditionalActionOnTheRight { get => hasAdditionalActionOnTheRight; set { hasAdditionalActionOnTheRight = value; onPropertyChanged(); } }

        public bool IsVisible { get => isVisible; set { isVisible = value; onPropertyChanged(); } }

        public string Description { get => description; set { description = value; onPropertyChanged(); } }

        public Geometry ContentGeometry { get => contentGeometry; set { contentGeometry = value; onPropertyChanged(); } }

        /// <summary>
        /// Every setter calls this without comparing old and new values, so writing the same value
        /// still raises PropertyChanged; CallerMemberName supplies the setter's property name.
        /// </summary>
        private void onPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
