using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for OrderModelView.xaml
    /// </summary>
    public partial class OrderModelView : ContentControl
    {
        public OrderModelView()
        {
            InitializeComponent();
        }
    }
}
