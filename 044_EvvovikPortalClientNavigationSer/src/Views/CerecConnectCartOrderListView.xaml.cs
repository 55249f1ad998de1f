/*
 * Code-behind for a ContentControl view that only loads its XAML layout; all content comes from
 * the markup.
 */
using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for CerecConnectCartOrderListView.xaml
    /// </summary>
    public partial class CerecConnectCartOrderListView : ContentControl
    {
        public CerecConnectCartOrderListView()
        {
            InitializeComponent();
        }
    }
}
