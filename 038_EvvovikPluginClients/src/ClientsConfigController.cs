using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Web.Http;
using Evvovik.Plugin.Clients.Dto;
using Evvovik.Framework.Plugin;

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

            return configs;
		}
	}
}
