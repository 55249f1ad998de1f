using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView : ContentControl
    {
        public LoginView()
        {
            // Builds the view's elements from its XAML.
            InitializeComponent();
        }
    }
}
