/*
 * Code-behind for a ContentControl view that only calls InitializeComponent; its content lives in
 * the XAML.
 */
using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for RestorationDataView.xaml
    /// </summary>
    public partial class RestorationDataView : ContentControl
    {
        public RestorationDataView()
        {
            InitializeComponent();
        }
    }
}
