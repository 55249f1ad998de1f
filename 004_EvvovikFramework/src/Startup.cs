/*
 * Public entry point that starts and stops the framework for an application. Start rejects a null
 * application and an already started Domain, forwards its own connection events to Domain for
 * non-server applications, and starts Domain. It then optionally hosts the OWIN web API at the
 * application's FrameworkAddress and logs the framework result. Stop reverses this: Domain first,
 * then the web host.
 */
namespace Evvovik.Framework
{
    using System;
    using Microsoft.Owin.Hosting;
    using NLog;
    using Evvovik.Framework.Application.Interface;

    public class Startup
    {
        /// <summary>
        ///     NLog logging
        /// </summary>
        public static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private IDisposable _frameworkController;

        public event EventHandler<EventArgs> LauncherLostConnection;

        public event EventHandler<EventArgs> ServerFound;

        ~Startup()
        {
            LauncherLostConnection = null;
            ServerFound = null;
        }

        /// <summary>
        ///     Gibt zurück, ob die Domain gestartet ist
        /// </summary>
        public bool? IsStarted
        {
            // Domain.IsStarted is a plain bool, so this never returns null.
            get { return Domain.Instance().IsStarted; }
        }

        public void Start(IApplication application)
        {
            if (application == null)
            {
                Logger.Warn("No application data! Framework couldn't start...");
                return;
            }

            if (IsStarted != null && IsStarted.Value)
            {
                return;
            }

            if (!application.StartInfo.IsServer)
            {
                // The += copies the handlers subscribed to this Startup at this moment. Handlers
                // added to Startup later do not reach Domain, and with none subscribed nothing is
                // attached.
                Domain.Instance().LauncherLostConnection += LauncherLostConnection;
                Domain.Instance().ServerFound += ServerFound;
            }

            Logger.Debug("##########################################################################");
            Logger.Info("Starting {0} ({1}), Version {2}", application.ProductName, application.HostingAddress, application.Version);
            Logger.Debug("##########################################################################");

            // The return value is not used here; failures surface through StartInfo and the result
            // logged below.
            Domain.Instance().Start(application);

            StartFrameworkController(application);

            ResultLogger(application);
        }

        private static void ResultLogger(IApplication application)
        {
            string message;
            // GetFrameworkResult has three states: true is logged as info, false as a warning and
            // null as fatal, each with the returned message.
            var isSuccessful = application.GetFrameworkResult(out message);

            if (isSuccessful != null)
            {
                if (isSuccessful.Value)
                {
                    Logger.Info(message);
                }
                else
                {
                    Logger.Warn(message);
                }
            }
            else
            {
                Logger.Fatal(message);
            }
        }

        /// <summary>
        ///     Stoppt die Domain
        /// </summary>
        public void Stop()
        {
            // Because IsStarted is never null, this returns whenever Domain is not started.
            if (IsStarted != null && !IsStarted.Value)
            {
                return;
            }

            Logger.Debug("Framework stopping...");

            Domain.Instance().Stop();

            Logger.Debug("Stopping frameworkcontroller...");
            StopFrameworkController();
            Logger.Debug("OK");
            Logger.Debug("##############################################");
        }

        private void StopFrameworkController()
        {
            Logger.Trace("StopFrameworkController");

            if (_frameworkController == null)
            {
                return;
            }

            // Disposing the handle from WebApp.Start shuts down the OWIN host.
            _frameworkController.Dispose();
            _frameworkController = null;
        }

        private void StartFrameworkController(IApplication application)
        {
            if (!application.StartInfo.FrameworkHosting)
            {
                return;
            }

            Logger.Trace("StartFrameworkController");
            try
            {
                // The web API is only hosted when Domain started. An empty FrameworkAddress also
                // skips it, without setting IsStartedFrameworkController.
                if (IsStarted != null && !IsStarted.Value)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(application.FrameworkAddress))
                {
                    Logger.Debug("Starting FrameworkController: {0}.", application.FrameworkAddress);
                    // WebApp.Start builds the host and calls FrameworkConfiguration.Configuration;
                    // the returned handle is kept for StopFrameworkController.
                    _frameworkController = WebApp.Start<FrameworkConfiguration>(application.FrameworkAddress);
                    Logger.Info("FrameworkController {0} started.", application.FrameworkAddress);
                    application.StartInfo.IsStartedFrameworkController = true;
                }
            }
            catch (Exception e)
            {
                application.StartInfo.IsStartedFrameworkController = false;
                Logger.Fatal(e);
            }
        }
    }
}
