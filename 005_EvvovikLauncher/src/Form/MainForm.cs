/*
 * Runs the launcher as a tray application: the form starts minimized and out of the taskbar, so
 * the NotifyIcon and its context menu (restart, configuration, language, about, exit) carry the
 * interface. On load it either starts the framework once through MainFormController or, when the
 * PermanentLogin app setting is true, only builds the ClientApplication and lets a background
 * thread start, check and stop the framework in a loop once the form is shown. CheckResult turns
 * the framework result into balloon text plus a success icon or a blinking warning or error icon
 * driven by a one-second timer. Closing stops the framework and, outside permanent mode, schedules
 * a forced process exit fifteen seconds later.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using NLog;
using Evvovik.Framework.Application;
using Evvovik.Framework.Plugin;
using Evvovik.Launcher.Properties;
using Application = System.Windows.Forms.Application;

namespace Evvovik.Launcher.Form
{
    public class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Standard Windows message id sent to top-level windows when the session is ending.
        /// </summary>
        private const int WM_QUERYENDSESSION = 17;
        /// <summary>
        /// RegisterWindowMessage returns the same id to every process that registers the same
        /// string, so another program can send this message to make the launcher close itself.
        /// </summary>
        private readonly uint RWM_EXIT = RegisterWindowMessage( "ExitIdentifier" );
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Created with this form in the constructor; every framework start and stop goes through
        /// it.
        /// </summary>
        private readonly MainFormController _controller;
        /// <summary>
        /// Created on the first configuration click and reused afterwards, so its ErrorMessage
        /// reflects the latest attempt.
        /// </summary>
        private FirefoxInfo _firefoxInfo;
        /// <summary>
        /// Set once in MainForm_Load; the permanent-login thread loops while it is true, and the
        /// exit menu clears it to end that loop.
        /// </summary>
        private bool _permanentLogin;
        private Thread _permanentThread;
        /// <summary>
        /// Flipped on every timer tick to alternate between the A and B images, which makes the
        /// tray icon blink.
        /// </summary>
        private bool _iconStateOnOff;
        /// <summary>
        /// Runs only while the tray icon should blink; CheckResult and SetTimer start it.
        /// </summary>
        private readonly System.Timers.Timer _timerIcons;

        /// <summary>
        /// Owns the context menu, notify icon and image list, and Dispose releases them through it.
        /// </summary>
        private IContainer components;
        private ContextMenuStrip _contextMenu;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem aboutMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem exitMenuItem;
        private NotifyIcon _notifyIcon;
        private Label label1;
        private TextBox _textBoxServer;
        private ToolStripMenuItem configureMenuItem;
        private TextBox _textBoxResult;
        private ToolStripMenuItem debugMenuItem;
        private ImageList _imageList;
        private ToolStripMenuItem showLogMenuItem;
        private ToolStripMenuItem restartMenuItem;
        private ToolStripMenuItem changeLanguageMenuItem;
        private ToolStripMenuItem germanMenuItem;
        private ToolStripMenuItem englishMenuItem;

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint RegisterWindowMessage( string lpString );

        #region Constructors

        public MainForm()
        {
            // Must run first, because the lines below use the notify icon it creates.
            InitializeComponent();

            Text = AboutForm.AssemblyTitle;
            _notifyIcon.BalloonTipTitle = Text;
            _notifyIcon.Icon = Resources.Starting;
            _notifyIcon.BalloonTipShown += OnNotifyIconBalloonTipShown;

            _controller = new MainFormController( this );

            _timerIcons = new System.Timers.Timer
                        {
                            Interval = 1000,
                            Enabled = true
                        };
            // Setting Enabled in the initializer starts the timer, so it is stopped at once and
            // stays idle until a failed result or SetTimer starts it. Elapsed is raised on a
            // thread-pool thread because no SynchronizingObject is set.
            _timerIcons.Stop( );
            _timerIcons.Elapsed += OnTimerIconsTick;
        }

        protected override void WndProc( ref Message m )
        {
            // Both a session end and the registered exit message close the form, which runs
            // MainForm_FormClosing and StopServices. The message is still passed to the base
            // handler afterwards.
            if (m.Msg == WM_QUERYENDSESSION || m.Msg == RWM_EXIT)
            {
                Logger.Trace("Shutdown or SendMessage occurred, program is closing");
                Close( );
            }
            base.WndProc( ref m );
        }

        #endregion

        #region Properties and Indexers

        /// <summary>
        /// Sealing the override means the assignment in the constructor cannot reach a derived
        /// override.
        /// </summary>
        public sealed override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        #endregion

        #region Event Handling

        private void OnNotifyIconBalloonTipShown( object sender, EventArgs e )
        {
            // Keeps the hover tooltip in step with the text of the balloon just shown.
            SetNotifyIconText( _notifyIcon.BalloonTipText );
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the text, whereby the size (63 characters), allowed in the NotifyIcon control is taken into account.
        /// </summary>
        /// <param name="value">Thetext whose length is to be checked.</param>
        private void SetNotifyIconText( string value )
        {
            // Example: an 80-character text becomes its first 63 characters; a 10-character text
            // is kept whole.
            int length = Math.Min( value.Length, 63 ); // maximum allowed NotifyIcon.Text are 63 characters
            _notifyIcon.Text = value.Substring( 0, length );
        }

        /// <summary>
        /// Used by StartServices, and by MainForm_Load for permanent login.
        /// </summary>
        private void CreateClientApplication()
        {
            // The ClientApplication must exist before ChangeLanguage runs, because
            // FormChangeLanguage writes its localized strings into it.
            ClientApplication = new ClientApplication( Application.ProductName, "evvovik.gc/launcher", AboutForm.AssemblyVersion )
                                {
                                    StartInfo = { FrameworkHosting = true }
                                };

            // Change of language if necessary
            string language = Settings.Default.Language;
            if ( !ChangeLanguage( language ) )
            {
                // A language that cannot be applied ends the process with exit code -1;
                // ChangeLanguage has already logged it and shown a message box.
                Environment.Exit( -1 );
            }
            CheckLanguageItem( language );
        }

        private void StartServices()
        {
            CreateClientApplication();

            _notifyIcon.BalloonTipText = ClientApplication.StartingText;
            _notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
            _notifyIcon.ShowBalloonTip( 2000 );

            // Stopping first lets this method run again without a framework instance already being
            // active.
            _controller.StopFramework();
            _controller.StartFramework( ClientApplication );
            
            // Check the result and show it in the icon and in the balloon text
            CheckResult();
        }

        private void CheckLanguageItem( string language )
        {
            // The menu Tags hold culture names, so the saved setting is matched against them; a
            // value matching neither Tag leaves both items unchecked.
            if ( germanMenuItem.Tag as string == language )
            {
                germanMenuItem.Checked = true;
            }
            else if ( englishMenuItem.Tag as string == language )
            {
                englishMenuItem.Checked = true;
            }
        }

        private string GetBalloonText()
        {
            string balloonText;
            // Only the out text is used here; the success flag is ignored.
            bool? result = ClientApplication.GetFrameworkResult( out balloonText );

            return balloonText;
        }

        private void CheckResult()
        {
            string balloonText;
            // The result has three states: true means success, false gives a warning, and null
            // gives an error. Both failure states start the blink timer, and OnTimerIconsTick
            // picks its images from the BalloonTipIcon set here.
            var result = ClientApplication.GetFrameworkResult( out balloonText );
            if ( result != null )
            {
                if ( result.Value )
                {
                    _notifyIcon.BalloonTipText = balloonText;
                    _notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
                    _notifyIcon.Icon = Resources.StartSuccessful;
                }
                else
                {
                    _notifyIcon.BalloonTipText = balloonText;
                    _notifyIcon.BalloonTipIcon = ToolTipIcon.Warning;
                    _timerIcons.Enabled = true;
                }
            }
            else
            {
                _notifyIcon.BalloonTipText = balloonText;
                _notifyIcon.BalloonTipIcon = ToolTipIcon.Error;
                _timerIcons.Enabled = true;
            }
            _notifyIcon.ShowBalloonTip( 2000 );
        }

        private void StopServices()
        {
            // In permanent mode this method runs on every loop pass, so the forced exit is only
            // scheduled for a normal shutdown. Leaving through the exit menu clears the flag
            // first, so that path still schedules it.
            if (!_permanentLogin)
            {
                // A background thread does not keep the process alive if the message loop ends
                // first.
                var th = new Thread( DisposingThread )
                         {
                             IsBackground = true,
                             Name = "DisposingThread"
                         };
                th.Start( );
                Console.WriteLine( "Thread started" );
            }

            _controller.StopFramework();

            _notifyIcon.BalloonTipText = ClientApplication.StoppingText;
            _notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
            _notifyIcon.ShowBalloonTip( 2000 );
            _notifyIcon.Icon = Resources.Starting;

            Logger.Info("All services have been unregistered.");
        }

        private void DisposingThread(object obj)
        {
            try
            {
                // Waits 15 seconds, then ends the process through CloseForm even if the form has
                // not finished closing. Any exception is caught and only traced.
                Thread.Sleep( 15000 );
                CloseForm();
                Console.WriteLine( "Thread Closed" );
            }
            catch( Exception )
            {
                Logger.Trace( "####################################" );
            }
        }

        private delegate void SetCloseCallback();
        private void CloseForm()
        {
            // Called from DisposingThread, so the exit is marshalled onto the UI thread with
            // Invoke before it runs.
            if ( InvokeRequired )
            {
                var d = new SetCloseCallback( CloseForm );
                Invoke( d );
            }
            else
            {
                Logger.Warn( "Closed via thread" );
                // Ends the process at once with exit code -1, skipping any remaining cleanup.
                Environment.Exit( -1 );
            }
        }

        #endregion

        #region Interne Properties und Methoden

        internal NotifyIcon NotifyIcon { get { return _notifyIcon; } }

        internal TextBox TextBoxResult { get { return _textBoxResult; } }

        private void MainForm_Load( object sender, EventArgs e )
        {
            debugMenuItem.Visible = false;

            // A missing setting becomes empty. The comparison ignores case after ToLower, so
            // "True" and "TRUE" enable permanent mode and any other value runs StartServices once.
            string permanentLogin = ConfigurationManager.AppSettings[ "Evvovik:PermanentLogin" ] ?? string.Empty;
            if ( !string.IsNullOrEmpty( permanentLogin ) && permanentLogin.ToLower().Equals( "true" ) )
            {
                _permanentLogin = true;
                Logger.Info("Permanent login...");

                // Only the client application is created here; the start and stop loop begins in
                // MainForm_Shown.
                CreateClientApplication();
            }
            else
            {
                StartServices();
            }
        }

        private void OnShowLogMenuItemClick( object sender, EventArgs e )
        {
            string folder = Path.Combine( WebApiHelper.CommonAppDataFolder(WebApiHelper.ApplicationEnum.Launcher), "logs" );
            string fileName = Path.Combine( folder, "logfile.log" );
            string message;
            // A missing log file does nothing. Only a failed Notepad start is logged.
            if ( File.Exists( fileName ) && !WebApiHelper.StartProcess( "notepad.exe", fileName, out message ) )
            {
                Logger.Fatal(message);
            }
        }

        private void OnConfigureMenuItemClick( object sender, EventArgs e )
        {
            string configurationUri = ClientApplication.ConfigurationUri;
            if ( _firefoxInfo == null )
            {
                _firefoxInfo = new FirefoxInfo();
            }

            bool result;
            // Tries three ways in order: hand the URL to a running Firefox, start an installed
            // Firefox, then start the portable copy at the relative path.
            if ( _firefoxInfo.IsFireFoxProcessRunning() )
            {
                result = _firefoxInfo.ShowConfigUrlWithFireFox( configurationUri );
            }
            else if ( FirefoxInfo.IsFireFoxInstalled() )
            {
                result = _firefoxInfo.StartFireFox( configurationUri );
            }
            else
            {
                result = _firefoxInfo.StartPortableFireFox( "FirefoxPortable\\FirefoxPortable.exe", configurationUri );
            }

            // Show browser error message if any
            if ( !result )
            {
                string message = Resources.MainFormFireFoxCannotStarted;
                // The browser's own error text is shown when it has one; otherwise the generic
                // localized message is used.
                if ( !string.IsNullOrEmpty( _firefoxInfo.ErrorMessage ) )
                {
                    message = _firefoxInfo.ErrorMessage;
                }

                MessageBox.Show( message,
                                 Application.ProductName,
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Hand );
            }
        }

        private void OnAboutMenuItemClick( object sender, EventArgs e )
        {
            var aboutForm = new AboutForm();
            aboutForm.Show();
        }

        private void OnRestartMenuItemClick( object sender, EventArgs e )
        {
            string message = ClientApplication.Restarting;
            // Button2 (No) is the default, so pressing Enter cancels the restart.
            DialogResult result = MessageBox.Show( this, message, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 );
            if ( result != DialogResult.Yes )
            {
                return;
            }
            WebApiHelper.Restart( false );
        }

        private void MainForm_FormClosing( object sender, FormClosingEventArgs e )
        {
            StopServices();

            Console.WriteLine("Ende MainForm_FormClosing");
        }


        private void OnExitMenuItemClick( object sender, EventArgs e )
        {
            if (_permanentLogin)
            {
                // Clearing the flag lets the loop leave at its next check. The thread then gets up
                // to 30 seconds to finish before it is aborted, and Close follows.
                _permanentLogin = false;
                _permanentThread.Join( 30000 );
                _permanentThread.Abort();
            }

            Close();
        }

        private void MainForm_Shown( object sender, EventArgs e )
        {
            if ( _permanentLogin )
            {
                // Started only after the form is shown. As a background thread it does not keep
                // the process alive by itself.
                _permanentThread = new Thread( StartPermanentLogin ) { IsBackground = true };
                _permanentThread.Start();
            }
        }

        private void StartPermanentLogin( )
        {
            string sleepSecondsString = ConfigurationManager.AppSettings[ "Evvovik:PermanentLoginTime" ];
            int sleepSeconds;
            // A missing or non-numeric PermanentLoginTime setting becomes a 1-second pause.
            if ( !int.TryParse(sleepSecondsString, out sleepSeconds) )
            {
                sleepSeconds = 1;
            }

            // Despite its name, this stays false for the first pass only, so the first start
            // happens without waiting. Example: with PermanentLoginTime 30, each later pass waits
            // 30 s, then starts, checks, pauses 2 s and stops.
            var firstTime = false;
            while ( _permanentLogin )
            {
                if ( firstTime )
                {
                    Thread.Sleep( sleepSeconds * 1000 );
                }
                firstTime = true;
            
                // Checked again after the sleep, so clearing the flag during the wait prevents one
                // more start.
                if ( !_permanentLogin ) return;

                _notifyIcon.BalloonTipText = ClientApplication.StartingText + " (Permanent Login)";
                _notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
                _notifyIcon.ShowBalloonTip( 1000 );

                // Reuses the ClientApplication built in MainForm_Load; no new one is created per
                // pass.
                _controller.StartFramework( ClientApplication );
                CheckResult( );
                Thread.Sleep( 2000 );
                StopServices( );
            }
        }

        private void OnTimerIconsTick( object sender, EventArgs e )
        {
            // Example: on a warning result, ticks alternate ServerNotFoundA and ServerNotFoundB
            // once per second; any other state alternates ErrorA and ErrorB.
            if ( _iconStateOnOff )
            {
                if ( _notifyIcon.BalloonTipIcon == ToolTipIcon.Warning )
                {
                    _notifyIcon.Icon = Resources.ServerNotFoundA;
                }
                else
                {
                    _notifyIcon.Icon = Resources.ErrorA;
                }
            }
            else
            {
                if ( _notifyIcon.BalloonTipIcon == ToolTipIcon.Warning )
                {
                    _notifyIcon.Icon = Resources.ServerNotFoundB;
                }
                else
                {
                    _notifyIcon.Icon = Resources.ErrorB;
                }
            }
            _iconStateOnOff = !_iconStateOnOff;
        }

        private void OnChangeLanguageClick( object sender, EventArgs e )
        {
            var menu = sender as ToolStripMenuItem;
            if ( menu == null ) return;

            // Unchecking both items first leaves only the clicked one checked.
            MakeMenuItemUnchecked();
            menu.Checked = true;

            string cultureName = menu.Tag as string;

            // An empty Tag falls back to en-US for the culture switch, but the raw Tag is what
            // gets saved. The ChangeLanguage result is not checked here.
            ChangeLanguage( string.IsNullOrEmpty(cultureName) ? "en-US" : cultureName );

            Settings.Default.Language = cultureName;
            // Persisting the choice makes CreateClientApplication apply it on the next start.
            Settings.Default.Save();
        }

        private void MakeMenuItemUnchecked()
        {
            germanMenuItem.Checked = false;
            englishMenuItem.Checked = false;
        }

        private void FormChangeLanguage()
        {
            // Resources reads under the CurrentUICulture that ChangeLanguage has just set, so
            // these assignments pick up the new language.
            aboutMenuItem.Text = Resources.ContextMenuAbout;
            changeLanguageMenuItem.Text = Resources.ContextMenuChangeLanguage;
            configureMenuItem.Text = Resources.ContextMenuConfiguration;
            exitMenuItem.Text = Resources.ContextMenuExit;
            restartMenuItem.Text = Resources.ContextMenuRestart;

            // The localized strings are pushed into the ClientApplication so that its later
            // balloon texts use the same language.
            ClientApplication.AppDomainCouldNotStarted = Resources.AppDomainCouldNotStarted;
            ClientApplication.LostTheConnection = Resources.LostTheConnection;
            ClientApplication.NoServicesRegistered = Resources.NoServicesRegistered;
            ClientApplication.Restarting = Resources.Restart;
            ClientApplication.ServerIsUnreachable = Resources.ServerIsUnreachable;
            ClientApplication.ServicesRegistered = Resources.ServicesRegistered;
            ClientApplication.StartingText = Resources.StartingText;
            ClientApplication.StoppingText = Resources.StoppingText;
            ClientApplication.HostingError = Resources.HostingError;

            // Rebuilds the current balloon text in the new language, and the handler call copies
            // it, cut to 63 characters, into the tooltip.
            _notifyIcon.BalloonTipText = GetBalloonText();
            OnNotifyIconBalloonTipShown( this, new EventArgs( ) );
        }

        internal void SetNotifyIcon( string balloonTipText, ToolTipIcon icon )
        {
            // The title is reset from the assembly title each time, and the tooltip gets the same
            // text cut to 63 characters.
            _notifyIcon.BalloonTipText = balloonTipText;
            _notifyIcon.BalloonTipTitle = AboutForm.AssemblyTitle;
            _notifyIcon.BalloonTipIcon = icon;

            SetNotifyIconText( balloonTipText );

            _notifyIcon.ShowBalloonTip( 2000 );
        }

        internal void SetTimer( bool value )
        {
            try
            {
                // For the notify icons.
                if ( value )
                {
                    _timerIcons.Start();
                }
                else
                {
                    _timerIcons.Stop();
                    // Stop does not wait for an Elapsed handler that is already running; the short
                    // pause lets such a tick finish so it does not overwrite the success icon set
                    // next. Exceptions are logged rather than thrown to the caller.
                    Thread.Sleep( 100 );
                    _notifyIcon.Icon = Resources.StartSuccessful;
                }
            }
            catch ( Exception exception )
            {
                Logger.Fatal(exception);
            }
        }

        internal bool ChangeLanguage(string cultureName)
        {
            bool result = false;
            try
            {
                // An unknown culture name throws here; that is logged, shown in a message box and
                // reported as false.
                var language = new CultureInfo(cultureName);
                // Only the calling thread's UI culture changes; the permanent-login thread keeps
                // its own.
                Thread.CurrentThread.CurrentUICulture = language;

                FormChangeLanguage();

                result = true;
            }
            catch (Exception exception)
            {
                string message = string.Format( "Cannot switch to language because of an exception {0}. {1}", cultureName, exception);
                Logger.Fatal( message );

                MessageBox.Show( message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand );
            }
            return result;
        }

        /// <summary>
        /// Assigned in CreateClientApplication (from StartServices, or from MainForm_Load for permanent login).
        /// </summary>
        internal ClientApplication ClientApplication { get; private set; }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }


        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. The language menu is built but hidden, its items carry their culture
        /// names in Tag, and the form starts minimized and out of the taskbar with the notify icon
        /// visible.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager( typeof( MainForm ) );
            _contextMenu = new ContextMenuStrip( components );
            debugMenuItem = new ToolStripMenuItem();
            showLogMenuItem = new ToolStripMenuItem();
            restartMenuItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            configureMenuItem = new ToolStripMenuItem();
            changeLanguageMenuItem = new ToolStripMenuItem();
            germanMenuItem = new ToolStripMenuItem();
            englishMenuItem = new ToolStripMenuItem();
            aboutMenuItem = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            exitMenuItem = new ToolStripMenuItem();
            _notifyIcon = new NotifyIcon( components );
            label1 = new Label();
            _textBoxServer = new TextBox();
            _textBoxResult = new TextBox();
            _imageList = new ImageList( components );
            _contextMenu.SuspendLayout();
            SuspendLayout();
            // 
            // _contextMenu
            // 
            _contextMenu.Items.AddRange( new ToolStripItem[]
                                         {
                                             debugMenuItem,
                                             restartMenuItem,
                                             toolStripSeparator1,
                                             configureMenuItem,
                                             changeLanguageMenuItem,
                                             aboutMenuItem,
                                             toolStripSeparator2,
                                             exitMenuItem
                                         } );
            _contextMenu.Name = "_contextMenu";
            _contextMenu.Size = new Size( 171, 170 );
            // 
            // debugMenuItem
            // 
            debugMenuItem.DropDownItems.AddRange( new ToolStripItem[] { showLogMenuItem } );
            debugMenuItem.Name = "debugMenuItem";
            debugMenuItem.Size = new Size( 170, 22 );
            debugMenuItem.Text = "Debug";
            // 
            // showLogMenuItem
            // 
            showLogMenuItem.Image = ( Image ) resources.GetObject( "showLogMenuItem.Image" );
            showLogMenuItem.Name = "showLogMenuItem";
            showLogMenuItem.Size = new Size( 142, 22 );
            showLogMenuItem.Text = "&Show Logfile";
            showLogMenuItem.Click += OnShowLogMenuItemClick;
            // 
            // restartMenuItem
            // 
            restartMenuItem.Image = ( Image ) resources.GetObject( "restartMenuItem.Image" );
            restartMenuItem.Name = "restartMenuItem";
            restartMenuItem.Size = new Size( 170, 22 );
            restartMenuItem.Text = "&Restart";
            restartMenuItem.Click += OnRestartMenuItemClick;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size( 167, 6 );
            // 
            // configureMenuItem
            // 
            configureMenuItem.Image = ( Image ) resources.GetObject( "configureMenuItem.Image" );
            configureMenuItem.Name = "configureMenuItem";
            configureMenuItem.Size = new Size( 170, 22 );
            configureMenuItem.Text = "&Configuration";
            configureMenuItem.Click += OnConfigureMenuItemClick;
            // 
            // changeLanguageMenuItem
            // 
            changeLanguageMenuItem.DropDownItems.AddRange( new ToolStripItem[] { germanMenuItem, englishMenuItem } );
            changeLanguageMenuItem.Name = "changeLanguageMenuItem";
            changeLanguageMenuItem.Size = new Size( 170, 22 );
            changeLanguageMenuItem.Text = "Change Language";
            changeLanguageMenuItem.Visible = false;
            // 
            // germanMenuItem
            // 
            germanMenuItem.Name = "germanMenuItem";
            germanMenuItem.Size = new Size( 152, 22 );
            germanMenuItem.Tag = "de-DE";
            germanMenuItem.Text = "German";
            germanMenuItem.Click += OnChangeLanguageClick;
            // 
            // englishMenuItem
            // 
            englishMenuItem.Name = "englishMenuItem";
            englishMenuItem.Size = new Size( 152, 22 );
            englishMenuItem.Tag = "en-US";
            englishMenuItem.Text = "English";
            englishMenuItem.Click += OnChangeLanguageClick;
            // 
            // aboutMenuItem
            // 
            aboutMenuItem.Image = ( Image ) resources.GetObject( "aboutMenuItem.Image" );
            aboutMenuItem.Name = "aboutMenuItem";
            aboutMenuItem.Size = new Size( 170, 22 );
            aboutMenuItem.Text = "&About";
            aboutMenuItem.Click += OnAboutMenuItemClick;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size( 167, 6 );
            // 
            // exitMenuItem
            // 
            exitMenuItem.Image = ( Image ) resources.GetObject( "exitMenuItem.Image" );
            exitMenuItem.Name = "exitMenuItem";
            exitMenuItem.Size = new Size( 170, 22 );
            exitMenuItem.Text = "&Exit";
            exitMenuItem.Click += OnExitMenuItemClick;
            // 
            // _notifyIcon
            // 
            _notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
            _notifyIcon.BalloonTipText = "is started...";
            _notifyIcon.BalloonTipTitle = "from Assembly";
            _notifyIcon.ContextMenuStrip = _contextMenu;
            _notifyIcon.Icon = ( Icon ) resources.GetObject( "_notifyIcon.Icon" );
            _notifyIcon.Text = "from Assembly";
            _notifyIcon.Visible = true;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font( "Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0 );
            label1.Location = new Point( 13, 13 );
            label1.Name = "label1";
            label1.Size = new Size( 101, 16 );
            label1.TabIndex = 1;
            label1.Text = "Server connect:";
            // 
            // _textBoxServer
            // 
            _textBoxServer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _textBoxServer.Font = new Font( "Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0 );
            _textBoxServer.Location = new Point( 120, 10 );
            _textBoxServer.Name = "_textBoxServer";
            _textBoxServer.ReadOnly = true;
            _textBoxServer.Size = new Size( 243, 22 );
            _textBoxServer.TabIndex = 2;
            // 
            // _textBoxResult
            // 
            _textBoxResult.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _textBoxResult.BackColor = SystemColors.Window;
            _textBoxResult.Font = new Font( "Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0 );
            _textBoxResult.Location = new Point( 16, 39 );
            _textBoxResult.Multiline = true;
            _textBoxResult.Name = "_textBoxResult";
            _textBoxResult.ReadOnly = true;
            _textBoxResult.Size = new Size( 347, 244 );
            _textBoxResult.TabIndex = 3;
            // 
            // _imageList
            // 
            _imageList.ImageStream = ( ImageListStreamer ) resources.GetObject( "_imageList.ImageStream" );
            _imageList.TransparentColor = Color.Transparent;
            _imageList.Images.SetKeyName( 0, "3175.ico" );
            _imageList.Images.SetKeyName( 1, "2908.ico" );
            _imageList.Images.SetKeyName( 2, "2907.ico" );
            // 
            // MainForm
            // 
            AutoScaleDimensions = new SizeF( 6F, 13F );
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size( 375, 295 );
            Controls.Add( _textBoxResult );
            Controls.Add( _textBoxServer );
            Controls.Add( label1 );
            DoubleBuffered = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MainForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "MainForm";
            WindowState = FormWindowState.Minimized;
            FormClosing += MainForm_FormClosing;
            Load += MainForm_Load;
            Shown += MainForm_Shown;
            _contextMenu.ResumeLayout( false );
            ResumeLayout( false );
            PerformLayout();
        }

        #endregion
    }
}
