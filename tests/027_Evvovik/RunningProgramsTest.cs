/*
 * Calls ServiceRegister and WebApiHelper against the registry server and launcher that the
 * collection's RunningPrograms fixture started once. Dispose forgets the found server address
 * after every test, so later tests of the collection start without one. Assertions pass
 * WebApiHelper.LastError as their message, so a failed call shows the server's answer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evvovik.Server.Api;
using Evvovik.Server.Api.Dto;
using Evvovik.Tests.CerecService;
using Xunit;

namespace Evvovik.Tests.ServerApi
{
    /// <summary>The calls of ServiceRegister and WebApiHelper against the running registry server and launcher.</summary>
    [Collection("Evvovik.Server.Api.WebApiHelper")]
    public class RunningProgramsTest : IDisposable
    {
        private readonly RunningPrograms _programs;

        public RunningProgramsTest(RunningPrograms programs)
        {
            _programs = programs;
        }

        public void Dispose()
        {
            RunningPrograms.ForgetServer();
        }

        [Fact]
        public void ServiceIsRegisteredUpdatedListedUnregisteredAndDeleted()
        {
            var guid = Guid.NewGuid();
            // Address and port are given directly, so the register talks to the fixture's server
            // without discovery.
            using (var register = new ServiceRegister { ServerIpAddress = RunningPrograms.ServerIp, ServerPort = RunningPrograms.ServerPort })
            {
                var links = new LinkDto { Items = new List<Link> { new Link("http://127.0.0.1:11011/evvovik.gc/launcher/api/test", "self") } };
                Assert.True(register.RegisterService("TestService", guid, new Version(1, 0), links, "Test Unit"), WebApiHelper.LastError);
                // Listed with true asks for registered services only; the new guid must appear
                // exactly once.
                var listed = Listed(register, guid, true).Single();
                Assert.Equal("Test Unit", listed.DisplayName);
                Assert.Equal("http://127.0.0.1:11011/evvovik.gc/launcher/api/test", listed.Links.Items.Single(l => l.Name == "self").Href);

                listed.Description = "updated";
                Assert.True(register.UpdateService(listed), WebApiHelper.LastError);
                Assert.Equal("updated", Listed(register, guid, true).Single().Description);

                Assert.True(register.UnRegisterService(guid), WebApiHelper.LastError);
                // After unregistering, the service is missing from the registered list but still
                // found with false, so it stays known until deleted.
                Assert.Empty(Listed(register, guid, true));
                Assert.Single(Listed(register, guid, false));

                Assert.True(register.DeleteService(guid), WebApiHelper.LastError);
                // After deleting, it is in neither list.
                Assert.Empty(Listed(register, guid, false));
                // A service the server does not know is refused.
                Assert.False(register.DeleteService(guid));
                Assert.Contains("NOT found", WebApiHelper.LastError);
            }
        }

        [Fact]
        public void RequestScanStartsTheLaunchersScanProgram()
        {
            var program = new ScanProgram(_programs.Launcher.Client);
            var address = WebApiHelper.RequestScan(RunningPrograms.LauncherApi + "/requestscan", program.Patient("4711"));
            Assert.StartsWith(RunningPrograms.LauncherApi + "/getscan?name=", address);
            // The launcher started its scan program with the patient id as an argument.
            Assert.Contains("/id=4711", program.Arguments());

            // A product the launcher does not know: no address, the launcher's error.
            Assert.Null(WebApiHelper.RequestScan(RunningPrograms.LauncherApi + "/requestscan", new { Id = "4712", ProductName = "NoSuchProduct" }));
            Assert.Contains("No productname found!", WebApiHelper.LastError);
        }

        [Fact]
        public void FileExistsAnswersTheScansAddressAndGetScanFetchesIt()
        {
            var program = new ScanProgram(_programs.Launcher.Client);
            Directory.CreateDirectory(program.Transfer);
            var scan = Path.Combine(program.Transfer, "4711.dixd");
            File.WriteAllText(scan, "scan data");
            // The name is the scan's path without extension, escaped for the query, while the
            // answer is the getscan address with the unescaped full path: for name .../4711 it is
            // getscan?name=.../4711.dixd.
            var name = Uri.EscapeDataString(Path.Combine(program.Transfer, "4711"));

            var address = WebApiHelper.FileExists<string>(RunningPrograms.LauncherApi + "/fileexists?name=" + name);
            Assert.Equal(RunningPrograms.LauncherApi + "/getscan?name=" + scan, address);
            var copy = Path.Combine(program.Folder, "copy.dixd");
            Assert.True(WebApiHelper.GetScan(address, copy), WebApiHelper.LastError);
            Assert.Equal("scan data", File.ReadAllText(copy));

            // Another patient's scan is not there; without a file name nothing is written.
            var missing = Uri.EscapeDataString(Path.Combine(program.Transfer, "4712"));
            Assert.Null(WebApiHelper.FileExists<string>(RunningPrograms.LauncherApi + "/fileexists?name=" + missing));
            // Without a scan to fetch, GetScan returns false and writes no file.
            Assert.False(WebApiHelper.GetScan(RunningPrograms.LauncherApi + "/getscan?name=" + missing, Path.Combine(program.Folder, "none.dixd")));
            Assert.False(File.Exists(Path.Combine(program.Folder, "none.dixd")));
            Assert.False(WebApiHelper.GetScan(address, null));
            // A null target file name fails before any request, with this LastError.
            Assert.Equal("No file name!", WebApiHelper.LastError);
        }

        private static List<ServiceRegisterDto> Listed(ServiceRegister register, Guid guid, bool registered)
        {
            // GetServices can answer null; an empty list lets Assert.Empty and Single work on
            // either answer.
            return (register.GetServices(guid.ToString(), registered) ?? new ServiceRegisterDto[0]).ToList();
        }
    }
}
