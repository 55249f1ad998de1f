/*
 * Serves the registry's root resource under the "api" route and keeps a table of plugins.
 * LoadConfig reads the first Config row into the controller's properties, creating it if missing,
 * and refreshes it when the assembly version changes; Get reads those properties back. PUT inserts
 * or updates a plugin by Guid, and DELETE clears its Registered flag. GET returns this host's
 * entry with a self link and embeds every plugin whose Registered flag is true. Each method opens
 * its own short-lived ApiControllerEntities context and logs database errors as fatal through
 * WebApiHelper.Logger.
 */
namespace Evvovik.Registry.Server.Plugin.Api
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Web.Http;

    using Data;
    using Database;

    using Framework.Plugin;

    /// <summary>
    /// The api controller.
    /// </summary>
    [RoutePrefix("api")]
    public class ApiController : WebServiceBaseController
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApiController"/> class.
        /// </summary>
        public ApiController()
            : base(false)
        {
        }

        /// <summary>
        /// sets the basic config in if it not exists and read it after.
        /// </summary>
        protected override void LoadConfig()
        {
            // The description depends only on whether SessionData reports server mode. It goes
            // into a new row, and it also overwrites the stored one whenever the version changes.
            var description = SessionData.IsServer ? "This is the current ServiceRegistryController." : "This is the current LauncherController.";

            using (var database = new ApiControllerEntities())
            {
                try
                {
                    var type = this.GetType();
                    // Only the first Config row is read, and any further rows are ignored. An
                    // empty table gets one new row with a fresh Guid, the controller type's name
                    // and "api" as request URI.
                    var config = database.Config.FirstOrDefault();
                    if (config == null)
                    {
                        config = new Config
                        {
                            Name = type.Name,
                            Description = description,
                            Requesturi = "api",
                            Guid = System.Guid.NewGuid().ToString(),
                            Versionnumber = this.AssemblyVersion(type),
                            Createdate = DateTime.Now,
                            Modifieddate = DateTime.Now
                        };

                        database.Entry(config).State = System.Data.Entity.EntityState.Added;
                        database.SaveChanges();
                    }
                    else
                    {
                        var version = this.AssemblyVersion(type);

                        // The row is rewritten only when the stored and assembly version strings
                        // differ, compared case-insensitively under the current culture.
                        // Versionnumber, Modifieddate, Requesturi and Description are then
                        // updated, while Name, Guid and Createdate keep their first values.
                        if (!string.Equals(config.Versionnumber, version, StringComparison.CurrentCultureIgnoreCase))
                        {
                            config.Versionnumber = version;
                            config.Modifieddate = DateTime.Now;
                            config.Requesturi = "api";
                            config.Description = description;

                            database.Entry(config).State = System.Data.Entity.EntityState.Modified;
                            database.SaveChanges();
                        }
                    }

                    // Whichever branch ran, the controller's properties now mirror the persisted
                    // row, so Get reports the stored name, description, Guid and modified date.
                    this.Name = config.Name;
                    this.Description = config.Description;
                    this.RequestUri = config.Requesturi;
                    this.Guid = config.Guid;
                    this.VersionNumber = config.Versionnumber;
                    this.CreateDate = config.Createdate;
                    this.ModifiedDate = config.Modifieddate;
                }
                catch (Exception exception)
                {
                    // Failures are logged and rethrown, so a failed load reaches the caller.
                    WebApiHelper.Logger.Fatal(exception);
                    throw;
                }
            }
        }

        // GET api

        /// <summary>
        /// The get.
        /// </summary>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [Route("")]
        [HttpGet]
        public object Get()
        {
            // Version is taken from the running assembly, not from the stored VersionNumber,
            // although LoadConfig brings the stored value into line when it runs.
            var registerDto = new ServiceRegisterDto
                {
                    Name = this.Name,
                    Description = this.Description,
                    Guid = this.Guid,
                    LastModified = this.ModifiedDate,
                    Version = this.AssemblyVersion(this.GetType())
                };

            // The host of the incoming request becomes the base of every link. Only when it is
            // empty is the first address from SessionData.GetIpAddresses() used instead, and
            // First() throws if that sequence is empty.
            var baseAddress = this.Request.RequestUri.Host;
            if (string.IsNullOrEmpty(baseAddress))
            {
                baseAddress = SessionData.GetIpAddresses().First().ToString();
            }

            var link = SessionData.IsServer
                           ? string.Format("http://{0}:{1}/{2}/{3}", baseAddress, SessionData.ServerPort, SessionData.ApplicationName, this.RequestUri)
                           : string.Format("http://{0}:{1}/{2}/{3}", baseAddress, SessionData.ClientPort, SessionData.ApplicationName, this.RequestUri);

            registerDto.Links = new LinkDto
                 {
                     Items = new List<Link>
                        {
                            new Link(link, "self")
                        }
                 };

            // GetPluginDtos returns null when no plugin is registered. Embedded then stays null,
            // and because of NullValueHandling.Ignore "_embedded" is left out of the JSON.
            var pluginDtos = GetPluginDtos(baseAddress);
            if (pluginDtos != null)
            {
                registerDto.Embedded = new EmbeddedDto { Plugins = pluginDtos };
            }            

            return registerDto;
        }

        /// <summary>
        /// The put.
        /// </summary>
        /// <param name="dtoItem">
        /// The dto item.
        /// </param>
        [Route("")]
        [HttpPut]
        public void Put(Plugin dtoItem)
        {
            using (var database = new ApiControllerEntities())
            {
                try
                {
                    // Plugins are matched on Guid. An unknown Guid inserts the incoming object as
                    // sent, including its Registered value and dates. A known one has its fields
                    // copied over, Registered forced to true and its Createdate kept.
                    var guid = dtoItem.Guid;
                    var plugin = database.Plugin.FirstOrDefault(s => s.Guid == guid);
                    if (plugin == null)
                    {
                        database.Entry(dtoItem).State = System.Data.Entity.EntityState.Added;
                    }
                    else
                    {
                        plugin.Name = dtoItem.Name;
                        plugin.Description = dtoItem.Description;
                        plugin.Registered = true;
                        plugin.Requesturi = dtoItem.Requesturi;
                        plugin.Guid = dtoItem.Guid;
                        plugin.Versionnumber = dtoItem.Versionnumber;
                        plugin.Modifieddate = dtoItem.Modifieddate;

                        database.Entry(plugin).State = System.Data.Entity.EntityState.Modified;
                    }

                    // One SaveChanges covers both branches. Errors are logged and rethrown, so the
                    // client sees the failure.
                    database.SaveChanges();
                }
                catch (Exception exception)
                {
                    WebApiHelper.Logger.Fatal(exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// The delete.
        /// </summary>
        /// <param name="guid">
        /// The guid.
        /// </param>
        [Route("")]
        [HttpDelete]
        public void Delete(string guid)
        {
            using (var database = new ApiControllerEntities())
            {
                try
                {
                    // The row stays in the table: Registered becomes false, so GetPluginDtos stops
                    // listing it. An unknown Guid returns without any change.
                    var plugin = database.Plugin.FirstOrDefault(s => s.Guid == guid);
                    if (plugin == null)
                    {
                        return;
                    }

                    plugin.Registered = false;
                    plugin.Modifieddate = DateTime.Now;

                    database.Entry(plugin).State = System.Data.Entity.EntityState.Modified;
                    database.SaveChanges();
                }
                catch (Exception exception)
                {
                    // This catch only logs, so the caller is not told of a failed save.
                    WebApiHelper.Logger.Fatal(exception);
                }
            }
        }

        private static IList<ServiceRegisterDto> GetPluginDtos(string baseAddress)
        {
            // The list stays null until the first registered plugin is found, so when no plugin is
            // registered the method returns null rather than an empty list.
            IList<ServiceRegisterDto> registerDtos = null;

            using (var database = new ApiControllerEntities())
            {
                try
                {
                    // A null Registered counts as not registered. The query is enumerated inside
                    // the using block, while the context is still open.
                    var plugins = database.Plugin.Where(s => s.Registered != null && s.Registered.Value == true);
                    foreach (var plugin in plugins)
                    {
                        var registerDto = new ServiceRegisterDto
                        {
                            Name = plugin.Name,
                            Description = plugin.Description,
                            Guid = plugin.Guid,
                            LastModified = plugin.Modifieddate,
                            Version = plugin.Versionnumber
                        };

                        var link = SessionData.IsServer
                                       ? string.Format("http://{0}:{1}/{2}/{3}", baseAddress, SessionData.ServerPort, SessionData.ApplicationName, plugin.Requesturi)
                                       : string.Format("http://{0}:{1}/{2}/{3}", baseAddress, SessionData.ClientPort, SessionData.ApplicationName, plugin.Requesturi);

                        registerDto.Links = new LinkDto
                        {
                            Items = new List<Link>
                                                      {
                                                          new Link(link, "self"),
                                                          new Link(link, "find", "name")
                                                      }
                        };

                        if (registerDtos == null)
                        {
                            registerDtos = new List<ServiceRegisterDto>();
                        }

                        registerDtos.Add(registerDto);
                    }
                }
                catch (Exception exception)
                {
                    WebApiHelper.Logger.Fatal(exception);
                    throw;
                }
            }

            return registerDtos;
        }
    }
}
