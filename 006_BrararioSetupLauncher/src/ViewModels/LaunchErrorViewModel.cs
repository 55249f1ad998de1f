// Written from its callers (Application.xaml.cs): the model of the ErrorWindow, filled before it is shown.
namespace Brarario.Setup.Launcher.ViewModels
{
    /// <summary>
    /// Product name and error text shown by the ErrorWindow.
    /// </summary>
    public class LaunchErrorViewModel
    {
        public string ProductText { get; set; }

        public string ErrorText { get; set; }
    }
}
