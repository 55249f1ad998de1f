/*
 * Code-behind for a ContentControl view whose constructor only loads the XAML, leaving layout and
 * bindings to the markup.
 */
using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for CerecConnectOrderListView.xaml
    /// </summary>
    public partial class CerecConnectOrderListView : ContentControl
    {
        public CerecConnectOrderListView()
        {
            InitializeComponent();
        }
    }
}
