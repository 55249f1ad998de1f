/*
 * Registers a launcher plugin with a host, keeps its database records in sync, and exposes HTTP
 * endpoints that start an external scan program and hand back the resulting export file.
 * LoadConfig reads or creates the first Config row and its three named Service rows (RequestScan,
 * StartScan, LoadScan), then copies the config values into base-class properties.
 * RegisterApiController, UnRegisterApiController and Get later read those properties. A scan
 * request runs in this order: the old export file is deleted, StartProcess builds the command-line
 * arguments and resolves the program path, a download address is derived from the request URI, and
 * GetScanWithByteStreaming streams the file. Each database read opens its own short-lived context.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Web.Http;
using NLog;
using Evvovik.Framework.Plugin;
using Evvovik.Launcher.Plugin.CerecService.Data;
using Database = Evvovik.Launcher.Plugin.CerecService.Database;

namespace Evvovik.Launcher.Plugin.CerecService
{
	[RoutePrefix("api")]
	public class LauncherController : WebServiceBaseController
	{
		/// <summary>
		/// Routes are relative to the "api" prefix. "launcher" is also stored as the config's
		/// Requesturi ("api/launcher"), and the other routes are searched for in incoming URIs to
		/// cut out the base address.
		/// </summary>
		private const string Route = "launcher";
		private const string RouteStartScan = "launcher/startscan";
		private const string RouteLoadScan = "launcher/loadscan";
		private const string RouteRequestScan = "launcher/requestscan";
		private const string RouteGetScan = "launcher/getscan";
		private const string RouteScanFileName = "launcher/scanfilename";
		private const string RouteScanFileNameExists = "launcher/fileexists";
		private const string RouteProgressBar = "launcher/progressbar";
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		public LauncherController()
			: base(true)
		{
		}

		/// <summary>
		/// Only the first Config row is used. Any exception is logged and swallowed, so the base
		/// properties may stay unset and registration then sends empty values.
		/// </summary>
		protected override void LoadConfig()
		{
			var changed = false;
			var description = "This is the public list of clients with launcher functionality.";
			using (var dbContext = new Database.LauncherControllerEntities())
			{
				try
				{
					var instance = GetType();
					var config = dbContext.Config.FirstOrDefault();
					if (config == null)
					{
						config = new Database.Config
						{
							Name = instance.Name,
							Description = description,
							Requesturi = "api/" + Route,
							Guid = HwFingerPrint.Value(),
							Versionnumber = AssemblyVersion(instance),
							Createdate = DateTime.Now,
							Modifieddate = DateTime.Now,
						};
						// The entity was built outside the context, so it is explicitly marked
						// Added before SaveChanges.
						dbContext.Entry(config).State = EntityState.Added;
						changed = true;
					}
					else
					{
						var version = AssemblyVersion(instance);
						if (!string.Equals(config.Versionnumber, version, StringComparison.CurrentCultureIgnoreCase))
						{
							config.Versionnumber = version;
							config.Modifieddate = DateTime.Now;
							config.Requesturi = "api/" + Route;
							config.Description = description;
							dbContext.Entry(config).State = EntityState.Modified;
							changed = true;
						}
					}

					// These values are copied before SaveChanges, so they reflect the in-memory
					// entity even if saving later throws.
					Name = config.Name;
					Description = config.Description;
					RequestUri = config.Requesturi;
					Guid = config.Guid;
					VersionNumber = config.Versionnumber;
					CreateDate = config.Createdate;
					ModifiedDate = config.Modifieddate;

					// RequestScan
					var findName = "RequestScan";
					description = "Function for requesting an existing scan file of a patient.";
					var service = config.Service.FirstOrDefault(n => n.Name == findName);
					if (service == null)
					{
						// For a config created in this same call, config.Id is still its default
						// here. Setting the Config navigation lets the framework fill the foreign
						// key when saving.
						service = new Database.Service
						{
							Name = findName,
							Description = description,
							Guid = System.Guid.NewGuid().ToString(),
							Createdate = DateTime.Now,
							Modifieddate = DateTime.Now,
							Configid = config.Id,
							Config = config,
						};
						dbContext.Entry(service).State = EntityState.Added;
						// Adding to config.Service keeps the collection consistent with the
						// entities marked for insertion.
						config.Service.Add(service);
						changed = true;
					}
					else if (!service.Description.Equals(description))
					{
						service.Description = description;
						service.Modifieddate = DateTime.Now;
						dbContext.Entry(service).State = EntityState.Modified;
						changed = true;
					}

					// StartScan
					findName = "StartScan";
					description = "Function for requesting a new intraoral scan of a patient.";
					service = config.Service.FirstOrDefault(n => n.Name == findName);
					if (service == null)
					{
						service = new Database.Service
						{
							Name = findName,
							Description = description,
							Guid = System.Guid.NewGuid().ToString(),
							Createdate = DateTime.Now,
							Modifieddate = DateTime.Now,
							Configid = config.Id,
							Config = config,
						};
						dbContext.Entry(service).State = EntityState.Added;
						config.Service.Add(service);
						changed = true;
					}
					else if (!service.Description.Equals(description))
					{
						service.Description = description;
						service.Modifieddate = DateTime.Now;
						dbContext.Entry(service).State = EntityState.Modified;
						changed = true;
					}

					// LoadScan
					findName = "LoadScan";
					description = "Function for providing an existing patient scan to be loaded.";
					service = config.Service.FirstOrDefault(n => n.Name == findName);
					if (service == null)
					{
						service = new Database.Service
						{
							Name = findName,
							Description = description,
							Guid = System.Guid.NewGuid().ToString(),
							Createdate = DateTime.Now,
							Modifieddate = DateTime.Now,
							Configid = config.Id,
							Config = config,
						};
						dbContext.Entry(service).State = EntityState.Added;
						config.Service.Add(service);
						changed = true;
					}
					else if (!service.Description.Equals(description))
					{
						service.Description = description;
						service.Modifieddate = DateTime.Now;
						dbContext.Entry(service).State = EntityState.Modified;
						changed = true;
					}

					// One SaveChanges commits the config and all service inserts or updates
					// together, and it is skipped when nothing changed.
					if (changed)
					{
						dbContext.SaveChanges();
					}
				}
				catch (Exception ex)
				{
					Logger.Fatal(ex);
				}
			}
		}

		protected override bool RegisterApiController()
		{
			// Registers with Id 0, IsActive true and the current time as ModifiedDate, not the
			// stored modification date.
			var dto = new
			{
				Id = 0,
				Name = Name,
				Description = Description,
				IsActive = true,
				RequestUri = RequestUri,
				Guid = Guid,
				VersionNumber = VersionNumber,
				CreateDate = CreateDate,
				ModifiedDate = DateTime.Now,
			};

			var result = WebApiHelper.RegisterApiController(dto);
			if (!result.Result)
			{
				Logger.Fatal("LauncherController NOT registered");
			}
			else
			{
				Logger.Debug("LauncherController successfully registered");
			}

			// The caller receives the helper's success flag; failure is only logged here.
			return result.Result;
		}

		protected override void UnRegisterApiController()
		{
			// Unregisters by the Guid that LoadConfig copied from the config row.
			var result = WebApiHelper.UnRegisterApiController(Guid);
			if (!result.Result)
			{
				Logger.Fatal("LauncherController NOT registered");
				return;
			}

			Logger.Debug("Unregistered LauncherController successfully");
		}

		[Route(Route)]
		public object Get()
		{
			var dto = new ServiceRegisterDto
			{
				Name = Name,
				Description = Description,
				Guid = Guid,
				LastModified = ModifiedDate,
				Version = AssemblyVersion(GetType()),
			};

			// Links use this client's address, port and application name from SessionData, while
			// plugin links use their own stored base address.
			var selfLink = $"http://{SessionData.ClientIpAddress}:{SessionData.ClientPort}/{SessionData.ApplicationName}/{RequestUri}";
		    var settingLink = $"http://{SessionData.ClientIpAddress}:{SessionData.ClientPort}/{SessionData.ApplicationName}/configuration";

            dto.Links = new LinkDto
			{
				Items = new List<Link>
				{
					new Link(selfLink, "self"),
				    new Link(settingLink, "configuration")
				},
			};

			// get all services
			var servicesDtos = GetServiceDtos();

			// get all plugins
			var pluginDtos = GetPluginDtos();
		    // Both helpers return null rather than an empty list, so Embedded is left out only
		    // when neither services nor plugins were found.
		    if (servicesDtos == null && pluginDtos == null)
		    {
                return dto;
            }

            dto.Embedded = new EmbeddedDto
		    {
		        Services = servicesDtos,
                Plugins = pluginDtos
            };

		    return dto;
		}

		[HttpGet]
		[Route(RouteStartScan)]
		public ServiceRegisterDto GetStartScanInfo()
		{
			var dto = GetServiceDto("StartScan");
			return dto;
		}

		[HttpGet]
		[Route(RouteLoadScan)]
		public ServiceRegisterDto GetLoadScanInfo()
		{
			var dto = GetServiceDto("LoadScan");
			return dto;
		}

		[HttpGet]
		[Route(RouteRequestScan)]
		public ServiceRegisterDto GetRequestScanInfo()
		{
			var dto = GetServiceDto("RequestScan");
			return dto;
		}

		[HttpPut]
		[Route(RouteRequestScan)]
		public IHttpActionResult RequestScanAsDxd(ServiceCerecDataDto dto)
		{
			if (dto == null)
			{
				Logger.Fatal("No dto data");
				return NotFound();
			}

			// set mode
			dto.Mode = "RequestScanAsDxd";

			// The mode is set before logging and before building arguments, because GetArguments
			// writes it as the /md switch.
			Logger.Info("RequestScanAsDxd: {0}", dto.ToString());

			// delete old dixd file
			string error;
			// The previous export file for this id and product is deleted before the program is
			// launched; a failed delete aborts with 400.
			var success = DixdHelper.DeleteOldDixdFile(dto.Id, dto.ProductName, out error);
			if (!success)
			{
				Logger.Fatal(error);
				return BadRequest(error);
			}

			Logger.Trace("StartProcess: {0}", dto.ToString());

			// start cerec process
			if (!StartProcess(dto, out error))
			{
				Logger.Fatal(error);
				return BadRequest(error);
			}

			var request = string.Empty;
			var pos = Request.RequestUri.ToString().IndexOf(RouteRequestScan, StringComparison.OrdinalIgnoreCase);
			if (pos != -1)
			{
				request = Request.RequestUri.ToString().Substring(0, pos - 1);
			}

			var result = GetRequestForDixdFile(dto, request);
			return result;
		}


		[HttpPut]
		[Route(RouteStartScan)]
		public IHttpActionResult StartScan(ServiceCerecDataDto dto)
		{
			if (dto == null)
			{
				Logger.Fatal("No dto data");
				// A missing body yields 204 with a message here, unlike the 404 of
				// RequestScanAsDxd.
				return Content(HttpStatusCode.NoContent, "No dto data");
			}

			// set mode
			dto.Mode = "StartScan";

			Logger.Info("StartScan: {0}", dto.ToString());

			string error;
			if (!StartProcess(dto, out error))
			{
				Logger.Fatal(error);
				return BadRequest(error);
			}

			return Ok();
		}

		[Route(RouteProgressBar)]
		[HttpPut]
		public IHttpActionResult SetProgressBar(object obj)
		{
			// Only a body that binds to a boxed long replaces the default of 10. Anything else,
			// including null, keeps 10, and the cast to int truncates values outside int range.
			long pos = 10;
			if (obj is long)
			{
				pos = (long) obj;
			}

			string error;
			// A failed post is only traced; the endpoint returns 200 either way.
			if (!Win32Api.PostMessage("Evvovik.ProgressBar", (int) pos, out error))
			{
				Logger.Trace(error);
			}

			return Ok();
		}

		[HttpGet]
		[AllowAnonymous]
		[Route(RouteGetScan)]
		public HttpResponseMessage GetScanWithByteStreaming(string name)
		{
			// When several files match the name, only the first one is streamed.
			var files = DixdHelper.GetFiles(name);
			if (files == null || !files.Any())
			{
				Logger.Trace("Filename not found: {0}", name);
				return new HttpResponseMessage(HttpStatusCode.NotFound);
			}

			// get the first file
			var filename = files.FirstOrDefault();
			// The stream is handed to StreamContent, which disposes it along with the response
			// content; 65536 is the copy buffer size.
			var stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
			var result = new HttpResponseMessage(HttpStatusCode.OK)
			{
				Content = new StreamContent(stream, 65536),
			};
			result.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
			result.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") {FileName = Path.GetFileName(filename)};
			// The length is taken from the open file, so clients see the exact size before the
			// body arrives.
			result.Content.Headers.ContentLength = stream.Length;

			Logger.Trace("Returned {0} bytes from file {1}", stream.Length, filename);

			return result;
		}

		[Route(RouteScanFileName)]
		[HttpGet]
		[AllowAnonymous]
		public IHttpActionResult GetDixdFileName(string firstName, string lastName, string birthday, string id, string productName)
		{
			// Only id and productName determine the returned file name.
			var name = DixdHelper.GetDixdFile(id, productName);
			if (string.IsNullOrEmpty(name))
			{
				return NotFound();
			}

			return Ok(name);
		}

		[AllowAnonymous]
		[Route(RouteScanFileNameExists)]
		[HttpGet]
		public IHttpActionResult ExistsDixdFile(string name)
		{
			var files = DixdHelper.GetFiles(name);
			if (files == null || !files.Any())
			{
				return NotFound();
			}

			var basicAddress = string.Empty;
			var pos = Request.RequestUri.ToString().IndexOf(RouteScanFileNameExists, StringComparison.OrdinalIgnoreCase);
			if (pos != -1)
			{
				basicAddress = Request.RequestUri.ToString().Substring(0, pos - 1);
			}

			var fullAddress = $"{basicAddress}/{RouteGetScan}?name={files.First()}";
			return Ok(fullAddress);
		}


		/// <summary>
		/// Returns 404 when the base address could not be derived or when no export file exists yet
		/// for the id and product; otherwise it returns the getscan download address.
		/// </summary>
		private IHttpActionResult GetRequestForDixdFile(ServiceCerecDataDto dto, string request)
		{
			if (string.IsNullOrEmpty(request))
			{
				return NotFound();
			}

			var name = DixdHelper.GetDixdFile(dto.Id, dto.ProductName);
			if (string.IsNullOrEmpty(name))
			{
				return NotFound();
			}

			var fullAddress = $"{request}/{RouteGetScan}?name={name}";
			return Ok(fullAddress);
		}

		/// <summary>
		/// Arguments are built first, which includes the export-file lookup. An empty product path
		/// fails before anything is launched, and launch errors come back through errorMsg.
		/// </summary>
		private static bool StartProcess(ServiceCerecDataDto dto, out string errorMsg)
		{
			// create arguments
			var arguments = GetArguments(dto);

			// get Cerec product name
			var productNamePath = ConfigurationLauncherController.GetProductNamePath(dto.ProductName);
			if (string.IsNullOrEmpty(productNamePath))
			{
				errorMsg = "No productname found! Check the input file.";
				Logger.Fatal(errorMsg);
				return false;
			}

			// start Cerec process
			var success = DixdHelper.StartProcess(productNamePath, arguments, out errorMsg);
			return success;
		}

		private static string GetArguments(ServiceCerecDataDto dto)
		{
			// Id, company and mode are always emitted, and mode is neither quoted nor escaped. For
			// example, Id 42, Company "Lab", Mode StartScan and Firstname "Ann" give: /id="42"
			// /company="Lab" /md=StartScan /fn="Ann".
			var args = $"/id=\"{EscapeArgument(dto.Id)}\" /company=\"{EscapeArgument(dto.Company)}\" /md={dto.Mode}";
			if (!string.IsNullOrEmpty(dto.Firstname))
			{
				args += $" /fn=\"{EscapeArgument(dto.Firstname)}\"";
			}

			if (!string.IsNullOrEmpty(dto.Lastname))
			{
				args += $" /ln=\"{EscapeArgument(dto.Lastname)}\"";
			}

			// /export is added only when DixdHelper already resolves a file name for this id and
			// product.
			var exportFileName = DixdHelper.GetDixdFile(dto.Id, dto.ProductName);
			if (!string.IsNullOrEmpty(exportFileName))
			{
				args += $" /export=\"{EscapeArgument(exportFileName)}\"";
			}

			if (!string.IsNullOrEmpty(dto.Birthday))
			{
				args += $" /bd=\"{EscapeArgument(dto.Birthday)}\"";
			}

			if (!string.IsNullOrEmpty(dto.ProductName))
			{
				args += $" /pn=\"{EscapeArgument(dto.ProductName)}\"";
			}

			if (!string.IsNullOrEmpty(dto.Dentist))
			{
				args += $" /dentist=\"{EscapeArgument(dto.Dentist)}\"";
			}

			if (!string.IsNullOrEmpty(dto.Technician))
			{
				args += $" /technician=\"{EscapeArgument(dto.Technician)}\"";
			}

			if (!string.IsNullOrEmpty(dto.Clinician))
			{
				args += $" /clinician=\"{EscapeArgument(dto.Clinician)}\"";
			}

			return args;
		}

		private static string EscapeArgument(object value)
		{
			// Strips double quotes and trailing backslashes so a value cannot end the surrounding
			// quotes: `a"b` becomes `ab`, and `C:\dir\` becomes `C:\dir`, whose trailing backslash
			// would otherwise escape the closing quote. Null stays null and interpolates as empty.
			var text = value?.ToString();
			return text?.Replace("\"", string.Empty).TrimEnd('\\');
		}

		/// <summary>
		/// Returns null, not an empty list, when there is no config or no services. On an exception
		/// it logs and returns whatever was collected so far.
		/// </summary>
		private static IList<ServiceRegisterDto> GetServiceDtos()
		{
			IList<ServiceRegisterDto> dtos = null;
			using (var dbContext = new Database.LauncherControllerEntities())
			{
				try
				{
					var config = dbContext.Config.FirstOrDefault();
					if (config == null)
					{
						return null;
					}

					foreach (var service in config.Service)
					{
						var dto = new ServiceRegisterDto
						{
							Name = service.Name,
							Description = service.Description,
							Guid = service.Guid,
							LastModified = service.Modifieddate,
						};

						// links
						var serviceLink = $"http://{SessionData.ClientIpAddress}:{SessionData.ClientPort}/{SessionData.ApplicationName}/{config.Requesturi}/{service.Name.ToLower()}";
						dto.Links = new LinkDto
						{
							Items = new List<Link>
							{
								new Link(serviceLink, "self"),
							},
						};

						if (dtos == null)
						{
							dtos = new List<ServiceRegisterDto>();
						}

						dtos.Add(dto);
					}
				}
				catch (Exception ex)
				{
					Logger.Fatal(ex);
				}
			}

			return dtos;
		}

		/// <summary>
		/// Returns null when the config or the named service is missing, or when an exception
		/// occurs; the GET action then returns that null.
		/// </summary>
		private static ServiceRegisterDto GetServiceDto(string name)
		{
			ServiceRegisterDto dto = null;
			using (var dbContext = new Database.LauncherControllerEntities())
			{
				try
				{
					var config = dbContext.Config.FirstOrDefault();
					if (config == null)
					{
						return null;
					}

					var service = config.Service.FirstOrDefault(n => n.Name == name);
					if (service == null)
					{
						return null;
					}

					dto = new ServiceRegisterDto
					{
						Name = service.Name,
						Description = service.Description,
						Guid = service.Guid,
						LastModified = service.Modifieddate,
					};

					// links
					var serviceLink = $"http://{SessionData.ClientIpAddress}:{SessionData.ClientPort}/{SessionData.ApplicationName}/{config.Requesturi}/{service.Name.ToLower()}";
					dto.Links = new LinkDto
					{
						Items = new List<Link>
						{
							new Link(serviceLink, "self"),
						},
					};
				}
				catch (Exception ex)
				{
					Logger.Fatal(ex);
				}
			}

			return dto;
		}

		/// <summary>
		/// Reads every Plugin row with no try/catch, so database errors propagate to Get, unlike
		/// GetServiceDtos.
		/// </summary>
		private static IList<ServiceRegisterDto> GetPluginDtos()
		{
			IList<ServiceRegisterDto> dtos = null;
			using (var dbContext = new Database.LauncherControllerEntities())
			{
				var plugins = dbContext.Plugin.ToList();
				foreach (var database in plugins)
				{
					var dto = new ServiceRegisterDto
					{
						Name = database.Name,
						Description = database.Description,
						Guid = database.Guid,
						LastModified = database.Modifieddate,
						Version = database.Versionnumber,
						DisplayName = database.Client,
					};

					// links
					var serviceLink = $"http://{database.Baseaddress}:{SessionData.ClientPort}/{SessionData.ServerName}/{database.Requesturi}";
					dto.Links = new LinkDto
					{
						Items = new List<Link>
						{
							new Link(serviceLink, "self"),
						},
					};

					if (dtos == null)
					{
						dtos = new List<ServiceRegisterDto>();
					}

					dtos.Add(dto);
				}
			}

			return dtos;
		}
	}
}
