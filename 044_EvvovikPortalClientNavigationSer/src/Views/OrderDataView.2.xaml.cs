using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for OrderDataView.xaml
    /// </summary>
    public partial class OrderDataView : ContentControl
    {
        public OrderDataView()
        {
            // InitializeComponent loads the XAML and builds the view's elements, so it has to run
            // before anything touches them.
            InitializeComponent();
        }
    }
}
