using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for AcceptOrderView.xaml
    /// </summary>
    public partial class AcceptOrderView : ContentControl
    {
        public AcceptOrderView()
        {
            InitializeComponent();
        }
    }
}
