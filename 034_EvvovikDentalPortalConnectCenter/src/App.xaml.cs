using System.Windows;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype
{
    /// <summary>
    /// The tray program: it has no start window; composition builds the view models, the tray icon,
    /// the main view (shown on demand) and opens the notification service. Exit comes from the tray menu.
    /// </summary>
    public partial class App : Application
    {
        private void OnStartup(object sender, StartupEventArgs e)
        {
            CompositionRoot.Initialize();
        }
    }
}
