using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for InLabOrderListView.xaml
    /// </summary>
    public partial class InLabOrderListView : ContentControl
    {
        public InLabOrderListView()
        {
            InitializeComponent();
        }
    }
}
