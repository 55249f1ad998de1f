/*
 * Code-behind for a ContentControl view that only loads its XAML; the markup defines everything
 * shown.
 */
using System.Windows.Controls;

namespace Evvovik.PortalClient.NavigationService.Views
{
    /// <summary>
    /// Interaction logic for SubmitCartView.xaml
    /// </summary>
    public partial class SubmitCartView : ContentControl
    {
        public SubmitCartView()
        {
            InitializeComponent();
        }
    }
}
