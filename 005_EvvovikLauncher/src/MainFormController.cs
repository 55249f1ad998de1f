/*
 * Links the framework's Startup events to the main form's tray icon and timer. Finding a server
 * either stops the timer and shows an info balloon, or shows a warning. Losing the connection
 * restarts the timer with a warning.
 */
using System;
using System.Windows.Forms;
using Evvovik.Framework;
using Evvovik.Framework.Application.Interface;
using Evvovik.Launcher.Form;

namespace Evvovik.Launcher
{
    internal class MainFormController
    {
        private readonly Startup _framework;
        private readonly MainForm _parent;

        public MainFormController(MainForm parent)
        {
            _parent = parent;
            _framework = new Startup();
            _framework.LauncherLostConnection += OnFrameworkLauncherLostConnection;
            _framework.ServerFound += OnFrameworkServerFound;
            _parent.NotifyIcon.BalloonTipTitle = AboutForm.AssemblyTitle;
            _parent.NotifyIcon.Text = AboutForm.AssemblyTitle;
        }

        private void OnFrameworkServerFound(object sender, EventArgs e)
        {
            string message;
            var result = _parent.ClientApplication.GetFrameworkResult(out message);
            // A null result counts as failure, as does false, and shows the message as a warning.
            if ((result.HasValue) && (result.Value))
            {
                _parent.SetTimer(false);
                _parent.SetNotifyIcon( message, ToolTipIcon.Info);
                return;
            }
            _parent.SetNotifyIcon(message, ToolTipIcon.Warning);
        }

        private void OnFrameworkLauncherLostConnection(object sender, EventArgs e)
        {
            // Turning the timer back on presumably drives reconnection until ServerFound reports
            // success.
            _parent.SetTimer(true);
            _parent.SetNotifyIcon(_parent.ClientApplication.LostTheConnection, ToolTipIcon.Warning);
        }
        
        internal void StartFramework(IApplication application)
        {
            _framework.Start(application);
        }

        public bool IsStarted
        {
            get
            {
                // True only when IsStarted holds a value and that value is true; null counts as
                // not started.
                return _framework?.IsStarted != null && (_framework.IsStarted.HasValue && _framework.IsStarted.Value);
            }
        }

        internal Startup Framework
        {
            get { return _framework; }
        }

        internal void StopFramework()
        {
            _framework.Stop();
        }
    }
}
