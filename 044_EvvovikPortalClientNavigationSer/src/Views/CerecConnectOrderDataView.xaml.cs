using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for CerecConnectOrderDataView.xaml
    /// </summary>
    public partial class CerecConnectOrderDataView : ContentControl
    {
        public CerecConnectOrderDataView()
        {
            InitializeComponent();
        }
    }
}
