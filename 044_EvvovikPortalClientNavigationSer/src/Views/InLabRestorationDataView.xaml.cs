using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for InLabRestorationDataView.xaml
    /// </summary>
    public partial class InLabRestorationDataView : ContentControl
    {
        public InLabRestorationDataView()
        {
            InitializeComponent();
        }
    }
}
