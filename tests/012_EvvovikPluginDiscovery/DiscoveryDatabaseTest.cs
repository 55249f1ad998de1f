/*
 * Drives DiscoveryController and NetworkController through ControllerRunner in fresh AppDomains
 * made by EfDomain, over a SQLite file built from the discovery schema script, so each read shows
 * only what an earlier domain stored. One test stores a multicast group, reads it back and counts
 * the rows written. The other stores the launcher's own address and reads it back together with
 * the list of addresses.
 */
using System;
using System.Data.SQLite;
using Evvovik.Framework.Plugin.Data;
using Evvovik.Plugin.Discovery;
using Xunit;

namespace Evvovik.Tests.Discovery
{
    /// <summary>
    /// api/system/discovery and api/system/config PUT and GET through the controllers, over EF6 and the SQLite
    /// file made from the schema; each call in a fresh AppDomain, as after a restart.
    /// </summary>
    public class DiscoveryDatabaseTest
    {
        private const string DatabaseFile = "Evvovik Dental Systems/EvvovikLauncher/Database/Discovery.sqlite";

        /// <summary>
        /// Each Create returns a proxy into its own domain, and every method there builds a new
        /// controller.
        /// </summary>
        public class ControllerRunner : MarshalByRefObject
        {
            public void Put(string ip, int port)
            {
                new DiscoveryController().SaveConfiguration(new ServerConfigurationDto { IP = ip, Port = port });
            }

            public string Get()
            {
                var dto = new DiscoveryController().GetConfiguration();
                // The result is "ip:port", so the tests can compare it as one string.
                return dto.IP + ":" + dto.Port;
            }

            public void PutNetwork(string ip, int port)
            {
                new NetworkController().SaveConfiguration(new ServerConfigurationDto { IP = ip, Port = port });
            }

            public string GetNetwork()
            {
                var controller = new NetworkController();
                var dto = controller.GetConfiguration();
                // The controller's address list is appended after " ips:", joined with commas.
                return dto.IP + ":" + dto.Port + " ips:" + string.Join(",", controller.GetConfigurations());
            }
        }

        [Fact]
        public void PutStoresTheMulticastGroupThatTheNextStartReads()
        {
            using (var ef = new EfDomain("012_EvvovikPluginDiscovery/Discovery.App.config"))
            {
                // The returned file path is used below to check the rows directly with plain SQL.
                var file = ef.Database(DatabaseFile, "012_EvvovikPluginDiscovery/src/Database/Discovery.sql");

                // An empty database leaves the built-in group.
                Assert.Equal("239.0.0.222:2222", ef.Create<ControllerRunner>().Get());

                ef.Create<ControllerRunner>().Put("239.0.0.77", 4444);

                Assert.Equal("239.0.0.77:4444", ef.Create<ControllerRunner>().Get());
                using (var connection = new SQLiteConnection("Data Source=" + file))
                {
                    connection.Open();
                    var command = connection.CreateCommand();
                    command.CommandText = "SELECT COUNT(*) FROM Discovery";
                    // SQLite returns COUNT(*) as a long, hence 1L. One Put into the empty database
                    // must leave exactly one Discovery row.
                    Assert.Equal(1L, command.ExecuteScalar());
                }
            }
        }

        [Fact]
        public void PutStoresTheLaunchersAddressThatTheNextStartReads()
        {
            using (var ef = new EfDomain("012_EvvovikPluginDiscovery/Discovery.App.config"))
            {
                ef.Database(DatabaseFile, "012_EvvovikPluginDiscovery/src/Database/Discovery.sql");

                ef.Create<ControllerRunner>().PutNetwork("127.0.0.1", 11111);

                var read = ef.Create<ControllerRunner>().GetNetwork();
                Assert.StartsWith("127.0.0.1:11111 ips:", read);
                // Requiring more than the prefix means GetConfigurations returned at least one
                // address.
                Assert.NotEqual("127.0.0.1:11111 ips:", read);
            }
        }
    }
}
