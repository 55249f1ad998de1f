/*
 * Finds, starts and stops plugins and their web hosting from the MEF catalogs over the Plugins
 * folder tree. There are two containers: one exports IPlugin infrastructure parts, and the other
 * exports IHttpServicePlugin and IUiPlugin parts. Start builds the containers through
 * DoWorkInShadowCopiedDomain and then calls Update. Update refreshes the catalogs, runs discovery,
 * starts the other infrastructure plugins, starts OWIN hosting and registers controllers. Results
 * go into the static SessionData fields and into the StartInfo of the IApplication given to Start,
 * which the discovery event handlers later overwrite. Stop undoes plugins and hosting, and Restart
 * chains Stop and Start.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Registration;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using Microsoft.Owin.Hosting;
using NLog;
using Owin;
using Evvovik.Framework.Application.Interface;
using Evvovik.Framework.Plugin;
using Evvovik.Framework.Plugin.Data;

namespace Evvovik.Framework.AppDomain
{
	public class AppDomainRunner : MarshalByRefObject
	{
		private const string PluginFolder = "Plugins";
		public static readonly Logger Logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Computed once per domain from the ApplicationBase of the domain where this type is first
		/// used.
		/// </summary>
		private static readonly string PluginPath = Path.Combine(System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase, PluginFolder);
		/// <summary>
		/// Stays null until a discovery event sets it. It becomes true when the server is lost or
		/// registry registration fails, and false after a successful registration; IsConnected
		/// treats only false as connected.
		/// </summary>
		private bool? _launcherLostConnection;

		/// <summary>
		/// Both catalogs scan the same folder tree with different RegistrationBuilders. They are
		/// kept as fields so Update can Refresh them.
		/// </summary>
		private RecursiveDirectoryCatalog _infrastructureDirectoryCatalog;
		private RecursiveDirectoryCatalog _webserviceDirectoryCatalog;
		private CompositionContainer _infrastructureContainer;
		private CompositionContainer _webserviceContainer;
		private List<IPlugin> _infrastructurePlugins;
		private List<IHttpServicePlugin> _webservicePlugins;
		private Dictionary<IUiPlugin, UiPluginMetadataDto> _uiPlugins;

		/// <summary>
		/// Holds the OWIN host handle from WebApp.Start. It is disposed before a new host starts
		/// and on Stop.
		/// </summary>
		private IDisposable _appDomainController;

		private IApplication _application;

		public enum AppDomainRunnerStatus
		{
			Unknown = 0,
			Stopped = 1,
			Started = 2,
			Starting = 3,
			Restarting = 4,
			Updating = 5,
			Unloaded = 6
		}

		public AppDomainRunner()
		{
			// A new runner begins at Stopped, so its first Start runs the full startup path.
			Status = AppDomainRunnerStatus.Stopped;
		}

		public AppDomainRunnerStatus Status { get; private set; }

		/// <summary>
		/// Does anything only from Unknown, Stopped or Restarting. A second call while Started,
		/// Starting or Updating is a no-op apart from refreshing the session fields above.
		/// </summary>
		public void Start(IApplication application)
		{
			Logger.Trace("Starting with {0}", application.HostingAddress);
			_application = application;
			SessionData.ApplicationName = application.HostingAddress;
			// Update and the discovery code read the role from SessionData.IsServer, not from
			// StartInfo.
			SessionData.IsServer = application.StartInfo.IsServer;
			switch (Status)
			{
				case AppDomainRunnerStatus.Unknown:
				case AppDomainRunnerStatus.Stopped:
				case AppDomainRunnerStatus.Restarting:
					Status = AppDomainRunnerStatus.Starting;
					// The catalogs and containers must exist before Update calls Refresh on them.
					// Each full Start builds new ones in place of the old.
					DoWorkInShadowCopiedDomain();
					// Update does its work only because Status is Starting here. Its return value
					// then overwrites whatever Status Update set internally.
					Status = Update();
					application.StartInfo.IsStartedFramework = Status == AppDomainRunnerStatus.Started;
					Logger.Info("Framework started");
					break;
			}
		}

		public void Stop()
		{
			Logger.Trace("Stopping...");
			if (Status != AppDomainRunnerStatus.Started)
			{
				return;
			}
			// Picks the stored address for the role this process plays. IPAddress.Parse throws on
			// a null or malformed string before any plugin has stopped.
			var ipAddress = (SessionData.IsServer) ? SessionData.ServerIpAddress : SessionData.ClientIpAddress;
			var context = new PluginContextDto
			{
				Ip = IPAddress.Parse(ipAddress),
				Port = (SessionData.IsServer) ? SessionData.ServerPort : (int?)SessionData.ClientPort
			};
			if (_infrastructurePlugins != null)
			{
				foreach (var plugin in _infrastructurePlugins)
				{
					// Each plugin has its own try, so one failure is logged and the rest still
					// stop. Handlers are detached only on clients, which are the only place
					// StartDiscoveryPlugin attaches them.
					try
					{
						plugin.Stop(context);
						var discoveryPlugin = plugin as IDiscovery;
						if (discoveryPlugin != null && !_application.StartInfo.IsServer)
						{
							discoveryPlugin.RaiseServerLostEvent -= OnAppDomainRunnerRaiseServerLostEvent;
							discoveryPlugin.RaiseServerFoundEvent -= OnAppDomainRunnerRaiseServerFoundEvent;
						}
					}
					catch (Exception e)
					{
						Logger.Fatal(e);
					}
				}
				// Nulling the lists makes the loops skip when Stop runs again.
				_infrastructurePlugins = null;
				Logger.Debug("Infrastructure plugins stopped");
			}
			if (_webservicePlugins != null)
			{
				foreach (var plugin in _webservicePlugins)
				{
					try
					{
						plugin.UnRegister();
					}
					catch (Exception e)
					{
						Logger.Fatal(e);
					}
				}
				_webservicePlugins = null;
				Logger.Debug("Webservice plugins unregistered");
			}
			ClearAppDomainController();

			Status = AppDomainRunnerStatus.Stopped;
			Logger.Info("Framework stopped");
		}

		/// <summary>
		/// Stop only acts on Started, so Restart must call it before changing Status to Restarting.
		/// Start accepts Restarting, so the following Start goes through its full path.
		/// </summary>
		public void Restart()
		{
			Logger.Info("Restarting Framework...");
			if (Status != AppDomainRunnerStatus.Started)
			{
				return;
			}

			Stop();
			Status = AppDomainRunnerStatus.Restarting;
			Start(_application);
		}

		public AppDomainRunnerStatus Update()
		{
			Logger.Trace("Updating Framework...");
			// Only Started or Starting do any work. Any other status returns Started without
			// composing anything.
			if (Status != AppDomainRunnerStatus.Started && Status != AppDomainRunnerStatus.Starting) return AppDomainRunnerStatus.Started;

			Status = AppDomainRunnerStatus.Updating;
			// Refresh rescans every folder, so assemblies added since the last compose can appear
			// as exports.
			_infrastructureDirectoryCatalog.Refresh();
			AttributedModelServices.ComposeParts(_infrastructureContainer, _infrastructureDirectoryCatalog.Parts);
			_infrastructurePlugins = _infrastructureContainer.GetExportedValues<IPlugin>().ToList();
			Logger.Info("{0} Infrastructure plugin(s) in AppDomain {1}", _infrastructurePlugins.Count(), System.AppDomain.CurrentDomain.FriendlyName);

			_webserviceDirectoryCatalog.Refresh();
			AttributedModelServices.ComposeParts(_webserviceContainer, _webserviceDirectoryCatalog.Parts);
			_webservicePlugins = _webserviceContainer.GetExportedValues<IHttpServicePlugin>().ToList();
			Logger.Info("{0} Webservice plugin(s) in AppDomain {1}", _webservicePlugins.Count(), System.AppDomain.CurrentDomain.FriendlyName);

			var uiPluginCandidates = _webserviceContainer.GetExportedValues<IUiPlugin>().ToList();
			// GetMetadata is called once per UI plugin here, and the result is kept as the value
			// for that plugin instance.
			_uiPlugins = uiPluginCandidates.ToDictionary(plugin => plugin, plugin => plugin.GetMetadata());
			Logger.Info("{0} UI-enabled plugin(s) in AppDomain {1}", _uiPlugins.Count(), System.AppDomain.CurrentDomain.FriendlyName);

			// Discovery runs before StartPlugins. Null means no Discovery-named plugin was found;
			// otherwise the value says whether a server address was established or reached.
			var serverFound = StartDiscoveryPlugin();
			if (serverFound.HasValue)
			{
				SessionData.IsServerFound = serverFound.Value;
				_application.StartInfo.IsDiscovered = serverFound.Value;
			}

			StartPlugins();

			// Server outcomes: null adds an exception and returns Stopped. False starts OWIN, then
			// returns Started only when there are no webservice plugins and Stopped otherwise; the
			// plugin lists are not published to SessionData on this path. True falls through to
			// the common path below.
			if (SessionData.IsServer)
			{
				if (serverFound.HasValue)
				{
					if (!serverFound.Value)
					{
						_application.StartInfo.IsStartedAppdomainController = StartOwin();
						if (!_application.StartInfo.IsServer)
						{
							_application.StartInfo.AddFrameworkException(new Exception("Discovery Error."));
						}
						if (!_webservicePlugins.Any())
						{
							return AppDomainRunnerStatus.Started;
						}
						Status = AppDomainRunnerStatus.Stopped;
						return Status;
					}
				}
				else
				{
					_application.StartInfo.AddFrameworkException(new Exception("Evvovik.Plugin.Discovery couldn't found."));
					Status = AppDomainRunnerStatus.Stopped;
					return Status;
				}
			}

			// Clients continue even when no server was found, and only log it.
			Status = AppDomainRunnerStatus.Started;
			if (!_application.StartInfo.IsServer && !SessionData.IsServerFound)
			{
				Logger.Debug("No server found!");
			}
			// Publishes the composed plugins to the static SessionData for other code in this
			// domain.
			SessionData.InfrastructurePlugins = _infrastructurePlugins;
			SessionData.WebservicePlugins = _webservicePlugins;
			SessionData.UiPlugins = _uiPlugins;

			// Hosting starts before the controllers are registered.
			_application.StartInfo.IsStartedAppdomainController = StartOwin();

			if (!_webservicePlugins.Any())
			{
				return AppDomainRunnerStatus.Started;
			}
			// API controllers are registered before registry controllers, and both loops cover
			// every webservice plugin.
			RegisterApiController();
			RegisterRegistryController();
			return AppDomainRunnerStatus.Started;
		}

		/// <summary>
		/// Returning null gives the remoting lease no expiry, so a proxy held by another domain
		/// keeps working.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>
		/// A non-empty name keeps only plugins whose full type name ends with it; null or empty
		/// keeps all of them. The flag starts true, and any false or thrown result clears it for
		/// the whole pass. For example, with three plugins where the second returns false, the flag
		/// ends false even if the third succeeds.
		/// </summary>
		private void RegisterRegistryController(string name = null)
		{
			Logger.Trace("RegisterRegistryController");
			_application.StartInfo.IsRegisteredRegistryController = true;
			Logger.Debug("try to register RegistryController");

			var controllers = _webservicePlugins;
			if (!string.IsNullOrEmpty(name))
			{
				controllers = _webservicePlugins.Where(s => s.GetType().FullName.EndsWith(name)).ToList();
			}
			foreach (var plugin in controllers)
			{
				try
				{
					if (!plugin.RegisterRegistryController())
					{
						_application.StartInfo.IsRegisteredRegistryController = false;
						if (plugin.FrameworkException != null)
						{
							_application.StartInfo.AddFrameworkException(plugin.FrameworkException);
						}
					}
				}
				catch (Exception e)
				{
					_application.StartInfo.IsRegisteredRegistryController = false;
					Logger.Fatal(e);
					_application.StartInfo.AddFrameworkException(e);
				}
			}
			Logger.Trace("Register RegistryController");
		}

		/// <summary>
		/// Uses the same pattern as RegisterRegistryController but calls LoadAndRegister on every
		/// webservice plugin.
		/// </summary>
		private void RegisterApiController()
		{
			Logger.Trace("RegisterApiController");
			_application.StartInfo.IsRegisteredApiController = true;
			Logger.Debug("Registering ApiController...");
			foreach (var plugin in _webservicePlugins)
			{
				try
				{
					if (!plugin.LoadAndRegister())
					{
						_application.StartInfo.IsRegisteredApiController = false;
						if (plugin.FrameworkException != null)
						{
							_application.StartInfo.AddFrameworkException(plugin.FrameworkException);
						}
					}
				}
				catch (Exception e)
				{
					_application.StartInfo.IsRegisteredApiController = false;
					Logger.Fatal(e);
					_application.StartInfo.AddFrameworkException(e);
				}
			}
			Logger.Trace("ApiController registered");
		}

		private bool StartOwin()
		{
			// With hosting turned off this returns false and leaves any existing host untouched.
			if (!_application.StartInfo.FrameworkHosting)
			{
				return false;
			}

			Logger.Trace("StartOwin");
			var result = false;
			try
			{
				// The previous host is disposed before a new one starts on the same address.
				ClearAppDomainController();

				Logger.Debug("Starting Owin {0}", _application.AppDomainAddress);
				_appDomainController = (_application.StartInfo.IsServer
						? WebApp.Start<ServerConfiguration>(_application.AppDomainAddress)
						: WebApp.Start<ClientConfiguration>(_application.AppDomainAddress));
				Logger.Info("Owin {0} started", _application.AppDomainAddress);
				result = true;
			}
			catch (Exception exception)
			{
				Logger.Fatal(exception.Message);
				_application.StartInfo.AddFrameworkException(exception);
			}
			return result;
		}

		private void StartPlugins()
		{
			try
			{
				// Plugins whose simple type name starts with Discovery are left out, because
				// StartDiscoveryPlugin handles them. One context object is shared by all the
				// others. Start runs only when Init returns true. An exception stops the loop for
				// any plugins that remain.
				var plugins = _infrastructurePlugins.Where(s => !s.GetType().Name.StartsWith("Discovery")).ToList();
				if (!plugins.Any())
				{
					return;
				}
				var context = new PluginContextDto { IsServer = SessionData.IsServer };

				foreach (var plugin in plugins)
				{
					var pluginType = plugin.GetType();
					// The assembly version is used only in the log line.
					var version = Assembly.GetAssembly(pluginType).GetName().Version.ToString();
					Logger.Debug("Starting {0}, Version {1} ...", pluginType.FullName, version);
					context.Version = _application.Version;
					context.AssemblyName = _application.ProductName;
					if (plugin.Init(context))
					{
						plugin.Start(context);
					}
				}
			}
			catch (Exception e)
			{
				Logger.Fatal(e.Message);
			}
		}

		/// <summary>
		/// Returns null when there is no Discovery plugin. It returns true once a successful Init
		/// and Start leaves StartInfo with a nonzero ServerPort and a non-empty ServerIpAddress,
		/// and false otherwise, including on exceptions. Once result is true, later plugins do not
		/// reset it.
		/// </summary>
		private bool? StartDiscoveryPlugin()
		{
			var result = false;
			var isFound = false;
			try
			{
				// A client in manual mode skips the plugins entirely. It copies the SessionData
				// addresses into StartInfo and returns the outcome of a reachability probe.
				if (!_application.StartInfo.IsServer && !SessionData.DiscoveryAutoMode)
				{
					Logger.Info("No discovery, because user modified server ip address");
					_application.StartInfo.ClientPort = SessionData.ClientPort;
					_application.StartInfo.ClientIpAddress = SessionData.ClientIpAddress;
					_application.StartInfo.ServerPort = SessionData.ServerPort;
					_application.StartInfo.ServerIpAddress = SessionData.ServerIpAddress;
					var api =
						string.Format("http://{0}:{1}/sironaserver/api", SessionData.ServerIpAddress, SessionData.ServerPort);
					isFound = WebApiHelper.IsServerReachable(api, 5000);
					return isFound;
				}
				// One context is shared by every discovery plugin. Ip and Port are read back from
				// it after Init and Start, so values left by one plugin are visible to the next.
				var context = new PluginContextDto
				{
					AssemblyName = Assembly.GetExecutingAssembly().GetName().Name,
					IsServer = SessionData.IsServer,
					Version = "1.0.1"
				};
				var plugins = _infrastructurePlugins.Where(s => s.GetType().Name.StartsWith("Discovery")).ToList();
				if (!plugins.Any())
				{
					_application.StartInfo.AddFrameworkException(new Exception("Evvovik.Plugin.Discovery couldn't found."));
					return null;
				}
				// Only the first plugin's version is logged.
				var discoveryPluginType = plugins.First().GetType();
				var discoveryPluginVersion = Assembly.GetAssembly(discoveryPluginType).GetName().Version.ToString();
				Logger.Debug("Starting Discovery plugin, Version {0} ...", discoveryPluginVersion);
				foreach (var plugin in plugins)
				{
					// Even when Init fails, the port from the context, and the IP when acting as
					// server, are copied into StartInfo. This does not set result.
					if (!plugin.Init(context))
					{
						if (context.Port.HasValue)
						{
							_application.StartInfo.ServerPort = context.Port.Value;
						}
						if (context.Ip != null && context.IsServer)
						{
							_application.StartInfo.ServerIpAddress = context.Ip.ToString();
						}
					}
					else
					{

						plugin.Start(context);
						// A server records its own address as the server address. A client
						// attaches the events, records its own address as the client address, and
						// takes the server address from ServerIp and ServerPort.
						if (context.IsServer)
						{
							if (context.Ip != null)
							{
								SessionData.ServerIpAddress = context.Ip.ToString();
								_application.StartInfo.ServerIpAddress = context.Ip.ToString();
							}
							if (context.Port != null)
							{
								SessionData.ServerPort = context.Port.Value;
								_application.StartInfo.ServerPort = context.Port.Value;
							}
						}
						else
						{
							var discoveryPlugin = plugin as IDiscovery;
							if (discoveryPlugin != null)
							{
								discoveryPlugin.RaiseServerLostEvent += OnAppDomainRunnerRaiseServerLostEvent;
								discoveryPlugin.RaiseServerFoundEvent += OnAppDomainRunnerRaiseServerFoundEvent;
							}
							if (context.Ip != null)
							{
								SessionData.ClientIpAddress = context.Ip.ToString();
								_application.StartInfo.ClientIpAddress = context.Ip.ToString();
							}
							if (context.Port.HasValue)
							{
								SessionData.ClientPort = context.Port.Value;
								_application.StartInfo.ClientPort = context.Port.Value;
							}

							if (context.ServerIp != null)
							{
								SessionData.ServerIpAddress = context.ServerIp.ToString();
								_application.StartInfo.ServerIpAddress = context.ServerIp.ToString();
							}
							if (context.ServerPort.HasValue)
							{
								SessionData.ServerPort = context.ServerPort.Value;
								_application.StartInfo.ServerPort = context.ServerPort.Value;
							}
						}
						// The check reads StartInfo, so values already there before discovery also
						// count toward a true result.
						if (_application.StartInfo.ServerPort != 0 &&
							!string.IsNullOrEmpty(_application.StartInfo.ServerIpAddress))
						{
							result = true;
						}
					}
				}
			}
			catch (Exception e)
			{
				Logger.Fatal(e.Message);
			}
			return result;
		}

		public bool? LauncherLostConnection()
		{
			return _launcherLostConnection;
		}

		private void OnAppDomainRunnerRaiseServerLostEvent(object sender, DiscoveryEventArgs e)
		{
			// Events for any server other than the one in StartInfo are ignored. Otherwise the
			// stored server details are cleared and the lost flag is set, which lets the next
			// found event go ahead.
			if (IsNotMyServer(e)) return;

			WebApiHelper.RequestUri = string.Empty;
			SessionData.IsServerFound = false;
			SessionData.ServerPort = 0;
			SessionData.ServerIpAddress = null;
			_application.StartInfo.IsDiscovered = false;
			_launcherLostConnection = true;
		}

		private bool IsNotMyServer(DiscoveryEventArgs e)
		{
			// Compares the string forms of the addresses. A null ServerIp throws here.
			return _application.StartInfo.ServerIpAddress != e.ContextDto.ServerIp.ToString();
		}

		private bool IsConnected()
		{
			return _launcherLostConnection != null && !_launcherLostConnection.Value;
		}

		private void OnAppDomainRunnerRaiseServerFoundEvent(object sender, DiscoveryEventArgs ctx)
		{
			// The event is ignored only while connected (flag false). A null flag (never
			// connected) or true lets it proceed.
			if (IsConnected()) return;

			SessionData.ServerIpAddress = ctx.ContextDto.ServerIp.ToString();
			_application.StartInfo.ServerIpAddress = ctx.ContextDto.ServerIp.ToString();
			SessionData.IsServerFound = ctx.ContextDto.Discovered;
			_application.StartInfo.IsDiscovered = ctx.ContextDto.Discovered;
			if (ctx.ContextDto.ServerPort != null)
			{
				SessionData.ServerPort = (int)ctx.ContextDto.ServerPort;
				_application.StartInfo.ServerPort = (int)ctx.ContextDto.ServerPort;
			}
			// The handler runs on the thread that raised the event. It makes one probe plus up to
			// 20 retries 500 ms apart, so up to 21 probes and 10 seconds of sleep before giving
			// up.
			var serverApi = ctx.ContextDto.Api.AbsoluteUri;
			// additional check without discovery
			var count = 0;
			var check = WebApiHelper.IsServerReachable(serverApi, 5000);
			while (!check && count < 20)
			{
				count++;
				Thread.Sleep(500);
				check = WebApiHelper.IsServerReachable(serverApi, 5000);
			}
			if (!check)
			{
				Logger.Error("Server isn't reachable!");
				return;
			}
			// Registration is limited to plugins whose type name ends with this name. It gets one
			// attempt plus up to 5 retries 250 ms apart.
			RegisterRegistryController("CerecService.LauncherController");
			count = 0;
			check = _application.StartInfo.IsRegisteredRegistryController;
			while (!check && count < 5)
			{
				count++;
				Thread.Sleep(250);
				RegisterRegistryController("CerecService.LauncherController");
				check = _application.StartInfo.IsRegisteredRegistryController;
			}
			// The flag is false only when the last attempt registered successfully.
			_launcherLostConnection = !_application.StartInfo.IsRegisteredRegistryController;
		}

		private void DoWorkInShadowCopiedDomain()
		{
			Logger.Trace("DoWorkInShadowCopiedDomain");
			// Each container combines this assembly with the recursive plugin-folder catalog,
			// using the same RegistrationBuilder. Types derived from the interface are therefore
			// exported without attributes. ComposeExportedValue adds the container itself as an
			// export that parts can import.
			var progressBuilderInfrastructure = new RegistrationBuilder();
			progressBuilderInfrastructure.ForTypesDerivedFrom<IPlugin>().Export<IPlugin>();

			var globalCatalogInfrastructure = new AggregateCatalog();
			globalCatalogInfrastructure.Catalogs.Add(new AssemblyCatalog(typeof(AppDomainRunner).Assembly, progressBuilderInfrastructure));
			_infrastructureDirectoryCatalog = new RecursiveDirectoryCatalog(PluginPath, progressBuilderInfrastructure);
			globalCatalogInfrastructure.Catalogs.Add(_infrastructureDirectoryCatalog);
			_infrastructureContainer = new CompositionContainer(globalCatalogInfrastructure);
			AttributedModelServices.ComposeExportedValue(_infrastructureContainer, _infrastructureContainer);

			var progressBuilderWebservice = new RegistrationBuilder();
			progressBuilderWebservice.ForTypesDerivedFrom<IHttpServicePlugin>().Export<IHttpServicePlugin>();
			progressBuilderWebservice.ForTypesDerivedFrom<IUiPlugin>().Export<IUiPlugin>();
			var globalCatalogWebservice = new AggregateCatalog();
			globalCatalogWebservice.Catalogs.Add(new AssemblyCatalog(typeof(AppDomainRunner).Assembly, progressBuilderWebservice));
			_webserviceDirectoryCatalog = new RecursiveDirectoryCatalog(PluginPath, progressBuilderWebservice);
			globalCatalogWebservice.Catalogs.Add(_webserviceDirectoryCatalog);
			_webserviceContainer = new CompositionContainer(globalCatalogWebservice);
			AttributedModelServices.ComposeExportedValue(_webserviceContainer, _webserviceContainer);
		}

		private void ClearAppDomainController()
		{
			try
			{
				Logger.Trace("ClearAppDomainController");
				if (_appDomainController != null)
				{
					_appDomainController.Dispose();
				}
			}
			catch (Exception exception)
			{
				// Disposal errors are written to the console and not rethrown, so Stop and
				// StartOwin carry on.
				Console.WriteLine(exception.Message);
			}
		}
	}
}
