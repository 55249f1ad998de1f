using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Text;
using Evvovik.DentalPortal.ConnectCenter.NovaEventManager;
using Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates;
using Evvovik.Plugin.ConnectCenterUpdate;
using Xunit;

namespace Evvovik.Tests.ConnectCenterUpdate
{
    public class UpdatePluginTests
    {
        /// <summary>
        /// Start sends its notice over net.pipe, which Mono's WCF hosts but cannot send: so the endpoint that 034's
        /// EventManagerNova opens with 034's settings is held against the address and the contract that 026 sends to.
        /// </summary>
        [Fact]
        public void StartNoticeGoesToTheEndpointThatTheConnectCenterHosts()
        {
            var settings = (ConnectCenterConfigSection)ConfigurationManager.OpenExeConfiguration(typeof(EventManagerNova).Assembly.Location).GetSection("ConnectCenterConfig");
            var manager = new EventManagerNova(null, settings.NamedPipeServiceBaseUri, settings.NamedPipeServiceName);
            manager.Start();
            try
            {
                var hosted = ((ServiceHost)typeof(EventManagerNova).GetField("_host", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager)).Description.Endpoints.Single();
                // The address is a string in 026's code, which keeps its literals as UTF-16, at even or odd offsets.
                var code = File.ReadAllBytes(typeof(Update).Assembly.Location);
                var address = hosted.Address.Uri.ToString();
                Assert.True((Encoding.Unicode.GetString(code) + Encoding.Unicode.GetString(code, 1, code.Length - 1)).Contains(address), address);
                var sent = ContractDescription.GetContract(typeof(Update).Assembly.GetType("Evvovik.Plugin.ConnectCenterUpdate.RenneVexCenterNotificationController+IConnectCenterNotificationController", true));
                foreach (var operation in sent.Operations)
                {
                    var match = hosted.Contract.Operations.Single(o => o.Messages[0].Action == operation.Messages[0].Action);
                    Assert.Equal(operation.IsOneWay, match.IsOneWay);
                    Assert.Equal(Body(operation), Body(match));
                }
            }
            finally
            {
                manager.Stop();
            }
        }

        private static string Body(OperationDescription operation)
        {
            var body = operation.Messages[0].Body;
            return body.WrapperNamespace + body.WrapperName + string.Concat(body.Parts.Select(p => " " + p.Name + ":" + p.Type));
        }
    }
}
