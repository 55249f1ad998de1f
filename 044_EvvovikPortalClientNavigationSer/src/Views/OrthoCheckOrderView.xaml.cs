/*
 * Code-behind for a ContentControl view whose constructor only loads the XAML-defined layout and
 * bindings.
 */
using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for OrthoCheckOrderView.xaml
    /// </summary>
    public partial class OrthoCheckOrderView : ContentControl
    {
        public OrthoCheckOrderView()
        {
            InitializeComponent();
        }
    }
}
