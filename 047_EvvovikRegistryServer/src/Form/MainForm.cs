/*
 * Runs the server as a tray application. On load, the form hides itself, applies the saved UI
 * language and starts the framework with a ServerApplication, then shows the start result through
 * the notify icon's balloon, tooltip and icon. The ServerApplication holds the localized texts
 * that the balloons, list entries and dialogs use, so it must exist before the language is
 * applied. The context menu handlers cover the log, restart, configuration in Firefox, the about
 * box, language switching and exit. Exit, session end and the registered exit message all go
 * through Stop, which lets the form close for real and starts a watchdog that ends the process.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Evvovik.Framework;
using Evvovik.Framework.Application;
using Evvovik.Framework.Plugin;
using Evvovik.Registry.Server.Properties;

namespace Evvovik.Registry.Server.Form
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        ///     The registered window message identifier.
        /// </summary>
        private readonly uint RWM_EXIT = RegisterWindowMessage("ExitIdentifier");

        /// <summary>
        /// Created on the first Configuration click and reused after that.
        /// </summary>
        private FirefoxInfo _firefoxInfo;

        /// <summary>
        ///     The state of the icon in event of an error
        ///     will be changed every second
        /// </summary>
        private bool _iconState;

        private readonly Startup _framework;
        /// <summary>
        /// Set only by Stop; until then FormClosing cancels every close request, so the window only
        /// hides and the server keeps running in the tray.
        /// </summary>
        private bool _closeForm;
        private ServerApplication _serverApplication;

        /// <summary>
        /// Used to marshal AddItem(ListViewItem) onto the list view's UI thread.
        /// </summary>
        delegate void SetItemCallback(ListViewItem item);

        /// <summary>
        /// Win32 message sent to windows when the user logs off or the system shuts down.
        /// </summary>
        private const int WM_QUERYENDSESSION = 17;

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint RegisterWindowMessage(string lpString);

        public MainForm()
        {
            InitializeComponent();
            _framework = new Startup();
            // Each time a balloon is shown, its text is copied, trimmed, into the tooltip.
            _notifyIcon.BalloonTipShown += OnNotifyIconBalloonTipShown;
        }

        /// <summary>
        ///     Sets the first 63 chars of the balloon tip text
        ///     the the notify icon since the tool tip text must
        ///     be smaller than 64 chars, if not an exception is fired.
        /// </summary>
        /// <param name="sender">
        ///     The sender
        /// </param>
        /// <param name="e">
        ///     The arguments
        /// </param>
        private void OnNotifyIconBalloonTipShown(object sender, EventArgs e)
        {
            // For example, a 100-character balloon text gives a 63-character tooltip, while an
            // empty text gives an empty tooltip.
            var length = Math.Min(63, _notifyIcon.BalloonTipText.Length);
            _notifyIcon.Text = _notifyIcon.BalloonTipText.Substring(0, length);
        }

        protected override void WndProc( ref Message m )
        {
            // Stop runs before base.WndProc, so the message still gets its default handling
            // afterwards.
            if (m.Msg == WM_QUERYENDSESSION || m.Msg == RWM_EXIT)
            {
                WebApiHelper.Logger.Info("Shutdown or SendMessage occurred, program is closing");
                Stop();
            }
            base.WndProc( ref m );
        }

        /// <summary>
        ///     Handles the Load event of the MainForm,
        ///     hides the debug menu and sets the title text
        /// </summary>
        /// <param name="sender">
        ///     The sender
        /// </param>
        /// <param name="e">
        ///     The arguments
        /// </param>
        private void MainForm_Load(object sender, EventArgs e)
        {
            debugMenuItem.Visible = false;
            // Together with the Minimized state and ShowInTaskbar = false set in
            // InitializeComponent, this leaves the notify icon as the only visible part.
            Visible = false;

            Text = AboutForm.AssemblyTitle;
            StartFramework();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_closeForm)
            {
                return;
            }

            // This is a user close, not a Stop, so the close is cancelled and a balloon says the
            // server is still active.
            e.Cancel = true;

            ShowNotifyIcon("Click this icon at any time for more information", "Evvovik Registry Server is active");
        }

        private void OnShowLogMenuItemClick(object sender, EventArgs e)
        {
            var appFolder = Path.Combine(WebApiHelper.CommonAppDataFolder(WebApiHelper.ApplicationEnum.Server), "logs");
            var log = Path.Combine(appFolder, "logfile.log");

            // When the log file does not exist yet, nothing happens and nothing is reported.
            if ( ! File.Exists( log ) )
            {
                return;
            }

            string errorInformation;

            if (WebApiHelper.StartProcess("notepad.exe", log, out errorInformation))
            {
                return;
            }

            WebApiHelper.Logger.Fatal(errorInformation);
        }

        private void OnExitMenuItemClick(object sender, EventArgs e)
        {
            // Button2 is the default, so pressing Enter answers No and the server keeps running.
            var result = MessageBox.Show(this, _serverApplication.ExitingText, System.Windows.Forms.Application.ProductName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

            if (result != DialogResult.Yes)
            {
                return;
            }

            Stop();
        }

        private void OnAboutMenuItemClick(object sender, EventArgs e)
        {
            var aboutForm = new AboutForm();

            aboutForm.ShowDialog();
        }

        private void OnRestartMenuItemClick(object sender, EventArgs e)
        {
            var result = MessageBox.Show(this, _serverApplication.RestartingText, System.Windows.Forms.Application.ProductName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

            if (result != DialogResult.Yes)
            {
                return;
            }

            WebApiHelper.Restart(true);
        }

        private void OnConfigurationMenuItemClick(object sender, EventArgs e)
        {
            var configUrl = _serverApplication.ConfigurationUri;
            if (_firefoxInfo == null)
            {
                _firefoxInfo = new FirefoxInfo();
            }

            bool result;

            // A running Firefox is asked to show the URL. Otherwise an installed Firefox is
            // started, and if none is installed, the portable executable at this relative path is
            // tried.
            if (_firefoxInfo.IsFireFoxProcessRunning())
            {
                result = _firefoxInfo.ShowConfigUrlWithFireFox(configUrl);
            }
            else
            {
                if (FirefoxInfo.IsFireFoxInstalled())
                {
                    result = _firefoxInfo.StartFireFox(configUrl);
                }
                else
                {
                    result = _firefoxInfo.StartPortableFireFox(@"FirefoxPortable\FirefoxPortable.exe", configUrl);
                }
            }

            if (!result)
            {
                // A specific error message from FirefoxInfo replaces the generic resource text
                // when it has one.
                var errorMessage = Resources.MainFormFireFoxCannotStarted;

                if (!string.IsNullOrEmpty(_firefoxInfo.ErrorMessage))
                {
                    errorMessage = _firefoxInfo.ErrorMessage;
                }

                MessageBox.Show(errorMessage, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void Stop()
        {
            // The order matters: the user is told first, then the watchdog starts, then _closeForm
            // is set, so the Close call at the end gets past FormClosing after the framework has
            // stopped.
            _notifyIcon.Icon = Resources.ErrorA;
            ShowNotifyIcon(_serverApplication.StoppingText, AboutForm.AssemblyTitle);
            AddItem(_serverApplication.StoppingText);
            WebApiHelper.Logger.Debug("Disposing thread is starting...");

            // As a background thread, the watchdog does not keep the process alive; if the process
            // ends within 15 seconds, the thread ends with it.
            var thread = new Thread(DisposingThread)
            {
                IsBackground = true,
                Name = "DisposingThread"
            };
            thread.Start();
            _closeForm = true;

            _framework.Stop();

            Close();
        }

        /// <summary>
        ///     Hangs forever, cannot be stopped via Stop() and other methods
        ///     so use this simple thread to close the windows and kill himself
        ///     on exception
        /// </summary>
        /// <param name="obj">
        ///     The obj.
        /// </param>
        private static void DisposingThread(object obj)
        {
            try
            {
                // After 15 seconds the process is ended with exit code -1 no matter what the
                // framework is doing. Any exception during the wait or the exit is only traced,
                // and the thread ends.
                Thread.Sleep(15000);
                WebApiHelper.Logger.Warn("Closed via DisposingThread");
                Environment.Exit(-1);
            }
            catch (Exception)
            {
                WebApiHelper.Logger.Trace("#### Thread is closing  ####");
            }
        }

        private void StartFramework()
        {
            // Must be created before ChangeLanguage, because FormChangeLanguage copies the
            // localized strings into this object and skips that step while it is null.
            _serverApplication = new ServerApplication(System.Windows.Forms.Application.ProductName, "sironaserver",AboutForm.AssemblyVersion);

            var language = Settings.Default.Language;

            // At startup, a language that cannot be applied ends the process with exit code -1,
            // after ChangeLanguage has logged the problem and shown it.
            if ( !ChangeLanguage( language ) )
            {
                Environment.Exit(-1);
            }

            // If the saved language matches neither menu tag, no language item is checked.
            CheckLanguageItem(language);

            ShowNotifyIcon(_serverApplication.StartingText, AboutForm.AssemblyTitle);
            _notifyIcon.Icon = Resources.Starting;
            // After Start returns, CheckResult reads the outcome to choose the balloon and icon.
            _framework.Start(_serverApplication);

            CheckResult();
        }

        private void CheckLanguageItem(string language)
        {
            if ( germanMenuItem.Tag as string == language)
            {
                germanMenuItem.Checked = true;
                return;
            }

            if ( englishMenuItem.Tag as string == language)
            {
                englishMenuItem.Checked = true;
            }
        }

        private string GetBalloonText()
        {
            string result;
            // Only the text is used here; whether the start succeeded is ignored.
            _serverApplication.GetFrameworkResult(out result);

            return result;
        }

        private void CheckResult()
        {
            string result;
            // A nullable result: true means started, false means a warning, and no value means an
            // error. Both warnings and errors start the blinking icon timer.
            var check = _serverApplication.GetFrameworkResult(out result);

            if (check.HasValue)
            {
                if (check.Value)
                {
                    _notifyIcon.BalloonTipText = result;
                    _notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
                    _notifyIcon.Icon = Resources.StartSuccessful;
                }
                else
                {
                    _notifyIcon.BalloonTipText = result;
                    _notifyIcon.BalloonTipIcon = ToolTipIcon.Warning;
                    _timerIcons.Enabled = true;
                }
            }
            else
            {
                _notifyIcon.BalloonTipText = result;
                _notifyIcon.BalloonTipIcon = ToolTipIcon.Error;
                _timerIcons.Enabled = true;
            }

            _notifyIcon.ShowBalloonTip(2000);
        }

        private void ShowNotifyIcon(string balloonTipText, string text, ToolTipIcon icon = ToolTipIcon.Info)
        {
            _notifyIcon.BalloonTipText = balloonTipText;
            _notifyIcon.BalloonTipTitle = text;
            _notifyIcon.BalloonTipIcon = icon;
            // Resets the tooltip to the title; the BalloonTipShown handler then replaces it with
            // the trimmed balloon text.
            _notifyIcon.Text = AboutForm.AssemblyTitle;

            _notifyIcon.ShowBalloonTip(2000);
        }

        private void AddItem(string newItemText, Color backColor = new Color(), Color foreColor = new Color())
        {
            // A default Color is Color.Empty, so rows added without colours use the list view's
            // own colours.
            var item = new ListViewItem { Text = DateTime.Now.ToLongTimeString(), BackColor = backColor, ForeColor = foreColor };

            // Only rows without an explicit background colour are preselected;
            // AddItem(ListViewItem) then focuses the first selected row.
            if ( backColor == new Color())
            {
                item.Selected = true;
            }

            item.SubItems.Add(newItemText);

            AddItem(item);
        }

        private void AddItem(ListViewItem item)
        {
            // Invoke blocks until the UI thread has run this same overload again with the item.
            if (_listView.InvokeRequired)
            {
                var d = new SetItemCallback(AddItem);
                _listView.Invoke(d, new object[] { item });
            }
            else
            {
                _listView.BeginUpdate();
                _listView.Focus();
                // Inserting at index 0 keeps the newest entry at the top.
                _listView.Items.Insert(0, item);
                _listView.FocusedItem = _listView.SelectedItems[0];
                _listView.EndUpdate();
            }
        }

        private void OnTimerIconsTick(object sender, EventArgs e)
        {
            // With the 1000 ms timer interval, the icon switches between ErrorA and ErrorB once
            // per second.
            if (_iconState)
            {
                _notifyIcon.Icon = Resources.ErrorA;
            }
            else
            {
                _notifyIcon.Icon = Resources.ErrorB;
            }

            _iconState = !_iconState;
        }

        private void FormChangeLanguage()
        {
            // Resources are read under the thread's new CurrentUICulture, so each of these texts
            // comes out in the chosen language.
            aboutMenuItem.Text = Resources.ContextMenuAbout;
            changeLanguageMenuItem.Text = Resources.ContextMenuChangeLanguage;
            configurationMenuItem.Text = Resources.ContextMenuConfiguration;
            exitMenuItem.Text = Resources.ContextMenuExit;
            restartMenuItem.Text = Resources.ContextMenuRestart;

            if (_serverApplication == null)
            {
                return;
            }

            _serverApplication.HostingError = Resources.HostingError;
            _serverApplication.AnotherServerIsRunning = Resources.AnotherServerIsRunning;
            _serverApplication.DatabaseError = Resources.DatabaseError;
            _serverApplication.ExitingText = Resources.ExitText;
            _serverApplication.RestartingText = Resources.Restart;
            _serverApplication.ServicesRegistered = Resources.ServicesRegistered;
            _serverApplication.StartingText = Resources.StartingText;
            _serverApplication.StoppingText = Resources.StoppingText;
            _serverApplication.UnknownError = Resources.UnknownError;

            // Rebuilds the balloon text in the new language and copies it straight into the
            // tooltip, without waiting for a balloon to be shown.
            _notifyIcon.BalloonTipText = GetBalloonText();
            OnNotifyIconBalloonTipShown(this, new EventArgs());
        }

        private void OnChangeLanguageClick(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;

            if (menuItem == null)
            {
                return;
            }

            MakeMenuItemUnchecked();
            menuItem.Checked = true;

            var cultureName = menuItem.Tag as string;
            // An empty or missing tag falls back to en-US. Unlike at startup, a failure here does
            // not end the process, and the setting is saved either way.
            ChangeLanguage( string.IsNullOrEmpty(cultureName) ? "en-US" : cultureName );

            Settings.Default.Language = cultureName;
            Settings.Default.Save();
        }

        private void MakeMenuItemUnchecked()
        {
            germanMenuItem.Checked = false;
            englishMenuItem.Checked = false;
        }

        private bool ChangeLanguage(string cultureName)
        {
            var result = false;
            try
            {
                // An unknown culture name throws here; the exception is logged as fatal, shown in
                // a dialog, and makes the method return false.
                var culture = new CultureInfo(cultureName);
                // Only the UI thread's culture changes, and that is the thread whose Resources
                // lookups feed the menu and balloon texts.
                Thread.CurrentThread.CurrentUICulture = culture;
                FormChangeLanguage();
                result = true;
            }
            catch (Exception exception)
            {
                var message = $"Cannot switch to language because of an exception {cultureName}. {exception}";
                WebApiHelper.Logger.Fatal(message);
                MessageBox.Show( message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            return result;
        }
    }
}
