/*
 * Code-behind for a ContentControl view that only calls InitializeComponent; everything it shows
 * is defined in its XAML markup.
 */
using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for CerecConnectSubmittedOrderListView.xaml
    /// </summary>
    public partial class CerecConnectSubmittedOrderListView : ContentControl
    {
        public CerecConnectSubmittedOrderListView()
        {
            InitializeComponent();
        }
    }
}
