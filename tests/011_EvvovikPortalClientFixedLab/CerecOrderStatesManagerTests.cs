/*
 * Drives the CEREC order states manager's login and close steps without its constructor or its
 * views. createManager builds an uninitialized Manager, fills its runtime data, message handler
 * and container, and sets a recording login view model into a private field of the StatesManager
 * base. Recorder proxies stand in for interfaces: they log every method name and fill in default
 * results, so awaited calls complete. The PresentationFramework resolver is hooked in the
 * constructor and unhooked in Dispose, and each manager is made only inside a test body, after the
 * hook.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.PortalClient.DataService.RuntimeData;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Nova;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.FixedLab.StatesManagers;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.Tests.PortalClientDataService;
using Evvovik.Tests.PortalController;
using Unity;
using Xunit;

namespace Evvovik.Tests.PortalClientPlugins
{
    /// <summary>
    /// 011's CerecOrderStatesManager (the FixedLab plugin's CEREC order workflow). The views need WPF,
    /// which Mono lacks, so the login and close steps are called as the state machine calls them, on a
    /// manager made without its constructor; the server login, the views and the transitions are played
    /// by overrides (FakePortalClient's empty PresentationFramework lets the type load).
    /// </summary>
    public class CerecOrderStatesManagerTests : IDisposable
    {
        /// <summary>Plays an interface: records the called method names and answers with defaults or a given result.</summary>
        private sealed class Recorder<T> : RealProxy
        {
            /// <summary>
            /// Names of the called methods in call order. A method called twice appears twice.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            private readonly Func<string, object> answer;

            public Recorder(Func<string, object> answer = null) : base(typeof(T))
            {
                // Without a given answer every call gets null, which Invoke then turns into a
                // default result.
                this.answer = answer ?? (name => null);
            }

            /// <summary>
            /// The transparent proxy implements T and routes each call to Invoke.
            /// </summary>
            public T Object => (T)GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(call.MethodName);
                // A null answer becomes a value that fits the return type: a completed Task, a
                // Task<T> holding default(T), or a default value type. Void and reference types
                // stay null.
                Type returnType = ((MethodInfo)call.MethodBase).ReturnType;
                object result = answer(call.MethodName);
                if (result == null && returnType == typeof(Task)) result = Task.CompletedTask;
                else if (result == null && returnType.IsGenericType && returnType.GetGenericTypeDefinition() == typeof(Task<>))
                {
                    Type inner = returnType.GetGenericArguments()[0];
                    // Task.FromResult is generic, so it is closed over the inner type by
                    // reflection. For example, Task<bool> gets FromResult<bool>(false) and
                    // Task<string> gets FromResult<string>(null).
                    result = typeof(Task).GetMethod("FromResult").MakeGenericMethod(inner).Invoke(null, new[] { inner.IsValueType ? Activator.CreateInstance(inner) : null });
                }
                else if (result == null && returnType.IsValueType && returnType != typeof(void)) result = Activator.CreateInstance(returnType);
                // Hands the result back as the return value, with no out arguments.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>The server login succeeds; culture, translations, message center and the next state are played.</summary>
        private sealed class Manager : CerecOrderStatesManager
        {
            /// <summary>
            /// When set, setSessionCultureAsync throws it at once instead of returning a task.
            /// </summary>
            public Exception CultureFailure;

            /// <summary>
            /// The tests make instances with GetUninitializedObject, so no constructor runs and
            /// only the fields createManager sets have values.
            /// </summary>
            private Manager() : base(null, null, null, null, null) { }

            /// <summary>
            /// The server login counts as successful without a network call.
            /// </summary>
            protected override Task<bool> doUserLogin(ILoginViewModel currentLoginViewModel, bool isAutomaticLogin) => Task.FromResult(true);
            protected override void createMessageCenter(Guid userGuid, Guid sessionGuid) { }
            protected override Task setSessionCultureAsync(string culture, CancellationToken ct = default) => CultureFailure == null ? Task.CompletedTask : throw CultureFailure;
            protected override Task loadTranslationListsAsync(IRuntimeData runtimeData, CancellationToken ct = default) => Task.CompletedTask;
            protected override Task createOrderAsync(Order order) => Task.CompletedTask;
            /// <summary>
            /// The step to the next state and the logout do nothing, so a test stays within the
            /// login or close step it calls.
            /// </summary>
            public override Task GoToStateCreateOrderDataAsync(Order order) => Task.CompletedTask;
            public override Task DoUserLogoutAsync(bool doStateTransition = false) => Task.CompletedTask;

            /// <summary>
            /// Calls the login handler as the state machine would, with this manager and null as
            /// its arguments.
            /// </summary>
            public Task LoginAsync() => onLoginAsync(this, null);
            public Task CloseAsync() => closePortalClientAsync();
        }

        /// <summary>
        /// One recorder per test instance: createManager puts it into the manager, and the tests
        /// read its calls afterwards.
        /// </summary>
        private readonly Recorder<ILoginViewModel> login = new Recorder<ILoginViewModel>();

        /// <summary>
        /// xUnit makes a new instance for each test, so the resolver is hooked before and unhooked
        /// after every single test.
        /// </summary>
        public CerecOrderStatesManagerTests() => AppDomain.CurrentDomain.AssemblyResolve += FakePortalClient.ResolvePresentationFramework;

        public void Dispose() => AppDomain.CurrentDomain.AssemblyResolve -= FakePortalClient.ResolvePresentationFramework;

        /// <summary>Made after the resolver is hooked, so no field of the test class names the manager's type.</summary>
        private Manager createManager()
        {
            // Every call on the company data answers a successful GetCompanyResult holding an
            // empty Company. The first test expects this company to end up in RuntimeData.Company.
            var company = new Recorder<ICompanyData>(name => Task.FromResult(new GetCompanyResult { Status = GetCompanyResultCode.GetCompanySuccessful, Company = new Company() }));
            // Resolve hands out the company data proxy whatever type is asked for. Other container
            // calls answer null or defaults.
            var container = new Recorder<IUnityContainer>(name => name == nameof(IUnityContainer.Resolve) ? company.Object : null);

            // Skips every constructor, so only the fields set below are filled.
            var manager = (Manager)FormatterServices.GetUninitializedObject(typeof(Manager));
            // Runtime data with an International odontogram, culture en-US and an empty user.
            // CurrentOrder stays null unless a test sets it.
            manager.RuntimeData = new RuntimeData(null, null, new EnvironmentData(EnvironmentData.OdontogramType.International, "en-US", "")) { User = new User() };
            manager.MessageHandler = new RecordingMessageHandler();
            manager.Container = container.Object;
            // The login view model is a private field of the StatesManager base, so it is set by
            // reflection.
            typeof(StatesManager).GetField("loginViewModel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, login.Object);
            return manager;
        }

        [Fact]
        public async Task ALoginBeforeAnyOrderWasPassedTakesTheCompanyAndEndsWithTheLoginViewUsable()
        {
            var manager = createManager();

            // No CurrentOrder was set, so this is a login before any order was passed.
            await manager.LoginAsync();

            Assert.NotNull(manager.RuntimeData.Company);
            // EnableControls among the recorded calls shows the login view was left usable.
            Assert.Contains(nameof(ILoginViewModel.EnableControls), login.Calls);
        }

        [Fact]
        public async Task AFailedCultureDuringLoginStillHidesTheIndicatorAndEnablesTheLoginView()
        {
            var manager = createManager();
            manager.RuntimeData.CurrentOrder = new Order();
            manager.CultureFailure = new InvalidOperationException("culture");

            // The culture failure comes out of the login; the view calls asserted below must still
            // have happened.
            await Assert.ThrowsAsync<InvalidOperationException>(manager.LoginAsync);

            Assert.Contains(nameof(ILoginViewModel.HideWaitingIndicator), login.Calls);
            Assert.Contains(nameof(ILoginViewModel.EnableControls), login.Calls);
        }

        [Fact]
        public async Task ClosingWhenNoOrderWasEverReceivedClosesThePortal()
        {
            var manager = createManager();
            var hub = new Recorder<IPortalManagerHub>();
            // The hub is a private base-class field as well. With no answer given, its Task
            // methods complete at once.
            typeof(StatesManager).GetField("portalManagerHub", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, hub.Object);

            // RuntimeData.CurrentOrder is still null here, so the manager closes with no order
            // ever received.
            await manager.CloseAsync();

            Assert.Contains(nameof(IPortalManagerHub.CallClosePortalAsync), hub.Calls);
        }
    }
}
