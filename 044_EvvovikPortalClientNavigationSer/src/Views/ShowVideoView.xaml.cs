using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for ShowVideoView.xaml
    /// </summary>
    public partial class ShowVideoView : ContentControl
    {
        public ShowVideoView()
        {
            // Builds the view's elements from its XAML.
            InitializeComponent();
        }
    }
}
