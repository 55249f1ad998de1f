/*
 * Maintains a database-backed registry of client services and serves it over Web API under
 * api/serviceregistry. Clients add or refresh themselves through PUT/POST, which go through
 * NewOrChange. They are marked unregistered by Unregister or removed with their links and items by
 * DeleteService. GET returns this registry's own descriptor with the matching clients embedded.
 * LoadConfig creates or refreshes the single Config row, copies it into the base-class properties
 * that RegisterApiController and Get read, and on first load checks each registered client's
 * "self" link, unregistering clients that do not answer.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using NLog;
using Evvovik.Framework.Plugin;
using Evvovik.Registry.Server.Plugin.ServiceRegistry.Data;
using Evvovik.Registry.Server.Plugin.ServiceRegistry.Database;
using Link = Evvovik.Registry.Server.Plugin.ServiceRegistry.Database.Link;

namespace Evvovik.Registry.Server.Plugin.ServiceRegistry
{
    /// <summary>
    /// Combined with the Route constant this gives the path api/serviceregistry, the same value
    /// LoadConfig stores as Requesturi.
    /// </summary>
    [RoutePrefix("api")]
    public class ServiceRegistryController : WebServiceBaseController
    {
        private const string Route = "serviceregistry";
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so it is shared by every controller instance in the process. It is set only
        /// after LoadConfig finishes without an exception, so the liveness sweep in
        /// AreTheClientsAlive repeats on each LoadConfig until one succeeds.
        /// </summary>
        private static bool _isLoaded;


        public ServiceRegistryController() : base(false)
        {
        }

        #region override

        /// <summary>
        /// Treats the Config table as holding one row. It inserts that row on first run, or
        /// refreshes it when the stored version differs from the assembly version. Any exception is
        /// logged as fatal and swallowed, leaving _isLoaded false and the base properties possibly
        /// unset.
        /// </summary>
        protected override void LoadConfig()
        {
            Logger.Trace("LoadConfig");

            try
            {
                using (var db = new RegistryControllerEntities())
                {
                    var type = GetType();

                    // Only the first row is read; any further rows are ignored.
                    var execWithStackTrace = db.Config.FirstOrDefault();

                    if (execWithStackTrace == null)
                    {
                        // The Guid is generated only when the row is created and then persisted,
                        // so this registry keeps the same identity across restarts.
                        execWithStackTrace = new Database.Config
                        {
                            Name = type.Name,
                            Description = "This is the public list of services currently available",
                            Requesturi = "api/serviceregistry",
                            Guid = System.Guid.NewGuid().ToString(),
                            Versionnumber = AssemblyVersion(type),
                            Createdate = DateTime.Now,
                            Modifieddate = DateTime.Now
                        };

                        db.Entry(execWithStackTrace).State = System.Data.Entity.EntityState.Added;
                        db.SaveChanges();
                    }
                    else
                    {
                        var assemblyVersion = AssemblyVersion(type);
                        // Comparison ignores case. Name, Guid and Createdate are kept; only the
                        // version, modified date, Requesturi and Description are rewritten, and
                        // only when the version changed.
                        if (!String.Equals(execWithStackTrace.Versionnumber, assemblyVersion, StringComparison.CurrentCultureIgnoreCase))
                        {
                            execWithStackTrace.Versionnumber = assemblyVersion;
                            execWithStackTrace.Modifieddate = DateTime.Now;
                            execWithStackTrace.Requesturi = "api/serviceregistry";
                            execWithStackTrace.Description = "This is the public list of services currently available";

                            db.Entry(execWithStackTrace).State = System.Data.Entity.EntityState.Modified;
                            db.SaveChanges();
                        }
                    }

                    // These base properties feed the registration payload in RegisterApiController
                    // and the descriptor built in Get.
                    Name = execWithStackTrace.Name;
                    Description = execWithStackTrace.Description;
                    RequestUri = execWithStackTrace.Requesturi;
                    Guid = execWithStackTrace.Guid;
                    VersionNumber = execWithStackTrace.Versionnumber;
                    CreateDate = execWithStackTrace.Createdate;
                    ModifiedDate = execWithStackTrace.Modifieddate;

                    // Runs inside the using block, but the Unregister calls it makes open their
                    // own contexts rather than reusing db.
                    AreTheClientsAlive(db);
                }

                _isLoaded = true;
            }
            catch (Exception execWithStackTrace)
            {
                Logger.Fatal(execWithStackTrace);
            }
        }

        /// <summary>
        /// Liveness sweep, skipped once _isLoaded is true. For every registered client with a
        /// "self" link and a host/port in its Href, a 500 ms ping is tried first. If the reply is
        /// neither unreachable nor timed out, an HTTP reachability check with a 5000 ms timeout
        /// follows. Failing either check, or any exception, unregisters the client. Clients without
        /// a "self" link or a parsable host are left as they are.
        /// </summary>
        private void AreTheClientsAlive(RegistryControllerEntities db)
        {
            if (_isLoaded)
            {
                return;
            }
            // Materialised with ToList before the loop; clients whose Registered is null are
            // treated as not registered and skipped.
            var clients = db.Client.Where(s => s.Registered != null && s.Registered.Value).ToList();

            foreach (var client in clients)
            {
                var link = client.Link.FirstOrDefault(s => s.Name == "self");
                if (link != null)
                {
                    var hostName = GetIpAddress(link.Href);
                    
                    if (String.IsNullOrEmpty(hostName))
                    {
                        continue;
                    }
                    try
                    {
                        using (var ping = new Ping())
                        {
                            var reply = ping.Send(hostName, 500);
                            // Any other status, such as Success, counts as a host that answered.
                            // The HTTP check still decides whether the client stays registered.
                            if (reply != null && reply.Status != IPStatus.DestinationHostUnreachable && reply.Status != IPStatus.TimedOut)
                            {
                                var isReachable = WebApiHelper.IsClientReachable(link.Href, 5000);

                                if (!isReachable)
                                {
                                    // Calls the public Unregister action directly; its
                                    // IHttpActionResult is discarded, so a "not found" result here
                                    // goes unnoticed apart from the log.
                                    Unregister(client.Guid);
                                }
                            }
                            else
                            {
                                Unregister(client.Guid);
                            }
                        }
                    }
                    catch (Exception execWithStackTrace)
                    {
                        // An exception while pinging, for example a host name that cannot be
                        // resolved, is treated the same as an unreachable client.
                        Logger.Fatal(execWithStackTrace);
                        Unregister(client.Guid);
                    }
                }
            }
        }



        /// <summary>
        /// Announces this registry through WebApiHelper using the values LoadConfig loaded, with
        /// Registered forced true and Modifieddate set to now. Each attempt blocks on the task's
        /// Result. It makes up to three attempts, and the return value is the outcome of the last
        /// one made.
        /// </summary>
        protected override bool RegisterApiController()
        {
            Logger.Trace("RegisterApiController");

            var serviceRegisterDto = new
            {
                Id = 0,
                Name,
                Description,
                Registered = true,
                Requesturi = RequestUri,
                Guid,
                Versionnumber = VersionNumber,
                Createdate = CreateDate,
                Modifieddate = DateTime.Now
            };
            Task<bool> retVal = null;
            // A failed attempt sleeps 10 s before the next, including after the third. Example:
            // fail, fail, succeed takes two sleeps (20 s) and returns true; three failures block
            // for about 30 s and return false.
            for (var i = 0; i < 3; i++)
            {
                retVal = WebApiHelper.RegisterApiController(serviceRegisterDto);

                if (!retVal.Result)
                {
                    Logger.Fatal("ServiceRegisterController NOT registered");
                    Thread.Sleep(10000);
                    Logger.Trace("Sleeping 10 seconds and try again");
                }
                else
                {
                    Logger.Trace("ServiceRegisterController successfully registered");
                    break;
                }

            }

            return retVal != null && retVal.Result;

        }

        /// <summary>
        /// Makes a single blocking attempt to unregister by this registry's Guid; failure is only
        /// logged, never retried.
        /// </summary>
        protected override void UnRegisterApiController()
        {
            Logger.Trace("UnRegisterApiController");

            var retVal = WebApiHelper.UnRegisterApiController(Guid);

            if (!retVal.Result)
            {
                Logger.Fatal("Unregister ServiceRegisterController NOT successful");
                return;
            }

            Logger.Trace("Unregister ServiceRegisterController successful");
        }

        #endregion


        /// <summary>
        /// Builds this registry's own descriptor. The registered flag selects which clients are
        /// embedded: true lists registered clients, false lists unregistered ones. Clients whose
        /// flag is null appear in neither list. Version comes from the running assembly, not from
        /// the stored Config row.
        /// </summary>
        [Route(Route)]
        [HttpGet]
        public ServiceRegisterDto Get(bool registered = true)
        {
            Logger.Trace("Get");
            var ipAddresses = SessionData.GetIpAddresses().ToList();
            var ips = String.Empty;
            foreach (var ip in ipAddresses)
            {
                if (!String.IsNullOrEmpty(ips))
                {
                    ips += ", ";
                }

                ips += ip.ToString();
            }



            var serviceRegisterDto = new ServiceRegisterDto
            {
                Name = Name,
                Description = Description,
                Guid = Guid,
                LastModified = ModifiedDate,
                Version = AssemblyVersion(GetType())
            };

            serviceRegisterDto.Name += " @ ";
            serviceRegisterDto.Name += ips;

            // Prefers the host the caller used in its request, falling back to the first local IP
            // address when that host is empty.
            var hostName = Request.RequestUri.Host;
            if (String.IsNullOrEmpty(hostName))
            {
                // ReSharper disable once PossibleNullReferenceException
                hostName = SessionData.GetIpAddresses().First().ToString();
            }
            var hostAddress = String.Format("http://{0}:{1}/{2}/{3}", hostName, SessionData.ServerPort, SessionData.ServerName, RequestUri);

            serviceRegisterDto.Links = new LinkDto
            {
                Items =
                    new List<Data.Link>
                    {
                        new Data.Link(hostAddress, "self"),
                        new Data.Link(hostAddress, "find", "name")
                    }
            };

            // Embedded stays null when no client matches or the lookup failed, rather than being
            // set to an empty list.
            var dtors = GetPluginDtos(registered);

            if (dtors != null)
            {
                serviceRegisterDto.Embedded = new EmbeddedDto
                {
                    Plugins = dtors
                };
            }

            return serviceRegisterDto;
        }

        /// <summary>
        /// A null body returns 400; otherwise the DTO is inserted or merged by Guid in NewOrChange.
        /// Post does the same, differing only in its log text.
        /// </summary>
        [Route(Route)]
        [HttpPut]
        public IHttpActionResult Put(ServiceRegisterDto dto)
        {

            if (dto == null)
            {
                return BadRequest();
            }


            Logger.Trace("Put {0}, {1}", dto.Name, dto.Guid);

            var result = NewOrChange(dto);

            return result;

        }

        [Route(Route)]
        [HttpPost]
        public IHttpActionResult Post(ServiceRegisterDto dto)
        {
            if (dto == null)
            {
                return BadRequest();
            }

            Logger.Trace("Update {0}", dto.Name);
            var result = NewOrChange(dto);

            return result;


        }


        /// <summary>
        /// Soft unregistration by Guid: the client, its links and their items are flagged
        /// unregistered but kept in the database. An unknown Guid returns 400 with a message. A
        /// client that is already unregistered returns Ok without writing anything.
        /// </summary>
        [Route(Route)]
        [HttpPost]
        public IHttpActionResult Unregister(string guid)
        {
            Logger.Trace("Unregister {0}", guid);

            using (var db = new RegistryControllerEntities())
            {
                try
                {
                    Logger.Debug("Guid {0} unregistering...", guid);
                    var client = db.Client.FirstOrDefault(s => s.Guid == guid);

                    if (client == null)
                    {
                        var errorMessage = String.Format("Guid {0} NOT found", guid);
                        Logger.Error(errorMessage);

                        return BadRequest(errorMessage);
                    }

                    // UnRegisteredClient returns true only if it actually changed flags, so
                    // SaveChanges runs only when there is something to write.
                    if (UnRegisteredClient(client))
                    {
                        db.Entry(client).State = System.Data.Entity.EntityState.Modified;
                        db.SaveChanges();

                        Logger.Info("Client {0} unregistered", client.Name);
                    }

                }
                catch (Exception ex)
                {
                    Logger.Fatal(ex);
                    // Database errors are returned to the caller as a 400 carrying the exception
                    // message.
                    return BadRequest(ex.Message);
                }
                finally
                {
                    // ReSharper disable once ConditionIsAlwaysTrueOrFalse
                    if (db != null)
                    {
                        db.Dispose();
                    }
                }

                return Ok();
            }
        }

        /// <summary>
        /// Hard delete by Guid: every item of every link, each link and the client itself are
        /// marked deleted and removed in one SaveChanges. An unknown Guid returns 400 with a
        /// message.
        /// </summary>
        [Route(Route)]
        [HttpDelete]
        public IHttpActionResult DeleteService(string guid)
        {
            Logger.Trace("Delete {0}", guid);

            using (var db = new RegistryControllerEntities())
            {
                try
                {
                    Logger.Debug("Guid {0} deleting...", guid);
                    var client = db.Client.FirstOrDefault(s => s.Guid == guid);

                    if (client == null)
                    {
                        var errorMessage = String.Format("Guid {0} NOT found", guid);
                        Logger.Error(errorMessage);

                        return BadRequest(errorMessage);
                    }

                    // The navigation collections are copied into lists so each loop walks a fixed
                    // snapshot while entity states are being changed.
                    var links = client.Link.ToList();
                    for (var l = 0; l < links.Count(); l++)
                    {
                        var items = links[l].Item.ToList();
                        for (var i = 0; i < items.Count(); i++)
                        {
                            db.Entry(items[i]).State = System.Data.Entity.EntityState.Deleted;
                        }

                        db.Entry(links[l]).State = System.Data.Entity.EntityState.Deleted;

                    }
                    db.Entry(client).State = System.Data.Entity.EntityState.Deleted;
                    db.SaveChanges();

                    Logger.Debug("Guid {0} deleted...", guid);

                    return Ok();

                }
                catch (Exception ex)
                {
                    Logger.Fatal(ex);
                    return BadRequest(ex.Message);
                }
                finally
                {
                    // ReSharper disable once ConditionIsAlwaysTrueOrFalse
                    if (db != null)
                    {
                        db.Dispose();
                    }
                }
            }
        }


        #region private

        /// <summary>
        /// Cascades Registered = false from the client to all its links and their items and stamps
        /// Modifieddate. It acts only when the client is currently registered (true); a null or
        /// false flag returns false and changes nothing. NewOrChange relies on this to clear flags
        /// before re-marking the links a client still reports.
        /// </summary>
        private static bool UnRegisteredClient(Client client)
        {
            if (client.Registered != null && client.Registered.Value)
            {
                client.Registered = false;
                client.Modifieddate = DateTime.Now;
                foreach (var link in client.Link)
                {
                    link.Registered = false;
                    foreach (var item in link.Item)
                    {
                        item.Registered = false;
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads all clients into memory and then keeps those whose Registered equals the flag,
        /// converting each into a DTO with its registered links. Returns null when no client
        /// matches. If an exception occurs part-way, it is logged and the DTOs built so far are
        /// returned.
        /// </summary>
        private static IList<ServiceRegisterDto> GetPluginDtos(bool registered)
        {
            IList<ServiceRegisterDto> dtors = null;


            using (var db = new RegistryControllerEntities())
            {
                try
                {
                    var clients = db.Client.ToList().Where(s => s.Registered != null && s.Registered.Value == registered);

                    foreach (var client in clients)
                    {
                        if (dtors == null)
                        {
                            dtors = new List<ServiceRegisterDto>();
                        }
                        var dto =
                            new ServiceRegisterDto
                            {
                                Name = client.Name,
                                Description = client.Description,
                                Guid = client.Guid,
                                LastModified = client.Modifieddate,
                                Version = client.Versionnumber,
                                DisplayName = client.Displayname
                            };


                        foreach (var link in client.Link)
                        {
                            // Links is created on the first link even when that link is
                            // unregistered. A client whose links are all unregistered therefore
                            // gets an empty Items list, while a client with no links keeps Links
                            // null.
                            if (dto.Links == null)
                            {
                                dto.Links =
                                    new LinkDto
                                    {
                                        Items = new List<Data.Link>()
                                    };
                            }

                            if (link.Registered == null || !link.Registered.Value)
                            {
                                continue;
                            }

                            if (!String.IsNullOrEmpty(link.Href))
                            {
                                // An Href containing a URI-template query part such as "{?name}"
                                // is added with true as the third constructor argument.
                                var containsArgs = link.Href.IndexOf("{?", StringComparison.Ordinal) != -1;

                                if (containsArgs)
                                {
                                    // ReSharper disable once PossibleNullReferenceException
                                    dto.Links.Items.Add(new Data.Link(link.Href, link.Name, true) { Title = link.Title });
                                }
                                else
                                {
                                    // ReSharper disable once PossibleNullReferenceException
                                    dto.Links.Items.Add(new Data.Link(link.Href, link.Name) { Title = link.Title });
                                }
                            }
                            else
                            {
                                // A link without an Href is treated as a group: its registered
                                // items become a nested list under the link's name. Items use a
                                // plain "?" test rather than "{?".
                                var items = new List<Data.Link>();
                                foreach (var item in link.Item)
                                {
                                    if (item.Registered == null || !item.Registered.Value)
                                    {
                                        continue;
                                    }
                                    var theItem = item.Href.Contains("?") ? new Data.Link(item.Href, item.Name, true) : new Data.Link(item.Href, item.Name);
                                    theItem.Title = item.Title;
                                    items.Add(theItem);
                                }
                                dto.Links.Items.Add(new Data.Link(link.Name, items));
                            }
                        }

                        dtors.Add(dto);
                    }

                }
                catch (Exception ex)
                {
                    Logger.Fatal(ex);
                }
                finally
                {
                    // ReSharper disable once ConditionIsAlwaysTrueOrFalse
                    if (db != null)
                    {
                        db.Dispose();
                    }
                }

            }

            return dtors;
        }

        /// <summary>
        /// Inserts or merges a client, matched by Guid, in one transaction. A new client is added
        /// with all its links and items registered. An existing client is first cleared by
        /// UnRegisteredClient; every link and item the DTO still reports is then re-marked as
        /// registered or added. Anything left unregistered stays in the table, except the single
        /// link removed below. Any exception rolls back and returns 400.
        /// </summary>
        private IHttpActionResult NewOrChange(ServiceRegisterDto dto)
        {
            using (var db = new RegistryControllerEntities())
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        var client = db.Client.FirstOrDefault(s => s.Guid == dto.Guid);
                        if (client == null)
                        {
                            client = new Client
                            {
                                Name = dto.Name,
                                Description = dto.Description,
                                Registered = true,
                                Guid = dto.Guid,
                                Versionnumber = dto.Version,
                                Displayname = dto.DisplayName,
                                Createdate = DateTime.Now,
                                Modifieddate = DateTime.Now
                            };

                            db.Entry(client).State = System.Data.Entity.EntityState.Added;

                            if (dto.Links != null)
                            {
                                if (dto.Links.Items != null)
                                {
                                    foreach (var linkItem in dto.Links.Items)
                                    {
                                        // Clientid is still 0 for an unsaved client. The Client
                                        // navigation property is what ties the link to it, and the
                                        // key is filled in when SaveChanges inserts both.
                                        var link = new Link
                                        {
                                            Client = client,
                                            Registered = true,
                                            Href = linkItem.Href,
                                            Name = linkItem.Name,
                                            Title = linkItem.Title,
                                            Clientid = client.Id
                                        };

                                        db.Entry(link).State = System.Data.Entity.EntityState.Added;

                                        if (linkItem.Items != null)
                                        {
                                            foreach (var linkItem1 in linkItem.Items)
                                            {
                                                var item = new Database.Item
                                                {
                                                    Link = link,
                                                    Registered = true,
                                                    Href = linkItem1.Href,
                                                    Name = linkItem1.Name,
                                                    Title = linkItem1.Title,
                                                    Linkid = link.Id
                                                };
                                                db.Entry(item).State = System.Data.Entity.EntityState.Added;
                                            }
                                        }
                                    }
                                }
                            }
                            Logger.Info("New Client {0} added", dto.Name);
                        }
                        else
                        {
                            // Clears the flags before the merge so that links and items missing
                            // from the DTO end up unregistered. If the client was already
                            // unregistered, its existing link and item flags are left as they
                            // were.
                            UnRegisteredClient(client);

                            client.Name = dto.Name;
                            client.Description = dto.Description;
                            client.Registered = true;
                            client.Guid = dto.Guid;
                            client.Versionnumber = dto.Version;
                            client.Displayname = dto.DisplayName;
                            client.Modifieddate = DateTime.Now;

                            if (dto.Links != null)
                            {
                                if (dto.Links.Items != null)
                                {
                                    foreach (var linkItem in dto.Links.Items)
                                    {
                                        // A link matches only on both Href and Name. Changing
                                        // either in the DTO adds a new link and leaves the old one
                                        // unregistered.
                                        var link = client.Link.FirstOrDefault(s => s.Href == linkItem.Href && s.Name == linkItem.Name);

                                        if (link != null)
                                        {
                                            link.Registered = true;
                                            link.Href = linkItem.Href;
                                            link.Name = linkItem.Name;
                                            link.Title = linkItem.Title;
                                            if (linkItem.Items != null)
                                            {
                                                foreach (var link1 in linkItem.Items)
                                                {
                                                    // A matched item only gets Registered = true; its
                                                    // Title is not updated from the DTO.
                                                    var item = link.Item.FirstOrDefault(s => s.Href == link1.Href && s.Name == link1.Name);
                                                    if (item != null)
                                                    {
                                                        item.Registered = true;
                                                    }
                                                    else
                                                    {
                                                        var newItem = new Database.Item
                                                        {
                                                            Registered = true,
                                                            Href = link1.Href,
                                                            Name = link1.Name,
                                                            Title = link1.Title
                                                        };
                                                        link.Item.Add(newItem);
                                                    }

                                                }
                                            }
                                        }
                                        else
                                        {
                                            var newLink = new Link
                                            {
                                                Registered = true,
                                                Href = linkItem.Href,
                                                Name = linkItem.Name
                                            };
                                            client.Link.Add(newLink);

                                            if (linkItem.Items != null)
                                            {
                                                foreach (var link1 in linkItem.Items)
                                                {
                                                    var newItem = new Database.Item
                                                    {
                                                        Registered = true,
                                                        Href = link1.Href,
                                                        Name = link1.Name,
                                                        Title = link1.Title
                                                    };
                                                    newLink.Item.Add(newItem);
                                                }
                                            }
                                        }
                                    }

                                    // Picks the first link whose flag is explicitly false; links
                                    // with a null flag are never chosen. At most one link, with
                                    // its items, is deleted per call, and any other unregistered
                                    // links are kept.
                                    var deletedLink =
                                        client.Link.FirstOrDefault(s => !s.Registered.GetValueOrDefault() && s.Registered != null);

                                    if (deletedLink != null)
                                    {
                                        if (deletedLink.Item != null)
                                        {
                                            var items = deletedLink.Item.ToList();
                                            // Walks a snapshot list of the items, with the count
                                            // taken once before the loop, while each item is
                                            // marked deleted.
                                            for (int i = 0, count = deletedLink.Item.Count; i < count; i++)
                                            {
                                                db.Entry(items[i]).State = System.Data.Entity.EntityState.Deleted;
                                            }
                                           
                                        }
                                        db.Entry(deletedLink).State = System.Data.Entity.EntityState.Deleted;
                                    }
                                } 
                            }

                            db.Entry(client).State = System.Data.Entity.EntityState.Modified;
                            Logger.Info("Client {0} modified", dto.Name);
                        }
                       

                        // Changes are written and then committed together. If SaveChanges throws,
                        // the catch blocks roll back and nothing from this call persists.
                        db.SaveChanges();
                        transaction.Commit();

                        return Ok();

                    }
                    catch (DbEntityValidationException execWithStackTrace)
                    {
                        // Returns only the first message of the first entity that failed
                        // validation. The result is built before the rollback and returned
                        // afterwards.
                        var badreq = BadRequest(execWithStackTrace.EntityValidationErrors.First().ValidationErrors.First().ErrorMessage);
                        transaction.Rollback();
                        Logger.Fatal(execWithStackTrace);
                        return badreq;
                    }
                    catch (Exception execWithStackTrace)
                    {
                        var badreq = BadRequest(execWithStackTrace.Message);
                        transaction.Rollback();
                        Logger.Fatal(execWithStackTrace);
                        return badreq;
                    }
                }
            }
        }



        private static string GetIpAddress(string href)
        {
            var hostName = string.Empty;
            var parts = href.Split('/');
            if (parts.Length > 3)
            {
                var nameAndPost = parts[2].Split(':');
                if (nameAndPost.Length == 2)
                {
                    hostName = nameAndPost[0];
                }
            }

            return hostName;
        }

        #endregion

    }
}
