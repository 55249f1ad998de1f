/*
 * Web API controller that lists every stored client at GET api/registry/config. It loads all
 * Client rows in one context and maps each to a RegisteredClientDto. The client's address and
 * configuration URL come from its Link and Item navigation collections, which are read inside the
 * using block while the context is still open.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using Evvovik.Framework.Plugin;
using Evvovik.Registry.Server.Plugin.ServiceRegistry.Database;

namespace Evvovik.Registry.Server.Plugin.ServiceRegistry
{
    [RoutePrefix("api")]
    public class ServiceRegistryConfigController : WebServiceBaseController
    {
        private const string Route = "registry";
        public ServiceRegistryConfigController() : base(false)
        {
        }

        /// <summary>
        /// Uses the concrete class name as the controller name and takes the version from the
        /// assembly that defines this type.
        /// </summary>
        protected override void LoadConfig()
        {
            var t = GetType();
            Name = t.Name;
            VersionNumber = AssemblyVersion(t);
        }

        [HttpGet]
        [Route(Route + "/config")]
        public IEnumerable<RegisteredClientDto> GetConfiguration()
        {
            // On any exception the error is logged and the clients mapped so far are returned, so
            // a caller can receive a partial or empty list instead of an error response.
            var instances = new Collection<RegisteredClientDto>();
            try
            {
                using (var dbContext = new RegistryControllerEntities())
                {
                    var clients = dbContext.Client.ToList();
                    foreach (var client in clients)
                    {
                        // Both dates are formatted in the server's current culture as the short
                        // date, a comma and a space, then the long time. A null Registered flag
                        // becomes false.
                        var registeredClientDto = new RegisteredClientDto
                        {
                            Name = client.Name,
                            DisplayName = client.Displayname,
                            Registered = client.Registered.HasValue && client.Registered.Value,
                            Createdate = client.Createdate.ToShortDateString() + ", " + client.Createdate.ToLongTimeString(),
                            LastModified = client.Modifieddate.ToShortDateString() + ", " + client.Modifieddate.ToLongTimeString(),
                            Uid = client.Guid,
                            Versionnumber = client.Versionnumber,
                            IpAddress = GetIpAddressAndPort(client),
                            ConfigurationLink = GetConfigurationLink(client)
                        };
                        instances.Add(registeredClientDto);
                    }
                }
            }
            catch (Exception ex)
            {
                WebApiHelper.Logger.Fatal(ex);
            }
            return instances;
        }

        /// <summary>
        /// Prefers the link named "self". Failing that, it uses the first registered link and that
        /// link's first registered item with a non-empty Href. It returns "" when there is neither
        /// a self link nor a registered link, and also when the registered link has no usable item.
        /// </summary>
        private string GetIpAddressAndPort(Client client)
        {
            string uri = null;
            var link = client.Link.FirstOrDefault(s => s.Name == "self");
            if (link == null)
            {
                link = client.Link.FirstOrDefault(s => s.Registered.HasValue && s.Registered.Value);
                if (link != null)
                {
                    var item = link.Item.FirstOrDefault(s => s.Registered.HasValue && s.Registered.Value && !string.IsNullOrEmpty(s.Href));
                    if (item != null)
                    {
                        uri = item.Href;
                    }
                }
                else
                {
                    return "";
                }
            }
            else
            {
                uri = link.Href;
            }
            var ipAndPort = string.Empty;
            if (uri != null)
            {
                var stringSplit = uri.Split(new[] { '/' });
                if (stringSplit.Length > 2)
                {
                    ipAndPort = stringSplit[2];
                }
            }

            return ipAndPort;
        }

        /// <summary>
        /// Returns the Href of the first link named "configuration", but only when the client's
        /// Registered flag is true; otherwise it returns null, which the JSON output shows as null.
        /// </summary>
        private static string GetConfigurationLink(Client client)
        {
            var link = client.Link.FirstOrDefault(s => s.Name == "configuration");
            if (link == null)
            {
                return null;
            }
            if (client.Registered != null && client.Registered.Value)
                return link.Href;

            return null;
        }
    }
}
