// Code-behind of the plain view written from its caller (Application.xaml.cs).
using System.Windows;
using Brarario.Setup.Launcher.ViewModels;

namespace Brarario.Setup.Launcher.Views
{
    public partial class WuaWindow : Window
    {
        public WuaWindow()
        {
            InitializeComponent();
        }

        private void UpdateButton_Click(object sender, RoutedEventArgs e)
        {
            ((WuaWindowViewModel)DataContext).RunUpdate();
        }
    }
}
