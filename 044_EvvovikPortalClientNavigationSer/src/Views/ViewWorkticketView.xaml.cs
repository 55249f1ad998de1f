/*
 * Code-behind for a ContentControl view that only calls InitializeComponent; content and bindings
 * come from XAML.
 */
using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for ViewWorkticketView.xaml
    /// </summary>
    public partial class ViewWorkticketView : ContentControl
    {
        public ViewWorkticketView()
        {
            InitializeComponent();
        }
    }
}
