// Code-behind of the plain view written from its caller (Application.xaml.cs).
using System.Windows;

namespace Brarario.Setup.Launcher.Views
{
    public partial class ErrorWindow : Window
    {
        public ErrorWindow()
        {
            InitializeComponent();
        }
    }
}
