/*
 * Runs the application inside a separate AppDomain through one shared Domain instance. Start
 * creates the cache and plugin folders, builds the AppDomainSetup, creates the domain with an
 * AppDomainRunner inside it, and hands the runner the application; Update and Stop act on that
 * same runner. For non-server applications a 250 ms timer polls the runner and turns changes in
 * its connection state into the LauncherLostConnection and ServerFound events. Stop tears down the
 * timer and the runner before the domain itself is unloaded. Failures throughout are logged
 * instead of thrown.
 */
namespace Evvovik.Framework
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Timers;
    using Evvovik.Framework.AppDomain;
    using Evvovik.Framework.Application.Interface;
    using Timer = System.Timers.Timer;

    /// <summary>
    ///     Business Layer
    /// </summary>
    internal sealed class Domain
    {
        private const string CacheFolder = "ShadowCopyCache";

        private const string PluginFolder = "Plugins";

        private System.AppDomain _appDomain;
        private AppDomainSetup _appDomainSetup;
        private AppDomainRunner _appDomainRunner;
        private Timer _launcherLostTimer;
        /// <summary>
        /// Null until first assigned; after that it holds the last value the runner reported.
        /// </summary>
        private bool? _launcherLostConnection;

        public event EventHandler<EventArgs> LauncherLostConnection;

        public event EventHandler<EventArgs> ServerFound;

        //ACHTUNG:Sonst wird der AppDomain nie geschlossen / entladen
        ~Domain()
        {
            Stop();
        }

        /// <summary>
        ///     Gibt die einzige Instanz der Domain zurück
        /// </summary>
        /// <returns></returns>
        public static Domain Instance()
        {
            return InstanceDomain;
        }

        /// <summary>
        ///     NLog logging
        /// </summary>
        private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        ///     Data/Cache folder of running OS
        /// </summary>
        private readonly string _commonApplicationData =
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

        /// <summary>
        /// The only instance: the private constructor keeps other code from creating more, and the
        /// static initializer creates it once per AppDomain.
        /// </summary>
        private static readonly Domain InstanceDomain = new Domain();

        private Domain()
        {
        }

        public bool? IsLauncherLostConnection
        {
            get { return _launcherLostConnection; }
            set
            {
                // Events fire only on a change: null to true raises LauncherLostConnection, true
                // to false raises ServerFound, and assigning false again raises nothing.
                if (_launcherLostConnection == value)
                {
                    return;
                }

                _launcherLostConnection = value;

                // Any value other than true, including null, counts as the server being found.
                if (value != null && value.Value)
                {
                    OnLauncherLostConnection();
                }
                else
                {
                    OnServerFound();
                }
            }
        }

        public NLog.Logger Logger
        {
            get { return _logger; }
        }

        public IApplication Application { get; private set; }

        public bool IsStarted { get; private set; }

        /// <summary>
        ///     Startet die Domain
        /// </summary>
        /// <returns>Wenn erfolgreich true ansonsten false</returns>
        /// <remarks>Wenn diese Methode >true< zurückgibt, sind <seealso cref="Domain.Start(IApplication)"/> zu überprüfen, wegen fehlerhaftem Pluginstart</remarks>
        internal bool Start()
        {
            Logger.Trace("Start from FrameworkController");

            // Application is only set by Start(IApplication), so this overload returns false until
            // that one has run once.
            if (Application == null)
            {
                return false;
            }

            return Start(Application);
        }

        public bool Start(IApplication application)
        {
            Logger.Trace("Start");

            // Application is stored first because Init and InitTimer both read it.
            Application = application;

            Init();
            InitTimer();

            // A new domain is only built when there is no runner or its domain was unloaded. If a
            // runner exists but is Unloaded, Init returned early, so the earlier _appDomainSetup
            // is reused.
            if (_appDomainRunner == null || _appDomainRunner.Status == AppDomainRunner.AppDomainRunnerStatus.Unloaded)
            {
                try
                {
                    _appDomain = System.AppDomain.CreateDomain("Evvovik_AppDomain", System.AppDomain.CurrentDomain.Evidence, _appDomainSetup);
                    _appDomainRunner = (AppDomainRunner)_appDomain.CreateInstanceAndUnwrap(
                        typeof(AppDomainRunner).Assembly.FullName,
                        typeof(AppDomainRunner).FullName);


                    Logger.Trace("AppDomain created: {0}", _appDomain.FriendlyName);

                    // Gibt die AppDomain für die Root- bzw Standardorder für die App preis
                    _appDomain.SetData("DataDirectory", _commonApplicationData);

                    // Assoziiert den ApplicationRunner mit dem DomainRunner
                    _appDomainRunner.Start(application);
                }
                catch (Exception e)
                {
                    // Errors are recorded on the application's StartInfo as well as logged, so
                    // callers can read them from there.
                    application.StartInfo.AddFrameworkException(e);
                    Logger.Fatal(e);
                }
            }

            // The result follows the status the runner reports, not whether an exception was
            // caught above.
            IsStarted = _appDomainRunner != null
                        && _appDomainRunner.Status == AppDomainRunner.AppDomainRunnerStatus.Started;

            return IsStarted;
        }

        /// <summary>
        ///     Stoppt die Domain
        /// </summary>
        public void Stop()
        {
            Logger.Trace("Stop");

            // The timer exists only for non-server applications, hence the null check. Stopping it
            // first keeps the polling handler from calling a runner that is about to be cleared.
            if (_launcherLostTimer != null)
            {
                _launcherLostTimer.Stop();
                _launcherLostTimer.Elapsed -= OnLauncherLostTimerElapsed;
            }

            // Clearing the events drops every subscriber, including those Startup attached, so a
            // later Start does not keep old handlers.
            LauncherLostConnection = null;
            ServerFound = null;

            // The runner is stopped before its domain is unloaded, since calls into an unloaded
            // domain fail.
            StopAppDomainRunner();
            StopAppDomain();
        }

        /// <summary>
        ///     Lädt ausschließlich neue Plugins im AppDomain
        /// </summary>
        /// <returns></returns>
        public bool Update()
        {
            Logger.Trace("Update");

            // Without a runner there is nothing to update; Start must have created one first.
            if (_appDomainRunner == null)
            {
                return false;
            }

            _appDomainRunner.Update();

            // IsStarted is taken from the runner's status after the update, so an update can turn
            // a started domain into a not-started one.
            IsStarted = _appDomainRunner.Status == AppDomainRunner.AppDomainRunnerStatus.Started;

            return IsStarted;
        }

        private void OnLauncherLostConnection()
        {
            Logger.Debug("The client has lost connection to the server.");

            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot cause a null invocation.
            var lostLauncherConnection = LauncherLostConnection;
            if (lostLauncherConnection != null)
            {
                lostLauncherConnection.Invoke(this, new EventArgs());
            }
        }

        private void OnServerFound()
        {
            Logger.Debug("The client connects again to the server.");

            var serverFound = ServerFound;
            if (serverFound != null)
            {
                serverFound.Invoke(this, new EventArgs());
            }
        }

        private void OnLauncherLostTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so both events are
            // raised there and not on the thread that called Start.
            IsLauncherLostConnection = _appDomainRunner.LauncherLostConnection();
        }

        private void InitTimer()
        {
            // Server applications get no timer, so polling never raises either event for them.
            if (Application.StartInfo.IsServer)
            {
                // does not need to check
                return;
            }

            // A new timer is created on every call. It starts at once because Enabled is true.
            _launcherLostTimer = new Timer
            {
                Interval = 250,
                Enabled = true
            };

            _launcherLostTimer.Elapsed += OnLauncherLostTimerElapsed;
        }

        private void Init()
        {
            // Setup is built only while there is no runner; as long as one exists, its folders and
            // _appDomainSetup are kept.
            if (_appDomainRunner != null)
            {
                return;
            }

            // The shadow-copy cache lives under the application's data folder and the plugins
            // under the host's own application base; a base of C:\App gives C:\App\Plugins.
            var assemblyCachePath = System.IO.Path.Combine(Application.AppDataFolder, CacheFolder);
            var assemblyPluginPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase, PluginFolder);

            Logger.Trace("Checking for directory {0}", assemblyCachePath);
            if (!System.IO.Directory.Exists(assemblyCachePath))
            {
                Logger.Trace("Creating directory {0}", assemblyCachePath);
                // A failed creation is only logged, and setup continues with the path anyway.
                try
                {
                    System.IO.Directory.CreateDirectory(assemblyCachePath);
                }
                catch (Exception e)
                {
                    Logger.Fatal(e);
                }
            }

            Logger.Trace("Checking for directory {0}", assemblyPluginPath);
            if (!System.IO.Directory.Exists(assemblyPluginPath))
            {
                Logger.Trace("Creating directory {0}", assemblyPluginPath);
                try
                {
                    System.IO.Directory.CreateDirectory(assemblyPluginPath);
                }
                catch (Exception e)
                {
                    Logger.Fatal(e);
                }
            }

            // ShadowCopyFiles is the string "false", so shadow copying is off, and CachePath and
            // ShadowCopyDirectories only take effect once it is "true". ApplicationBase matches
            // the current domain, so both domains probe the same folder.
            _appDomainSetup = new AppDomainSetup
            {
                ApplicationName = "Evvovik.ShadowCache",
                CachePath = assemblyCachePath,
                ShadowCopyFiles = "false",
                ShadowCopyDirectories = assemblyPluginPath,
                DisallowCodeDownload = true,
                ApplicationBase = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase
            };

            _appDomainRunner = null;
        }

        private void ShowAssemblies(IEnumerable<Assembly> appDomainDependentAssemblies)
        {
            Logger.Trace("Loaded assemblies:");

            foreach (var appDomainDependentAssembly in appDomainDependentAssemblies)
            {
                Logger.Trace(appDomainDependentAssembly.GetName().Name);
            }
        }

        /// <summary>
        ///     Stoppt den AppDomainRunner
        /// </summary>
        private void StopAppDomainRunner()
        {
            Logger.Trace("StopAppDomainRunner");

            try
            {
                // Only a Started runner is stopped; any other status goes straight to clearing the
                // field.
                if (_appDomainRunner != null && _appDomainRunner.Status == AppDomainRunner.AppDomainRunnerStatus.Started)
                {
                    _appDomainRunner.Stop();
                }
            }
            catch (CannotUnloadAppDomainException ex)
            {
                Logger.Fatal(ex);
            }
            catch (Exception ex)
            {
                Logger.Fatal(ex);
            }
            finally
            {
                // The field is cleared even after a failure, so the next Start builds a fresh
                // domain and runner.
                _appDomainRunner = null;
            }
        }

        //Stoppen des Appdomain
        private void StopAppDomain()
        {
            Logger.Trace("StopAppDomain");

            try
            {
                if (_appDomain == null)
                {
                    return;
                }

                Logger.Debug("Unloading {0}...", _appDomain.FriendlyName);

                //Das Entladen synchron ausführen, so blockiert man den MainThread solange. AppDomain.Unload blockiert
                // somit aber 10 Sekunden und anschließend wird eine Exception "TargetInvocationException"

                var actionUnload = new Action<System.AppDomain>(System.AppDomain.Unload);
                // BeginInvoke runs Unload on a thread-pool thread and returns at once, so Stop
                // does not wait. The catch blocks only see errors raised while scheduling the
                // call, and "OK" means the unload was queued.
                actionUnload.BeginInvoke(_appDomain, null, null);

                Logger.Debug("OK");
            }
            catch (CannotUnloadAppDomainException ex)
            {
                Logger.Fatal(ex);
            }
            catch (Exception ex)
            {
                Logger.Fatal(ex);
            }
            finally
            {
                // Cleared in every case, so the next Start always creates a new domain instead of
                // reusing one that is being unloaded.
                _appDomain = null;
            }
        }
    }
}
