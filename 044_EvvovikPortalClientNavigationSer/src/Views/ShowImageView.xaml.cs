using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for ShowImageView.xaml
    /// </summary>
    public partial class ShowImageView : ContentControl
    {
        public ShowImageView()
        {
            // Builds the view's elements from its XAML.
            InitializeComponent();
        }
    }
}
