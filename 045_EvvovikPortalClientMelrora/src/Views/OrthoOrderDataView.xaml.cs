/*
 * Code-behind for a WPF ContentControl view; its constructor only calls InitializeComponent to
 * load the markup from its XAML file.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.Melrora.Views
{
    /// <summary>
    /// Interaktionslogik für OrthoOrderDataView.xaml
    /// </summary>
    public partial class OrthoOrderDataView : ContentControl
    {
        public OrthoOrderDataView()
        {
            InitializeComponent();
        }
    }
}
