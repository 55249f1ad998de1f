using System;
using System.IO;
using System.Linq;
using Evvovik.PortalClient.DataService.RuntimeData;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.FixedLab.ViewModels;
using Evvovik.PortalClient.InfrastructureService;
using Evvovik.Tests.PortalClientDataService;
using Evvovik.Tests.PortalController;
using Unity;
using Xunit;

namespace Evvovik.Tests.PortalClientInfrastructure
{
    /// <summary>
    /// The container that 043's Initializer builds for the portal client, with an empty plugin folder
    /// (ConnectPortal under the current directory). The runtime data names WPF's Panel, which Mono
    /// lacks, so FakePortalClient's empty PresentationFramework is handed to the loader.
    /// </summary>
    public class InitializerTests : IDisposable
    {
        private readonly string currentDirectory = Directory.GetCurrentDirectory();
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "043-" + Path.GetRandomFileName(), "ConnectPortal")).Parent.FullName;

        public InitializerTests()
        {
            AppDomain.CurrentDomain.AssemblyResolve += FakePortalClient.ResolvePresentationFramework;
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(currentDirectory);
            Directory.Delete(folder, true);
            AppDomain.CurrentDomain.AssemblyResolve -= FakePortalClient.ResolvePresentationFramework;
        }

        /// <summary>
        /// FixedLab's order step resolves its order data view model from this container. Its constructor
        /// body needs WPF's resources, which Mono lacks, so what the container hands it is resolved here.
        /// </summary>
        [Fact]
        public void TheContainerBuildsWhatTheFixedLabOrderDataViewModelTakes()
        {
            // As after login: a user is known.
            var runtimeData = new RuntimeData(null, null, null, "http://127.0.0.1:1/") { User = new User() };
            var container = new Initializer().CreateUnityContainer(runtimeData, new RecordingMessageHandler());

            foreach (var parameter in typeof(CerecConnectOrderDataViewModel).GetConstructors().Single().GetParameters())
            {
                Assert.NotNull(container.Resolve(parameter.ParameterType));
            }
        }
    }
}
