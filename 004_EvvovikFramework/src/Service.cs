using System;
using System.Collections.Generic;
using System.ServiceProcess;

namespace Evvovik.Framework
{
    /// <summary>
    /// A Windows service that passes start and stop to Domain and keeps a copy of its status.
    /// </summary>
    internal class Service : ServiceBase
    {
        private readonly string _applicationName;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Amorce le service
        /// </summary>
        public Service(string applicationName)
        {
            _applicationName = applicationName;
        }

        /// <summary>
        /// Démarre le service
        /// </summary>
        public void Start()
        {
            // A "Start" trace with no "End start" after it means Domain.Start threw or never
            // returned.
            Domain.Instance().Logger.Trace("Start");

            // Start must run before the reads below, since they take the state Domain has after
            // starting. The values are snapshots taken once and do not follow later changes in
            // Domain.
            IsStarted = Domain.Instance().Start(_applicationName);
            IsClient = Domain.Instance().IsClient;
            IsServer = Domain.Instance().IsServer;
            IsFramework = Domain.Instance().IsFramework;
            ServerIpAddress = Domain.Instance().ServerIpAddress;
            ClientIpAddress = Domain.Instance().ClientIpAddress;
            ServerName = Domain.Instance().ServerName;
            ServerPort = Domain.Instance().ServerPort;
            ClientPort = Domain.Instance().ClientPort;
            FrameworkAddress = Domain.Instance().FrameworkAddress;
            AppDomainAddress = Domain.Instance().AppDomainAddress;
            IsStartedAppdomainController = Domain.Instance().IsStartedAppdomainController;
            IsRegisteredRegistryController = Domain.Instance().IsRegisteredRegistryController;
            IsRegisteredApiController = Domain.Instance().IsRegisteredApiController;
            FrameworkException = Domain.Instance().FrameworkException;

            Domain.Instance().Logger.Trace("End start");
        }

        /// <summary>
        /// Est démarré
        /// </summary>
        public bool IsStarted { get; private set; }

        /// <summary>
        /// Est serveur
        /// </summary>
        public bool IsServer { get; private set; }

        /// <summary>
        /// Est client
        /// </summary>
        public bool IsClient { get; private set; }

        /// <summary>
        /// Est framework
        /// </summary>
        public bool IsFramework { get; private set; }

        public bool IsStartedAppdomainController { get; private set; }

        /// <summary>
        /// Adresse IP du serveur
        /// </summary>
        public string ServerIpAddress { get; private set; }

        /// <summary>
        /// Adresse IP du client
        /// </summary>
        public string ClientIpAddress { get; private set; }

        /// <summary>
        /// Port du serveur
        /// </summary>
        public int ServerPort { get; private set; }

        /// <summary>
        /// Port du client
        /// </summary>
        public int ClientPort { get; private set; }

        /// <summary>
        /// Nom du serveur
        /// </summary>
        public string ServerName { get; private set; }

        /// <summary>
        /// Adresse des services
        /// </summary>
        public string FrameworkAddress { get; private set; }
        /// <summary>
        /// This is the only property with a public setter, so code outside this class can replace
        /// it after Start.
        /// </summary>
        public IList<Exception> FrameworkException { get; set; }

        /// <summary>
        /// Adresse du connecteur
        /// </summary>
        public string AppDomainAddress { get; private set; }

        public bool IsRegisteredRegistryController { get; private set; }

        public bool IsRegisteredApiController { get; private set; }

        /// <summary>
        /// Arrête le service
        /// </summary>
        public void Stop()
        {
            Domain.Instance().Logger.Trace("Stop");

            Domain.Instance().Stop();
            // Only IsStarted is reset. The other properties keep the values from the last Start
            // until Start runs again.
            IsStarted = false;
        }

        /// <summary>
        /// Événement sur le démarrage du service
        /// </summary>
        /// <param name="args">argument de démarrage</param>
        protected override void OnStart(string[] args)
        {
            Domain.Instance().Logger.Trace("OnStart");
            // The start arguments are ignored. Calling Start directly sets up the same state.
            Start();
        }

        /// <summary>
        /// Événement sur l'arrêt du service
        /// </summary>
        protected override void OnStop()
        {
            Domain.Instance().Logger.Trace("OnStop");
            Stop();
        }

        protected override void Dispose(bool disposing)
        {
            // components is null unless InitializeComponent has run, so the check covers the case
            // where it never did.
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialise les composants du service
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ServiceName = "FrameworkService";
        }
    }
}
