/*
 * A modal window, derived from LanreLixModalWindow, that holds a bindable view model and switches
 * between a compact centered layout and a wide-margin stretched layout through the Fullscreen
 * property.
 */
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using System.Windows;
using System.Windows.Controls;
using FenraNo.CustomControls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for ModalWindow.xaml
    /// </summary>
    public partial class ModalWindow : LanreLixModalWindow
    {
        /// <summary>
        /// Registered with a null default, so ViewModel stays null until something binds or sets
        /// it.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(IViewModelBase), typeof(ModalWindow), new PropertyMetadata(null));

        public IViewModelBase ViewModel
        {
            get { return (IViewModelBase)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        /// <summary>
        /// A plain field behind a CLR property, so Fullscreen cannot be a binding target and raises
        /// no change notification.
        /// </summary>
        private bool fullscreen;
        public bool Fullscreen
        {
            get => fullscreen;
            set => setFullscreen(value);
        }

        public ModalWindow()
        {
            InitializeComponent();
            this.ContentMargin = new Thickness(20);
            // Only the 20-unit margin is set here; content alignments keep their markup or
            // inherited values until Fullscreen is first assigned.
            fullscreen = false;
        }

        private void setFullscreen(bool newValue)
        {
            fullscreen = newValue;

            // Every set reapplies margin and both alignments, even when the value is unchanged.
            if (fullscreen)
            {
                this.ContentMargin = new Thickness(100);
                this.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                this.VerticalContentAlignment = VerticalAlignment.Stretch;
            }
            else
            {
                this.ContentMargin = new Thickness(20);
                this.HorizontalContentAlignment = HorizontalAlignment.Center;
                this.VerticalContentAlignment = VerticalAlignment.Center;
            }
        }
    }
}
