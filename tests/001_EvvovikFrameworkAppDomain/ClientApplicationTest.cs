/*
 * Checks that ClientApplication.GetFrameworkResult gives a three-way answer (null, false or true)
 * with the matching configured message, as the start flags in StartInfo are switched on one by
 * one.
 */
using Evvovik.Framework.Application;
using Xunit;

namespace Evvovik.Tests.FrameworkAppDomain
{
    public class ClientApplicationTest
    {
        [Fact]
        public void FrameworkResultIsErrorWarningOrSuccessFromTheStartFlags()
        {
            var application = new ClientApplication("Launcher", "evvovik.gc/launcher", "1.0")
            {
                HostingError = "hosting", AppDomainCouldNotStarted = "not started", ServerIsUnreachable = "unreachable",
                NoServicesRegistered = "none", ServicesRegistered = "registered", StartInfo = { FrameworkHosting = true }
            };
            string message;
            Assert.Null(application.GetFrameworkResult(out message));
            Assert.Equal("hosting", message);

            // The steps are cumulative: each assertion runs with every flag set so far, so moving
            // or dropping an earlier step changes which message the later ones expect.
            application.StartInfo.IsStartedAppdomainController = true;
            Assert.Null(application.GetFrameworkResult(out message));
            Assert.Equal("not started", message);

            application.StartInfo.IsStartedFramework = true;
            Assert.False(application.GetFrameworkResult(out message));
            Assert.Equal("unreachable", message);

            // Discovery and the API controller together still give false, now with the no-services
            // message; true needs the registry controller as well.
            application.StartInfo.IsDiscovered = true;
            application.StartInfo.IsRegisteredApiController = true;
            Assert.False(application.GetFrameworkResult(out message));
            Assert.Equal("none", message);

            application.StartInfo.IsRegisteredRegistryController = true;
            Assert.True(application.GetFrameworkResult(out message));
            Assert.Equal("registered", message);
        }
    }
}
