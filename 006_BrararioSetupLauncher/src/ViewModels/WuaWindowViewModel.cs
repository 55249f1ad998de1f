// Written from its callers (Application.xaml.cs): the model of the WuaWindow; it runs the update scripts
// through Update1Worker and Update2Worker and closes the window when they are done.
using System.Threading.Tasks;
using Brarario.Setup.Launcher.Views;

namespace Brarario.Setup.Launcher.ViewModels
{
    /// <summary>
    /// Shown when the Windows Update agent is too old. RunUpdate runs Scripts\Update1.cmd and then
    /// Scripts\Update2.cmd; the window closes when the second one is done. A missing script or a
    /// declined UAC prompt raises no UpdateDone, so the window then stays open.
    /// </summary>
    public class WuaWindowViewModel
    {
        private readonly WuaWindow _window;

        public WuaWindowViewModel(WuaWindow window)
        {
            _window = window;
        }

        public string ProductText { get; set; }

        public void RunUpdate()
        {
            var update1 = new Update1Worker();
            var update2 = new Update2Worker();
            update1.UpdateDone += (s, e) => update2.DoWork();
            update2.UpdateDone += (s, e) => _window.Dispatcher.Invoke(() => _window.Close());
            // the workers wait for their scripts, so they run off the UI thread
            Task.Run(() => update1.DoWork());
        }
    }
}
