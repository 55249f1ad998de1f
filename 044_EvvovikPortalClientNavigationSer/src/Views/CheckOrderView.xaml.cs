/*
 * Code-behind for a ContentControl view that only loads its XAML; the markup defines all content.
 */
using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for CheckOrderView.xaml
    /// </summary>
    public partial class CheckOrderView : ContentControl
    {
        public CheckOrderView()
        {
            InitializeComponent();
        }
    }
}
