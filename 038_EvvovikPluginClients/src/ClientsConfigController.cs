/*
 * Lists the registered clients in the service registry database as configuration entries. Each
 * registered client whose self link parses as an absolute URI yields one entry, with host and port
 * read from that link. A client with no self link, or one that does not parse, is left out.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using Evvovik.Plugin.Clients.Dto;
using Evvovik.Framework.Plugin;
using Evvovik.Registry.Server.Plugin.ServiceRegistry.Database;

namespace Evvovik.Plugin.Clients 
{
	[RoutePrefix("api")]
	public class ClientsConfigController : WebServiceBaseController
	{
		const string Route = "clients";

		public ClientsConfigController() : base(false) { }

		protected override void LoadConfig()
		{
			var t = GetType();
			Name = t.Name;
			VersionNumber = AssemblyVersion(t);
		}
        
		[Route(Route + "/config"), HttpGet]
		public IEnumerable<ClientConfigurationDto> GetConfiguration()
		{
            var configs = new Collection<ClientConfigurationDto>();
            // The clients registered in the service registry (048) beside this plugin, by their self link.
            using (var dbContext = new RegistryControllerEntities())
            {
                // ToList runs the database query once, before the loop starts.
                foreach (var client in dbContext.Client.Where(c => c.Registered == true).ToList())
                {
                    var self = client.Link.FirstOrDefault(l => l.Name == "self");
                    Uri url;
                    if (self != null && Uri.TryCreate(self.Href, UriKind.Absolute, out url))
                    {
                        configs.Add(new ClientConfigurationDto { Url = self.Href, Name = client.Name, Description = client.Description, IP = url.Host, Port = url.Port });
                    }
                }
            }

            return configs;
		}
	}
}
