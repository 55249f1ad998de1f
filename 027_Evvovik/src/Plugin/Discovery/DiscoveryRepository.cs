/*
 * Moves discovery and network settings between the plugin context and a database, with each kept
 * as the first row of its own table. LoadData fills the context from those rows. Where a row or
 * its port is missing, it falls back to the default multicast address, the discovery port, and a
 * port that depends on whether the context is a server or a client. StoreData writes the context
 * back, inserting missing rows and changing only fields that differ. Each call opens its own
 * database context, so the two methods share only the stored rows.
 */
namespace Evvovik.Plugin.Discovery
{
    using System.Linq;
    using System.Net;
    using System.Data.Entity;

    using Evvovik.Plugin.Discovery.Database;
    using Evvovik.Framework.Plugin;

    /// <summary>
    /// Stores and loads the discovery and network settings.
    /// </summary>
    internal class DiscoveryRepository : IDiscoveryRepository
    {
        /// <summary>
        /// Multicast (UDP) IP address.
        /// </summary>
        private const string DefaultDiscoveryIpAddress = "239.0.0.222";

        /// <summary>
        /// Multicast (UDP) port.
        /// </summary>
        private const int DefaultDiscoveryPort = 2222;

        /// <summary>
        /// Evvovik server default port number
        /// </summary>
        private const int DefaultServerPort = 11010;

        /// <summary>
        /// Evvovik client default port number
        /// </summary>
        private const int DefaultClientPort = 11011;

        /// <summary>
        /// Loads the data.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if success; otherwise <c>false</c>.
        /// </returns>
        public bool LoadData(PluginContextDto ctx)
        {
            // Get data from database (Discovery => {GUID, Ipaddress, Port})
            using (DiscoveryControllerEntities dbContext = new DiscoveryControllerEntities())
            {
                // Only the first row is read, and any further rows are ignored.
                Discovery dbDiscovery = dbContext.Discovery.FirstOrDefault();
                if (dbDiscovery == null)
                {
                    // With no stored row, both the discovery address and the port come from the
                    // constants.
                    ctx.DiscoveryIp = IPAddress.Parse(DefaultDiscoveryIpAddress);
                    ctx.DiscoveryPort = DefaultDiscoveryPort;
                }
                else
                {
                    ctx.DiscoveryIp = IPAddress.Parse(dbDiscovery.Ipaddress);
                    if (dbDiscovery.Port != null)
                    {
                        // A stored row whose Port is null keeps its stored address but takes
                        // DefaultDiscoveryPort.
                        ctx.DiscoveryPort = (int)dbDiscovery.Port.Value;
                    }
                    else
                    {
                        ctx.DiscoveryPort = DefaultDiscoveryPort;
                    }
                }

                // NETWORK 
                Network dbNetwork = dbContext.Network.FirstOrDefault();
                if (dbNetwork == null)
                {
                    // Without a network row, ctx.Ip is left as it was and only the port is set:
                    // 11010 for a server, 11011 for a client.
                    ctx.Port = ctx.IsServer ? DefaultServerPort : DefaultClientPort;
                }
                else
                {
                    // The server/client port fallback applies here too, independent of the stored
                    // address.
                    ctx.Ip = IPAddress.Parse(dbNetwork.Ipaddress);
                    if (dbNetwork.Port != null)
                    {
                        ctx.Port = (int)dbNetwork.Port.Value;
                    }
                    else
                    {
                        ctx.Port = ctx.IsServer ? DefaultServerPort : DefaultClientPort;
                    }
                }
            }

            // There is no try block, so database or parsing exceptions propagate instead of
            // producing false.
            return true;
        }

        /// <summary>
        /// Stores the data.
        /// </summary>
        public void StoreData(PluginContextDto ctx)
        {
            // Uses the same first-row convention as LoadData, so a load followed by a store
            // round-trips through the same rows.
            using (DiscoveryControllerEntities dbContext = new DiscoveryControllerEntities())
            {
                // DISCOVERY 
                Discovery dbDiscovery = dbContext.Discovery.FirstOrDefault();
                if (dbDiscovery == null)
                {
                    dbDiscovery = new Discovery { Ipaddress = ctx.DiscoveryIp.ToString(), Port = ctx.DiscoveryPort };
                    // New rows are marked Added explicitly rather than added to the set; the state
                    // check before saving relies on this.
                    dbContext.Entry(dbDiscovery).State = EntityState.Added;
                }
                else
                {
                    // A null discovery address leaves the stored address untouched, and only a
                    // different value marks the row Modified.
                    if (ctx.DiscoveryIp != null && dbDiscovery.Ipaddress != ctx.DiscoveryIp.ToString())
                    {
                        dbDiscovery.Ipaddress = ctx.DiscoveryIp.ToString();
                        dbContext.Entry(dbDiscovery).State = EntityState.Modified;
                    }

                    // A null stored port counts as changed, so it is always filled from the
                    // context.
                    if (dbDiscovery.Port == null || dbDiscovery.Port.Value != ctx.DiscoveryPort)
                    {
                        dbDiscovery.Port = ctx.DiscoveryPort;
                        dbContext.Entry(dbDiscovery).State = EntityState.Modified;
                    }
                }

                // NETWORK 
                Network dbNetwork = dbContext.Network.FirstOrDefault();
                if (dbNetwork == null)
                {
                    dbNetwork = new Network { Ipaddress = ctx.Ip.ToString(), Port = ctx.Port };
                    dbContext.Entry(dbNetwork).State = EntityState.Added;
                }
                else
                {
                    // Addresses are compared in their string form, so an unchanged address causes
                    // no write.
                    if (dbNetwork.Ipaddress != ctx.Ip.ToString())
                    {
                        dbNetwork.Ipaddress = ctx.Ip.ToString();
                        dbContext.Entry(dbNetwork).State = EntityState.Modified;
                    }
                    
                    if ((dbNetwork.Port == null || dbNetwork.Port.Value != ctx.Port))
                    {
                        dbNetwork.Port = ctx.Port;
                        dbContext.Entry(dbNetwork).State = EntityState.Modified;
                    }
                }

                // SaveChanges runs only when either row was added or modified, so storing
                // identical settings makes no database write.
                if (dbContext.Entry(dbNetwork).State == EntityState.Modified
                    || dbContext.Entry(dbNetwork).State == EntityState.Added
                    || dbContext.Entry(dbDiscovery).State == EntityState.Modified
                    || dbContext.Entry(dbDiscovery).State == EntityState.Added)
                {
                    dbContext.SaveChanges();
                }
            }
        }
    }
}
