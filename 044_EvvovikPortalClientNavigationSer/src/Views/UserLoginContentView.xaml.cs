/*
 * Code-behind for a ContentControl view whose constructor only loads the XAML, where all layout is
 * defined.
 */
using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for UserLoginContentView.xaml
    /// </summary>
    public partial class UserLoginContentView : ContentControl
    {
        public UserLoginContentView()
        {
            InitializeComponent();
        }
    }
}
