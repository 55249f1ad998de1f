/*
 * Runs LanreLixPortalController against a real ConnectPortal folder beside the controller's own
 * assembly, with a generated fake client assembly written there as the client DLL. The test
 * constructor empties ConnectPortal and keeps the bytes of the last known client, and Dispose
 * restores them, so each test starts from the same disk state. createController builds the
 * controller before placing the client, so only Initialize finds it; tests that want the
 * constructor to load a client write the file first. FakePortalClient.Last is cleared per test and
 * is how assertions reach the hub instance the controller created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using SiCommonPortalController;
using SiCommonPortalInterface;
using Xunit;

namespace Evvovik.Tests.PortalController
{
    /// <summary>
    /// 022's host controller: the update install its constructor makes from a Rev* folder, loading the
    /// portal client (a test Evvovik.PortalClient.dll, see FakePortalClient) and the host calls it
    /// passes on.
    /// </summary>
    public class LanreLixPortalControllerTests : IDisposable
    {
        private const string ClientDll = "Evvovik.PortalClient.dll";
        /// <summary>
        /// Static and lazy, so the fake assembly is built once and shared by every test; it is
        /// built with the hub name the assembly manager looks for, which the Initialize test checks
        /// against the hub's type name.
        /// </summary>
        private static readonly Lazy<byte[]> fakeClientAssembly = new Lazy<byte[]>(() => FakePortalClient.BuildAssembly(LanreLixPortalAssemblyManager.PortalManagerHubName));

        // The controller's folder holds the last known client; updates are installed into its ConnectPortal
        // folder, which the controller loads the client from first.
        private static readonly string controllerFolder = Path.GetDirectoryName(typeof(LanreLixPortalController).Assembly.Location);
        private readonly string connectPortalFolder = Path.Combine(controllerFolder, "ConnectPortal");
        private readonly string lastKnownClient = Path.Combine(controllerFolder, ClientDll);
        /// <summary>
        /// Null when no last known client existed before the test; Dispose then deletes the file a
        /// test may have written, instead of restoring it.
        /// </summary>
        private readonly byte[] lastKnownClientBefore;

        public LanreLixPortalControllerTests()
        {
            // A Rev* folder or client left by an earlier run would otherwise be installed or
            // loaded by the next constructor.
            if (Directory.Exists(connectPortalFolder)) Directory.Delete(connectPortalFolder, true);
            lastKnownClientBefore = File.Exists(lastKnownClient) ? File.ReadAllBytes(lastKnownClient) : null;
            // Without this reset, a test whose controller loads nothing would see the hub of a
            // previous test.
            FakePortalClient.Last = null;
            AppDomain.CurrentDomain.AssemblyResolve += FakePortalClient.ResolvePresentationFramework;
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= FakePortalClient.ResolvePresentationFramework;
            if (Directory.Exists(connectPortalFolder)) Directory.Delete(connectPortalFolder, true);
            if (lastKnownClientBefore != null) File.WriteAllBytes(lastKnownClient, lastKnownClientBefore);
            else File.Delete(lastKnownClient);
        }

        /// <summary>A controller as the host makes it, with the client assembly placed in ConnectPortal afterwards.</summary>
        private LanreLixPortalController createController(string product, byte[] client)
        {
            // The folder has no client yet at this point, so the constructor loads nothing and the
            // bytes written next are first seen by Initialize.
            var controller = new LanreLixPortalController(new LanreLixPortalControlData.SiSPortalComProductInfo { m_sProduct = product, m_sVersion = "5.0" });
            Directory.CreateDirectory(connectPortalFolder);
            File.WriteAllBytes(Path.Combine(connectPortalFolder, ClientDll), client);
            return controller;
        }

        /// <summary>
        /// The fixed client id "client-1" is what the host order messages carry as their id in the
        /// last test.
        /// </summary>
        private static LanreLixPortalControlData controlData(LanreLixPortalControlData.SiEPortalClientModus modus, string product, string folder)
        {
            var data = new LanreLixPortalControlData { m_sPortalClientId = "client-1" };
            data.m_infoConfigGui.m_ePortalClientModus = modus;
            data.m_infoConfigGui.m_sDownloadFolderAssembly = folder;
            data.m_infoProduct.m_sProduct = product;
            return data;
        }

        [Fact]
        public void Constructor_InstallsThePendingRevisionOnceAndKeepsAnAlreadyLoadedOne()
        {
            // A revision folder holding only a client file, without user.log, is the pending case
            // the constructor installs.
            string revision = Directory.CreateDirectory(Path.Combine(connectPortalFolder, "Rev5.401")).FullName;
            File.WriteAllText(Path.Combine(revision, ClientDll), "revision 5.401");

            new LanreLixPortalController(new LanreLixPortalControlData.SiSPortalComProductInfo { m_sProduct = "CEREC", m_sVersion = "5.0" });

            // The revision's client has replaced ConnectPortal's client file and its folder is
            // gone, so a second constructor cannot install it again.
            Assert.Equal("revision 5.401", File.ReadAllText(Path.Combine(connectPortalFolder, ClientDll)));
            Assert.False(Directory.Exists(revision));

            // A revision folder holding the update log is left as it is and not installed again.
            revision = Directory.CreateDirectory(Path.Combine(connectPortalFolder, "Rev5.402")).FullName;
            File.WriteAllText(Path.Combine(revision, ClientDll), "revision 5.402");
            File.WriteAllText(Path.Combine(revision, "user.log"), "");

            new LanreLixPortalController(new LanreLixPortalControlData.SiSPortalComProductInfo { m_sProduct = "CEREC", m_sVersion = "5.0" });

            // ConnectPortal still holds the 5.401 content and the 5.402 client stays in its
            // folder, so the user.log folder was neither installed nor removed.
            Assert.Equal("revision 5.401", File.ReadAllText(Path.Combine(connectPortalFolder, ClientDll)));
            Assert.True(File.Exists(Path.Combine(revision, ClientDll)));
        }

        [Fact]
        public void Constructor_ChoosesTheSettingsTreeThatHoldsAWebServiceUrlAndTheClientReadsIt()
        {
            const string settings = @"Software\EVVOVIK Dental Systems\CADCAM\";
            const string inLabTree = "Software/EVVOVIK Dental Systems/CADCAM/InLab/Settings/";
            // Remembered so the finally block removes the vendor tree only when this test created
            // it, leaving settings that were already on the machine.
            bool existed = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\EVVOVIK Dental Systems") != null;
            try
            {
                using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(settings + @"InLab\Settings\ConnectPortal"))
                {
                    key.SetValue("WebServiceURL", "http://localhost:8090/inlab");
                }
                var controller = createController("inLab", fakeClientAssembly.Value);
                // The helper holds its tree with forward slashes and a trailing slash, unlike the
                // backslash paths used with the registry API above.
                Assert.Equal(inLabTree, LanreLixPortalRegistryHelper.basePath);
                controller.Initialize(controlData(LanreLixPortalControlData.SiEPortalClientModus.EPCM_INLAB, "inLab", connectPortalFolder), new LanreLixPortalEnvironmentData(), null);
                // Raise plays the client calling back into the host for a System-scope string with
                // default ""; the answer comes from the InLab tree chosen above.
                Assert.Equal("http://localhost:8090/inlab", FakePortalClient.Last.Raise("GetPortalConfigString", SiEPortalConfigScope.System, "WebServiceURL", ""));

                using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(settings + @"Cerec Connect\Settings\ConnectPortal"))
                {
                    key.SetValue("WebServiceURL", "http://localhost:8090/cerec");
                }
                // No client to load: a loaded background client would switch to its own tree.
                File.Delete(Path.Combine(connectPortalFolder, ClientDll));
                // Both trees now hold a WebServiceURL; for product CEREC the constructor picks the
                // Cerec Connect tree.
                new LanreLixPortalController(new LanreLixPortalControlData.SiSPortalComProductInfo { m_sProduct = "CEREC", m_sVersion = "5.0" });
                Assert.Equal("Software/EVVOVIK Dental Systems/CADCAM/Cerec Connect/Settings/", LanreLixPortalRegistryHelper.basePath);
            }
            finally
            {
                // The false argument makes the delete quiet when the tree is already gone.
                if (!existed) Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"Software\EVVOVIK Dental Systems", false);
            }
        }

        [Fact]
        public void Initialize_LoadsTheClientAssemblyAndCreatesTheHubOnce()
        {
            var controller = createController("inLab", fakeClientAssembly.Value);
            var data = controlData(LanreLixPortalControlData.SiEPortalClientModus.EPCM_INLAB, "inLab", connectPortalFolder);
            var panel = new object();

            Assert.Equal(SiEPortalControlMessage.OK, controller.Initialize(data, new LanreLixPortalEnvironmentData(), panel));

            FakePortalClient hub = FakePortalClient.Last;
            Assert.Equal(LanreLixPortalAssemblyManager.PortalManagerHubName, hub.GetType().FullName);
            Assert.Same(data, hub.ArgsOf("Initialize")[0]);
            // Arguments 0 and 3 of the hub's Initialize are the host's control data and panel
            // object, passed on unchanged.
            Assert.Same(panel, hub.ArgsOf("Initialize")[3]);
            // Initialize sets the update flag on the caller's own control data, so the host sees
            // it afterwards.
            Assert.True(data.m_infoConfigGui.m_bUpdateForbidden);

            // A listed client keeps its first initialization.
            Assert.Equal(SiEPortalControlMessage.OK, controller.Initialize(controlData(LanreLixPortalControlData.SiEPortalClientModus.EPCM_INLAB, "inLab", connectPortalFolder), null, null));
            Assert.Same(hub, FakePortalClient.Last);
            // FirstArgsOf gathers the first argument of every recorded call, so a single entry
            // means the hub was initialized exactly once.
            Assert.Single(hub.FirstArgsOf("Initialize"));
        }

        [Fact]
        public void Initialize_GivesTheHostAnInLabClientOfItsOwnBesideTheBackgroundTimeClient()
        {
            // The client is in place before the controller is made, so the constructor loads its
            // background date-time client.
            Directory.CreateDirectory(connectPortalFolder);
            File.WriteAllBytes(Path.Combine(connectPortalFolder, ClientDll), fakeClientAssembly.Value);
            var controller = new LanreLixPortalController(new LanreLixPortalControlData.SiSPortalComProductInfo { m_sProduct = "inLab", m_sVersion = "5.0" });
            // Captured before Initialize, so it is the background client the constructor loaded
            // from the file written above.
            FakePortalClient background = FakePortalClient.Last;
            var data = controlData(LanreLixPortalControlData.SiEPortalClientModus.EPCM_INLAB, "inLab", connectPortalFolder);

            Assert.Equal(SiEPortalControlMessage.OK, controller.Initialize(data, new LanreLixPortalEnvironmentData(), null));

            Assert.NotNull(background);
            // Initialize created a second hub instead of reusing the background one.
            Assert.NotSame(background, FakePortalClient.Last);
            Assert.Same(data, FakePortalClient.Last.ArgsOf("Initialize")[0]);
        }

        /// <summary>Needs MONO_IOMAP=all (as .ci/run sets): the controller deletes the download by a backslash path.</summary>
        [Fact]
        public void Initialize_DeletesABrokenDownloadAndStartsTheLastKnownClientWithoutUpdate()
        {
            // Three bytes are no loadable assembly, so the download in ConnectPortal is broken.
            var controller = createController("CEREC", new byte[] { 1, 2, 3 });
            File.WriteAllBytes(lastKnownClient, fakeClientAssembly.Value);
            var data = controlData(LanreLixPortalControlData.SiEPortalClientModus.PortalClient, "CEREC", connectPortalFolder);

            Assert.Equal(SiEPortalControlMessage.OK, controller.Initialize(data, new LanreLixPortalEnvironmentData(), null));

            // The broken download is removed and the hub comes from the last known client in the
            // controller's folder, with updates forbidden.
            Assert.False(File.Exists(Path.Combine(connectPortalFolder, ClientDll)));
            Assert.Same(data, FakePortalClient.Last.ArgsOf("Initialize")[0]);
            Assert.True(data.m_infoConfigGui.m_bUpdateForbidden);
        }

        [Fact]
        public void HostCalls_ReachTheInLabClientAndItsRequestsComeBackToTheHost()
        {
            var controller = createController("inLab", fakeClientAssembly.Value);
            controller.Initialize(controlData(LanreLixPortalControlData.SiEPortalClientModus.EPCM_INLAB, "inLab", connectPortalFolder), new LanreLixPortalEnvironmentData(), null);
            FakePortalClient hub = FakePortalClient.Last;
            var messages = new List<string>();
            // Each order message is recorded as "message|id|file|order", so the expected strings
            // below show empty fields as nothing between bars.
            controller.OnSendReceiveOrderMessageResponse += (message, id, file, order) => messages.Add(message + "|" + id + "|" + file + "|" + order);

            controller.CaseStatusChanged(SiEPortalCaseStatus.Present);
            var environment = new LanreLixPortalEnvironmentData { m_sCulture = "de-DE" };
            controller.PassEnvironmentDataToClient(environment);
            controller.PassVisibilityToClient(SiEPortalVisibilityMode.Visible, SiEPortalClientType.InlabClient);
            // Only the InlabClient call reaches this hub; the ConnectDirect call leaves no
            // SetVisibilityMode call, as the single Visible entry below shows.
            controller.PassVisibilityToClient(SiEPortalVisibilityMode.Hidden, SiEPortalClientType.ConnectDirect);

            Assert.Equal(SiEPortalCaseStatus.Present, hub.ArgsOf("CaseStatusChanged")[0]);
            // The hub asks the host for the case status and gets back the value passed in above.
            Assert.Equal(SiEPortalCaseStatus.Present, hub.Raise("RequestCurrentCaseStatus"));
            Assert.Same(environment, hub.ArgsOf("SetEnvironmentDataAsync")[0]);
            Assert.Equal(new object[] { SiEPortalVisibilityMode.Visible }, hub.FirstArgsOf("SetVisibilityMode"));

            // The client's open-case request and the host's 3D model requests go to the host as order
            // messages, and the client is hidden or minimized opposite to the model.
            hub.Calls.Clear();
            hub.Raise("OpenCaseFile", "case.dxd", "4711");
            // Traced against the expectations below: OpenCaseFile hides the client, the model
            // hidden (Hideden) minimizes it and sends Dismiss3DModel without a file, and the model
            // minimized hides it and sends Preview3DModel with crown.stl.
            controller.OnRequest3DModelVisibility(SiEPortalVisibilityMode.Hideden, "crown.stl");
            controller.OnRequest3DModelVisibility(SiEPortalVisibilityMode.Minimized, "crown.stl");
            // None is refused with an exception and adds neither a message nor a visibility call,
            // which is why three of each are expected.
            Assert.Throws<ArgumentOutOfRangeException>(() => controller.OnRequest3DModelVisibility(SiEPortalVisibilityMode.None, "crown.stl"));

            Assert.Equal(new[] { "OpenCase|client-1|case.dxd|4711", "Dismiss3DModel|client-1||", "Preview3DModel|client-1|crown.stl|" }, messages);
            Assert.Equal(new object[] { SiEPortalVisibilityMode.Hidden, SiEPortalVisibilityMode.Minimized, SiEPortalVisibilityMode.Hidden }, hub.FirstArgsOf("SetVisibilityMode"));
        }
    }
}
