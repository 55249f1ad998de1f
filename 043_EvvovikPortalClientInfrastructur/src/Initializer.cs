/*
 * Builds and returns a Unity dependency-injection container that wires the portal client together.
 * It first loads MEF plugin parts from a folder under the working directory and bridges them into
 * Unity, so plugins and Unity registrations can supply each other. Next it registers the caller's
 * runtime data and message handler as shared instances. It then registers, service by service, a
 * SOAP proxy built on demand by the client factory, followed by the repository and data classes
 * for that area. Last come the view models and two container-wide singletons.
 */
using System.IO;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Interfaces;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.DataService;
using Evvovik.PortalClient.DataService.Repository;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.DataService.RuntimeData;
using Evvovik.PortalClient.NavigationService.ViewModels;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using MefContrib.Integration.Unity;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using WcfClientFactory = Evvovik.PortalClient.DataService.RuntimeData.ClientFactory;

using System.ComponentModel.Composition.Hosting;

namespace Evvovik.PortalClient.InfrastructureService
{
    public class Initializer
    {
        #region Public Methods

        /// <summary>
        /// Each call builds a new, independent container. runtimeData must not be null, because its
        /// configuration manager is read and the REST base address is computed right away; any
        /// exception from those steps escapes before a container exists. The proxy factory lambdas
        /// capture runtimeData and messageHandler, so proxies are built from those objects' state
        /// when they are resolved, not when they are registered.
        /// </summary>
        public IUnityContainer CreateUnityContainer(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            IUnityContainer container = new UnityContainer();

            // MEF - Initialization
            var path = Path.Combine(Directory.GetCurrentDirectory(), "ConnectPortal");
            // Only files whose names match the "Evvovik.PortalClient@*" search pattern in that one
            // folder become MEF parts.
            var catalog = new DirectoryCatalog(path, "Evvovik.PortalClient@*");
            // Resolving DirectoryCatalog later builds a new catalog over the same folder and
            // pattern, so these two strings must stay in step with the previous line.
            container.RegisterType<DirectoryCatalog>(new InjectionConstructor(path, "Evvovik.PortalClient@*"));
            // The existing comment on the order data registration below relies on this bridge:
            // plugin parts import types registered in Unity.
            container.RegisterCatalog(catalog, false);

            // Lets resolved classes take this same container as a dependency.
            container.RegisterInstance(container);
            container.RegisterInstance(runtimeData);
            // The same handler object is registered as INotifyManager here and under its declared
            // type below, so both interfaces resolve to one shared instance.
            container.RegisterInstance<INotifyManager>(messageHandler);
            container.RegisterInstance<INovaConfigurationManager>(runtimeData.NovaConfigurationManager);
            container.RegisterInstance(messageHandler);
            // A named string registration, so consumers ask for a string named "RestBaseAddress".
            // It is computed once, so later changes in runtimeData do not update it, unlike the
            // proxies registered below.
            container.RegisterInstance("RestBaseAddress", WcfClientFactory.GetBaseAddressRest(runtimeData, messageHandler));

            // Registrations with no lifetime manager, like these helpers, are transient: each
            // resolve builds a new instance.
            container.RegisterType<IToothHelper, ToothHelper>();
            container.RegisterType<ISkypeHelper, SkypeHelper>();
            container.RegisterType<IOrderListHelper, OrderListHelper>();
            container.RegisterType<IFloatingControlHelper, FloatingControlHelper>();
            container.RegisterType<IScreenshotHelper, ScreenshotHelper>();
            // ContainerControlledLifetimeManager keeps one SoftwareUpdateManager for the whole
            // life of the container.
            container.RegisterType<ISoftwareUpdateManager, SoftwareUpdateManager>(new ContainerControlledLifetimeManager());
            // A concrete type with no interface mapping, resolved as a new Order each time.
            container.RegisterType<Order>();

            container.RegisterType<ICommonContextData, CommonContextData>();
            container.RegisterType<ICommonContextRepository, CommonContextRepository>();
            // Each service area below follows the same pattern: a proxy registered with
            // WcfClientLifetimeManager and a factory lambda, then its repository and data
            // mappings. The lambda ignores the container argument x, and when it runs is decided
            // by the lifetime manager.
            container.RegisterType<SiIAuthenticationAsync>(new WcfClientLifetimeManager(), new InjectionFactory(x => WcfClientFactory.GetAuthenticationClient(runtimeData, messageHandler)));
            container.RegisterType<IAuthenticationRepository, AuthenticationRepository>();
            container.RegisterType<IAuthenticationData, AuthenticationData>();
            container.RegisterType<SiICerecConnectOrderAsync>(new WcfClientLifetimeManager(), new InjectionFactory(x => WcfClientFactory.GetCerecConnectOrderClient(runtimeData, messageHandler)));
            container.RegisterType<ICerecConnectOrderRepository, CerecConnectOrderRepository>();
            // The plugins' order data view models import it (MEF, through the Unity bridge).
            container.RegisterType<ICerecConnectOrderData, CerecConnectOrderData>();
            container.RegisterType<IOrderData, OrderData>();
            container.RegisterType<SiICustomerAsync>(new WcfClientLifetimeManager(), new InjectionFactory(x => WcfClientFactory.GetCompanyClient(runtimeData, messageHandler)));
            container.RegisterType<ICompanyRepository, CompanyRepository>();
            container.RegisterType<ICompanyData, CompanyData>();
            container.RegisterType<ICustomerRepository, CustomerRepository>();
            container.RegisterType<ICustomerData, CustomerData>();
            container.RegisterType<SiIFileTransferAsync>(new WcfClientLifetimeManager(), new InjectionFactory(x => WcfClientFactory.GetFileTransferClient(runtimeData, messageHandler)));
            container.RegisterType<IFileTransferRepository, FileTransferRepository>();
            container.RegisterType<IFileTransferData, FileTransferData>();
            container.RegisterType<SiIInfiniDentServiceAsync>(new WcfClientLifetimeManager(), new InjectionFactory(x => WcfClientFactory.GetInfiniDentClient(runtimeData, messageHandler)));
            container.RegisterType<IInfiniDentRepository, InfiniDentRepository>();
            container.RegisterType<IInfiniDentData, InfiniDentData>();
            container.RegisterType<SiIInlabOrderAsync>(new WcfClientLifetimeManager(), new InjectionFactory(x => WcfClientFactory.GetInlabOrderClient(runtimeData, messageHandler)));
            container.RegisterType<IInLabOrderRepository, InLabOrderRepository>();
            container.RegisterType<IInLabOrderData, InLabOrderData>();
            container.RegisterType<SiIMessageAsync>(new WcfClientLifetimeManager(), new InjectionFactory(x => WcfClientFactory.GetMessageClient(runtimeData, messageHandler)));
            container.RegisterType<IMessageRepository, MessageRepository>();
            container.RegisterType<IMessageData, MessageData>();
            // The hub connection uses the same factory and lifetime manager as the SOAP proxies,
            // but no repository or data pair is registered for it here.
            container.RegisterType<ISignalRHubConnection>(new WcfClientLifetimeManager(), new InjectionFactory(x => WcfClientFactory.GetHubConncetion(runtimeData, messageHandler)));
            container.RegisterType<SiIUserAsync>(new WcfClientLifetimeManager(), new InjectionFactory(x => WcfClientFactory.GetUserClient(runtimeData, messageHandler)));
            container.RegisterType<IUserRepository, UserRepository>();
            container.RegisterType<IUserData, UserData>();
            container.RegisterType<SiIPortalClientAsync>(new WcfClientLifetimeManager(), new InjectionFactory(x => WcfClientFactory.GetPortalClientClient(runtimeData, messageHandler)));
            container.RegisterType<IPortalClientRepository, PortalClientRepository>();
            container.RegisterType<IPortalClientData, PortalClientData>();
            container.RegisterType<SiISoftwareUpdateAsync>(new WcfClientLifetimeManager(), new InjectionFactory(x => WcfClientFactory.GetSoftwareUpdateClient(runtimeData, messageHandler)));
            container.RegisterType<ISoftwareUpdateRepository, SoftwareUpdateRepository>();
            container.RegisterType<ISoftwareUpdateData, SoftwareUpdateData>();
            container.RegisterType<SiIStreamingFileTransferAsync>(new WcfClientLifetimeManager(), new InjectionFactory(x => WcfClientFactory.GetStreamingFileTransferClient(runtimeData, messageHandler)));
            // The data mapping comes before the repository mapping here. That order has no effect,
            // because Unity resolves registrations only when they are requested.
            container.RegisterType<IStreamingFileTransferData, StreamingFileTransferData>();
            container.RegisterType<IStreamingFileTransferRepository, StreamingFileTransferRepository>();
            container.RegisterType<SiITranslationAsync>(new WcfClientLifetimeManager(), new InjectionFactory(x => WcfClientFactory.GetTranslationClient(runtimeData, messageHandler)));
            container.RegisterType<ITranslationRepository, TranslationRepository>();
            container.RegisterType<ITranslationData, TranslationData>();

            // All view models are transient, so each resolve builds a fresh view model together
            // with its own transient dependencies.
            container.RegisterType<IRestorationDataViewModel, RestorationDataViewModel>();
            container.RegisterType<ILoginViewModel, LoginViewModel>();
            container.RegisterType<IOrderInfoViewModel, OrderInfoViewModel>();
            container.RegisterType<IOrderRestorationsViewModel, OrderRestorationsViewModel>();
            container.RegisterType<IPurchaseOrderModelViewModel, PurchaseOrderModelViewModel>();
            container.RegisterType<IAcceptOrDeclineOrderViewModel, AcceptOrDeclineOrderViewModel>();
            container.RegisterType<ISubmitCartViewModel, SubmitCartViewModel>();
            container.RegisterType<IOrderDataViewModel, OrderDataViewModel>();
            container.RegisterType<IRestorationEntryViewModel, RestorationEntryViewModel>();
            container.RegisterType<IRestorationElementEntryViewModel, RestorationElementEntryViewModel>();
            container.RegisterType<IOrderListEntryViewModel, OrderListEntryViewModel>();
            container.RegisterType<ICerecConnectCartOrderListViewModel, CerecConnectCartOrderListViewModel>();
            container.RegisterType<IInLabCartOrderListViewModel, InLabCartOrderListViewModel>();
            container.RegisterType<ISubmittedOrderListViewModel, SubmittedOrderListViewModel>();
            container.RegisterType<IInLabOrderListViewModel, InLabOrderListViewModel>();
            container.RegisterType<IInLabSubmittedOrderListViewModel, InLabSubmittedOrderListViewModel>();
            container.RegisterType<ICerecConnectOrderListViewModel, CerecConnectOrderListViewModel>();
            container.RegisterType<ICerecConnectSubmittedOrderListViewModel, CerecConnectSubmittedOrderListViewModel>();
            container.RegisterType<ICheckOrderViewModel, CheckOrderViewModel>();
            container.RegisterType<IViewWorkticketViewModel, ViewWorkticketViewModel>();
            container.RegisterType<IShowImageViewModel, ShowImageViewModel>();
            container.RegisterType<IShowVideoViewModel, ShowVideoViewModel>();
            container.RegisterType<IChatOverviewViewModel, ChatOverviewViewModel>();
            container.RegisterType<IChatListViewModel, ChatListViewModel>();
            container.RegisterType<IChatEditViewModel, ChatEditViewModel>();
            container.RegisterType<IChatMembersViewModel, ChatMembersViewModel>();
            container.RegisterType<IChatNotificationsViewModel, ChatNotificationsViewModel>();
            container.RegisterType<IChatSettingsViewModel, ChatSettingsViewModel>();
            container.RegisterType<IChatHistoryViewModel, ChatHistoryViewModel>();

            // The one MessageCenter is shared by every consumer that resolves IMessageCenter from
            // this container.
            container.RegisterType<IMessageCenter, MessageCenter>(new ContainerControlledLifetimeManager());
            // Transient like most registrations, so each resolve gets a new
            // FileSystemPersistenceData.
            container.RegisterType<IFileSystemPersistenceData, FileSystemPersistenceData>();

            // The caller owns the returned container and resolves the application's objects from
            // it; the shared instances above live as long as this container does.
            return container;
        }

        #endregion
    }
}
