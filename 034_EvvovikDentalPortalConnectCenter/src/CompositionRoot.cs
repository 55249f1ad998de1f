/*
 * Wires the application's components with a Castle Windsor container inside a static constructor,
 * choosing one of three sets of implementations. Design-time fakes are used when running inside a
 * WPF designer, partial fakes when the TestMode app setting is "true", and real implementations
 * otherwise. After registration it resolves the config manager, the three view models, the main
 * view and the Nova notification controller into static fields. It then applies the current UI
 * culture and starts the notification controller. Because this runs in the type initializer, the
 * first access to any static member, including Initialize, performs the whole composition exactly
 * once.
 */
namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype
{
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using System.Windows;
    using Castle.MicroKernel.Registration;
    using Component = Castle.MicroKernel.Registration.Component;
    using Castle.Windsor;
    using Interfaces;
    using Evvovik.Connect.Logging.Interfaces;
    using Evvovik.Connect.Logging.Frontend.Library;
    using Evvovik.DentalPortal.ConnectCenter.Components.DownloadManager;
    using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.TrayIcon;
    using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.ViewModel;
    using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.ViewModelDesign;
    using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Views;
    using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
    using Evvovik.DentalPortal.ConnectCenter.NovaEventManager;
    using Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates;
    using Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates.DongleReader;
    using Evvovik.ConnectCenter.AutoUpdate.InterfacesNova;
    using FenraNo;

    public class CompositionRoot
    {
        /// <summary>
        /// The logger
        /// </summary>
        private static readonly IClassLogger Log = LoggerFactory.GetClassLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The is in design mode
        /// </summary>
        private static bool? _isInDesignMode;

        /// <summary>
        /// The container
        /// </summary>
        private static readonly WindsorContainer Container = new WindsorContainer();

        /// <summary>
        /// Reads the app setting on every access with an exact, case-sensitive comparison, so
        /// "True", any other value or a missing key all mean normal mode.
        /// </summary>
        protected static bool IsInTestMode
        {
            get { return System.Configuration.ConfigurationManager.AppSettings["TestMode"] == "true"; }
        }

        /// <summary>
        /// The _main view model
        /// </summary>
        private static readonly IMainViewModel _mainViewModel;

        /// <summary>
        /// The backing field is assigned only in the static constructor, so reading this property
        /// first triggers the full composition.
        /// </summary>
        public static IMainViewModel MainViewModel
        {
            get { return _mainViewModel; }
        }

        /// <summary>
        /// The _update view model
        /// </summary>
        private static readonly IUpdatesViewModel _updatesViewModel;

        public static IUpdatesViewModel UpdatesViewModel
        {
            get { return _updatesViewModel; }
        }

        /// <summary>
        /// The config view model
        /// </summary>
        private static readonly IConfigViewModel _configViewModel;

        public static IConfigViewModel ConfigViewModel
        {
            get { return _configViewModel; }
        }

        /// <summary>
        /// The main view
        /// </summary>
        internal static readonly IMainView MainView;

        /// <summary>
        /// The event manager nova
        /// </summary>        
        private static readonly IConnectCenterNotificationController EventManagerNova;

        /// <summary>
        /// The config manager
        /// </summary>
        private static readonly IConfigManager ConfigManager;

        /// <summary>
        /// Detects a WPF designer by reading the default value of the IsInDesignMode metadata for
        /// FrameworkElement, which a designer host sets to true; at normal runtime it is false.
        /// </summary>
        public static bool IsInDesignModeStatic
        {
            get
            {
                // The result is cached in a nullable field, so the descriptor lookup happens only
                // on the first call.
                if (!_isInDesignMode.HasValue)
                {
                    var prop = DesignerProperties.IsInDesignModeProperty;
                    _isInDesignMode =
                        (bool)
                            DependencyPropertyDescriptor.FromProperty(prop, typeof(FrameworkElement)).Metadata
                                .DefaultValue;
                }

                return _isInDesignMode.Value;
            }
        }

        /// <summary>
        /// Initializes the application composition
        /// </summary>
        static CompositionRoot()
        {
            // register main window
            Container.Register(Component.For<IMainView>().ImplementedBy<MainView>());

            // register application controller
            Container.Register(Component.For<IApplicationController>().ImplementedBy<ApplicationController>());

            // In design mode every service is a fake or design-time view model, and TestMode is
            // not consulted.
            if (IsInDesignModeStatic)
            {
                //config manager must be registered always        
                Container.Register(Component.For<IConfigManager>().ImplementedBy<ConfigManagerFake>());
                // The config manager is resolved before the data manager is registered because
                // DataServiceUri must be read at registration time to supply the data manager's
                // string dependency.
                ConfigManager = Container.Resolve<IConfigManager>();

                // dongle reader
                Container.Register(
                    Component.For<IDongleReader>().ImplementedBy<DongleReaderFake>()
                    );

                // download manager
                Container.Register(Component.For<IDownloadManager>().ImplementedBy<DownloadManagerFake>());

                // event manager Nova
                Container.Register(
                    Component.For<IConnectCenterNotificationController>().ImplementedBy<EventManagerNovaFake>());
                
                // data manager
                Container.Register(
                    Component.For<IDataManager>()
                        .ImplementedBy<DataManagerFake>()
                        .DependsOn(Dependency.OnValue(typeof(string), ConfigManager.DataServiceUri))
                    );

                // config view
                Container.Register(
                    Component.For<IConfigViewModel>().ImplementedBy<ConfigViewModelDesign>()
                );

                // updates view
                Container.Register(
                    Component.For<IUpdatesViewModel>().ImplementedBy<UpdatesViewModelDesign>()
                );
                Container.Register(
                    Component.For<ISoftwareUpdateManager>().ImplementedBy<SoftwareUpdateManagerFake>()
                );

                // main view
                Container.Register(Component.For<IMainViewModel>().ImplementedBy<MainViewModelDesign>());

                // tray icon
                Container.Register(Component.For<ITrayIconController>().ImplementedBy<TrayIconControllerFake>());
            }
            else
            {
                // dongle reader
                if (IsInTestMode)
                {
                    // Test mode substitutes only the dongle reader, data manager and software
                    // update manager, while the config manager, view models, tray icon and Nova
                    // controller stay real.
                    Container.Register(
                        Component.For<IDongleReader>().ImplementedBy<DongleReaderFake>()
                    );
                }
                else
                {
                    Container.Register(
                        Component.For<IDongleReader>().ImplementedBy<DongleReader>()
                    );
                }

                //config manager must be registered always        
                Container.Register(Component.For<IConfigManager>().ImplementedBy<ConfigManager>());
                // Resolved immediately because the colour theme, data service URI and named pipe
                // settings below are read from it while registrations are still being made.
                ConfigManager = Container.Resolve<IConfigManager>();

                // Only a GuiColorTheme equal to "inLab", ignoring case, switches the colour
                // scheme; any other value keeps the default. GuiColorTheme must be non-null here,
                // since Equals is called on it.
                if (ConfigManager.GuiColorTheme.Equals("inLab", System.StringComparison.OrdinalIgnoreCase))
                    LanreLixThemeSettings.CurrentColorScheme = EColorSchemes.InLabStaffEdition;
                
                // download manager
                Container.Register(Component.For<IDownloadManager>().ImplementedBy<DownloadManager>());

                // config view
                Container.Register(
                    Component.For<IConfigViewModel>().ImplementedBy<ConfigViewModel>()
                );
                


                // updates view
                Container.Register(
                    Component.For<IUpdatesViewModel>().ImplementedBy<UpdatesViewModel>()
                );

                // main view
                Container.Register(
                    Component.For<IMainViewModel>().ImplementedBy<MainViewModel>());

                // The test-mode DataManagerFake is registered without the URI dependency that the
                // design-mode registration passes.
                if (IsInTestMode)
                {
                    Container.Register(
                         Component.For<IDataManager>()
                             .ImplementedBy<DataManagerFake>());
                    Container.Register(
                        Component.For<ISoftwareUpdateManager>().ImplementedBy<SoftwareUpdateManagerFake>()
                    );
                }
                else
                {
                    // The data service URI is bound to the constructor's string parameter by type,
                    // so the DataManager constructor takes it as its only string argument.
                    Container.Register(
                         Component.For<IDataManager>()
                             .ImplementedBy<DataManager>()
                             .DependsOn(Dependency.OnValue(typeof(string), ConfigManager.DataServiceUri)));
                    Container.Register(
                        Component.For<ISoftwareUpdateManager>().ImplementedBy<SoftwareUpdateManager>()
                    );

                }


                // tray icon
                Container.Register(Component.For<ITrayIconController>().ImplementedBy<TrayIconController>());


                // Event manager for Nova
                Container.Register(
                    Component.For<IConnectCenterNotificationController>().ImplementedBy<EventManagerNova>()
                        .DependsOn(Dependency.OnComponent<INovaEventListener, UpdatesViewModel>()) // == UpdatesViewModel
                        .DependsOn(Dependency.OnValue("serviceUri", ConfigManager.NamedPipeServiceBaseUri))
                        .DependsOn(Dependency.OnValue("serviceName", ConfigManager.NamedPipeServiceName)));

            }

            // Resolved again after both branches; with Windsor's default singleton lifestyle this
            // returns the same instance resolved earlier.
            ConfigManager = Container.Resolve<IConfigManager>();
            _configViewModel = Container.Resolve<IConfigViewModel>();
            // In normal mode the Nova controller registration names the UpdatesViewModel component
            // as its INovaEventListener. With singleton lifestyle, the listener receiving Nova
            // events is the same object stored here.
            _updatesViewModel = Container.Resolve<IUpdatesViewModel>();
            _mainViewModel = Container.Resolve<IMainViewModel>();
            


            var applicationController = Container.Resolve<IApplicationController>();
            // Re-applies the thread's current UI culture so the localization engine starts in the
            // same language; an unusable culture name is only logged.
            applicationController.ChangeLanguage(CultureInfo.CurrentUICulture.Name);

            MainView = Container.Resolve<IMainView>();
            // Resolving the controller builds it with the pipe base URI and service name read from
            // the config manager during registration.
            EventManagerNova = Container.Resolve<IConnectCenterNotificationController>();
            // Started last, after every view model and the main view exist, so incoming
            // notifications reach components that have already been created.
            EventManagerNova.Start();


        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public static void Initialize()
        {
            // nothing to do => everything concerning composition is done by static constructor
        }
    }

}
