using System.Data.Entity;
using System.Linq;
using System.Net;
using Evvovik.Framework.Plugin;
using Evvovik.Plugin.Discovery.Database;

namespace Evvovik.Plugin.Discovery
{
    /// <summary>
    /// Reads and writes one configuration row each in the Discovery and Network tables. Only the
    /// first row of each table is used.
    /// </summary>
    internal class DiscoveryRepository : IDiscoveryRepository
    {
        #region Constants

        // Defaults
        private const string DefaultDiscoveryIpAddress = "239.0.0.222";
        /// <summary>
        /// Used for every value the database leaves out: a missing row or a row with a null port.
        /// </summary>
        private const int DefaultDiscoveryPort = 2222;
        private const int DefaultServerPort = 11010;
        private const int DefaultClientPort = 11011;

        #endregion

        #region Public Members

        /// <summary>
        /// Load discovery and network data from database.
        /// </summary>
        /// <param name="ctx">
        /// Discovery context information.
        /// </param>
        /// <returns>
        /// True in the case of success, otherwise False.
        /// </returns>
        public bool LoadData(PluginContextDto ctx)
        {
            // Create database context
            using (var db = new DiscoveryControllerEntities())
            {
                // Load discovery table content
                var discovery = db.Discovery.FirstOrDefault();
                // With no discovery row, the default multicast group and port are used.
                if (discovery == null)
                {
                    ctx.DiscoveryIp = IPAddress.Parse(DefaultDiscoveryIpAddress);
                    ctx.DiscoveryPort = DefaultDiscoveryPort;
                }
                else
                {
                    // A stored address that is null or not a valid IP address makes Parse throw
                    // out of this method.
                    ctx.DiscoveryIp = IPAddress.Parse(discovery.Ipaddress);
                    if (discovery.Port != null)
                        ctx.DiscoveryPort = (int) discovery.Port;
                    else
                        ctx.DiscoveryPort = DefaultDiscoveryPort;
                }
                // Load network table content
                var network = db.Network.FirstOrDefault();
                // Without a network row, ctx.Ip is left as it was and only the port is defaulted,
                // by role.
                if (network == null)
                {
                    ctx.Port = ctx.IsServer ? DefaultServerPort : DefaultClientPort;
                }
                else
                {
                    ctx.Ip = IPAddress.Parse(network.Ipaddress);
                    if (network.Port != null)
                        ctx.Port = (int) network.Port;
                    else
                        ctx.Port = ctx.IsServer ? DefaultServerPort : DefaultClientPort;
                }
            }
            // Always true, because failures surface as exceptions.
            return true;
        }

        /// <summary>
        /// Store discovery and network data into the database (existing data will be overwritten).
        /// No value which comes as Null from the ctx will overwrite existing database entries.
        /// </summary>
        /// <param name="ctx">
        /// Discovery context information.
        /// </param>
        public void StoreData(PluginContextDto ctx)
        {
            // Create database context
            using (var db = new DiscoveryControllerEntities())
            {
                // store discovery table content
                var discovery = db.Discovery.FirstOrDefault();
                // A missing row is added from ctx.DiscoveryIp, which must then be set; an existing
                // row keeps its address when ctx.DiscoveryIp is null. ctx.Ip must always be set.
                // Existing rows change only where a value differs.
                if (discovery == null)
                {
                    discovery = new Database.Discovery
                    {
                        Ipaddress = ctx.DiscoveryIp.ToString(),
                        Port = ctx.DiscoveryPort
                    };
                    db.Entry(discovery).State = EntityState.Added;
                }
                else
                {
                    if (ctx.DiscoveryIp != null && discovery.Ipaddress != ctx.DiscoveryIp.ToString())
                    {
                        discovery.Ipaddress = ctx.DiscoveryIp.ToString();
                        db.Entry(discovery).State = EntityState.Modified;
                    }
                    // A stored null port counts as changed and is replaced with the context port.
                    if (discovery.Port == null || discovery.Port != ctx.DiscoveryPort)
                    {
                        discovery.Port = ctx.DiscoveryPort;
                        db.Entry(discovery).State = EntityState.Modified;
                    }
                }
                // store network table content
                var network = db.Network.FirstOrDefault();
                if (network == null)
                {
                    network = new Network {Ipaddress = ctx.Ip.ToString(), Port = ctx.Port};
                    db.Entry(network).State = EntityState.Added;
                }
                else
                {
                    if (network.Ipaddress != ctx.Ip.ToString())
                    {
                        network.Ipaddress = ctx.Ip.ToString();
                        db.Entry(network).State = EntityState.Modified;
                    }

                    if (network.Port == null || network.Port != ctx.Port)
                    {
                        network.Port = ctx.Port;
                        db.Entry(network).State = EntityState.Modified;
                    }
                }

                // store database changes
                if (db.Entry(network).State == EntityState.Modified || db.Entry(network).State == EntityState.Added ||
                    db.Entry(discovery).State == EntityState.Modified ||
                    db.Entry(discovery).State == EntityState.Added)
                {
                    // Only reached when a row was added or a value differed, so matching data
                    // causes no database write.
                    db.SaveChanges();
                }
            }
        }

        #endregion
    }
}
