/*
 * Base class for Web API controllers that register themselves with a remote service registry. A
 * derived class implements LoadConfig to fill in the name, version, description, request URI,
 * dates and Guid, and the protected getters call it lazily whenever their value is empty.
 * LoadAndRegister loads that configuration with retries and then runs the API registration hook.
 * RegisterRegistryController is a separate call that posts a ServiceRegisterDto with self and
 * configuration links built from SessionData. UnRegister undoes both steps. Registration state
 * belongs to each instance, while the last Guid sent is held in a static field shared by all of
 * them.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using Evvovik.Framework.Plugin.Data;

namespace Evvovik.Framework.Plugin
{
    public abstract class WebServiceBaseController : ApiController, IHttpServicePlugin
    {
        public const string RoutePrefix = "api";
        public const string RouteApiController = "requesturi";

        /// <summary>
        /// Fixed at construction; RegisterRegistryController compares it with
        /// IsRegisteredRegistryController to decide what it returns.
        /// </summary>
        private readonly bool _toBeRegisteredRegistryController;
        private DateTime? _createDate;
        private string _requestUri;
        private string _name;
        private string _versionNumber;
        private DateTime? _modifiedDate;
        private string _description;
        private string _guid;
        /// <summary>
        /// Static, so one value is shared by every controller in the process; each
        /// RegisterRegistryController call overwrites it with the Guid it sent.
        /// </summary>
        private static string _registeredGuid;

        /// <summary>
        /// Each instance gets its own helper for registry calls, while logging and GetService go
        /// through WebApiHelper's static members.
        /// </summary>
        private readonly WebApiHelper _webService;
        public bool IsRegisteredRegistryController { get; private set; }

        protected abstract void LoadConfig();

        protected WebServiceBaseController(bool registerRegistryController = false)
        {
            _toBeRegisteredRegistryController = registerRegistryController;

            _webService = new WebApiHelper();
        }

        protected string AssemblyVersion(Type type)
        {
            return Assembly.GetAssembly(type).GetName().Version.ToString();
        }

        protected string VersionNumber
        {
            get
            {
                // Lazy load: a null or empty value makes LoadConfig run, and it runs again on
                // every read for as long as LoadConfig leaves the value empty.
                if (string.IsNullOrEmpty(_versionNumber))
                {
                    LoadConfig();
                }

                return _versionNumber;
            }
            set { _versionNumber = value; }
        }

        protected DateTime? CreateDate
        {
            get
            {
                // Only an explicit DateTime.MinValue triggers LoadConfig; a null date is returned
                // as is, without loading.
                if (_createDate != null &&
                    _createDate == DateTime.MinValue)
                {
                    LoadConfig();
                }

                return _createDate;
            }
            set { _createDate = value; }
        }

        protected DateTime? ModifiedDate
        {
            get
            {
                if (_modifiedDate != null &&
                    _modifiedDate == DateTime.MinValue)
                {
                    LoadConfig();
                }

                return _modifiedDate;
            }
            set { _modifiedDate = value; }
        }

        protected string RequestUri
        {
            get
            {
                if (string.IsNullOrEmpty(_requestUri))
                {
                    LoadConfig();
                }

                return _requestUri;
            }
            set { _requestUri = value; }
        }

        protected string Description
        {
            get
            {
                if (string.IsNullOrEmpty(_description))
                {
                    LoadConfig();
                }

                return _description;
            }
            set { _description = value; }
        }

        protected string Name
        {
            get
            {
                if (string.IsNullOrEmpty(_name))
                {
                    LoadConfig();
                }

                return _name;
            }
            set { _name = value; }
        }

        /// <summary>
        /// The backing field belongs to each instance, so every controller keeps its own
        /// Guid value. A controller whose LoadConfig sets none reads the Guid its host
        /// registered with the registry.
        /// </summary>
        protected string Guid
        {
            get
            {
                if (string.IsNullOrEmpty(_guid))
                {
                    LoadConfig();
                }

                // If LoadConfig leaves _guid empty and no controller has registered yet, this
                // returns null, because the static fallback is still unset.
                return string.IsNullOrEmpty(_guid) ? _registeredGuid : _guid;
            }
            set { _guid = value; }
        }

        public Exception FrameworkException { get; private set; }

        public bool LoadAndRegister()
        {
            var load = false;
            try
            {
                // Up to three attempts. Each failure stores the exception in FrameworkException,
                // logs it and sleeps 10 seconds, even after the last attempt, so three failures
                // block the caller for about 30 seconds.
                for (var i = 0; i < 3; i++)
                {
                    try
                    {
                        // An attempt succeeds when LoadConfig returns without throwing. The trace
                        // then reads Name and VersionNumber, which call LoadConfig again if it
                        // left them empty.
                        LoadConfig();
                        WebApiHelper.Logger.Trace("LoadAndRegister {0}, Version {1}", Name, VersionNumber);
                        load = true;
                        break;
                    }
                    catch (AggregateException e)
                    {
                        FrameworkException = e;
                        WebApiHelper.Logger.Fatal(e);
                        WebApiHelper.Logger.Trace("Sleeping 10 seconds and try again");
                        Thread.Sleep(10000);
                    }
                    catch (TaskCanceledException e)
                    {
                        FrameworkException = e;
                        WebApiHelper.Logger.Fatal(e);
                        WebApiHelper.Logger.Trace("Sleeping 10 seconds and try again");
                        Thread.Sleep(10000);
                    }
                    catch (Exception e)
                    {
                        FrameworkException = e;
                        WebApiHelper.Logger.Fatal(e);
                        WebApiHelper.Logger.Trace("Sleeping 10 seconds and try again");
                        Thread.Sleep(10000);
                    }
                }
            }
            catch (Exception e)
            {
                FrameworkException = e;
                WebApiHelper.Logger.Fatal(e);
            }

            // Short-circuit: the RegisterApiController hook runs only after a successful load;
            // registry registration is not done here.
            return load && RegisterApiController();
        }

        public bool RegisterRegistryController()
        {
            WebApiHelper.Logger.Trace("RegisterRegistryController {0}, Version {1}", Name, VersionNumber);

            // With registration not wanted, or no server address known, the result only reports
            // whether the current state matches the wish. For example, not wanted and not
            // registered gives true, while wanted and not registered with no address gives false.
            if (!_toBeRegisteredRegistryController || string.IsNullOrEmpty(SessionData.ServerIpAddress))
            {
                return _toBeRegisteredRegistryController == IsRegisteredRegistryController;
            }

            // An address is known but the server is not yet found, so this reports failure and
            // leaves the flag unchanged.
            if (!SessionData.IsServerFound)
            {
                return false;
            }

            WebApiHelper.Logger.Info("Start MEF RegisterWebService: AppDomain: {0}",
                AppDomain.CurrentDomain.FriendlyName);

            var url = string.Format("http://{0}:{1}/{2}/{3}",
                SessionData.ClientIpAddress,
                SessionData.ClientPort,
                SessionData.ApplicationName,
                RequestUri);

            var configurationUrl = string.Format("http://{0}:{1}/{2}/{3}",
                SessionData.ClientIpAddress,
                SessionData.ClientPort,
                SessionData.ApplicationName,
                "configuration");

            // Clearing _guid forces the Guid read below to call LoadConfig. If LoadConfig sets no
            // Guid, dto.Guid falls back to the shared _registeredGuid, which may be null or
            // another controller's Guid.
            Guid = string.Empty;

            var dto = new ServiceRegisterDto
            {
                Name = Name,
                Description = Description,
                Guid = Guid,
                Version = VersionNumber,
                DisplayName = SessionData.DisplayName,
                Links = new LinkDto
                {
                    Items = new System.Collections.Generic.List<Link>
                    {
                        new Link(url, "self"),
                        new Link(configurationUrl, "configuration")
                    }
                }
            };
            // The Guid just sent becomes the shared fallback for controllers that have none of
            // their own.
            _registeredGuid = dto.Guid;

            // The flag follows the registry's answer; after a failed call it stays false, so
            // UnRegister will skip the registry.
            if (!UpdateController(dto))
            {
                IsRegisteredRegistryController = false;
                WebApiHelper.Logger.Fatal("RegisterRegistryController NOT successful {0}", Name);
            }
            else
            {
                IsRegisteredRegistryController = true;
                WebApiHelper.Logger.Trace("RegisterRegistryController successful {0}", Name);
            }

            // True when the registered state ends up as wanted at construction.
            return _toBeRegisteredRegistryController == IsRegisteredRegistryController;
        }

        public bool UpdateController(ServiceRegisterDto dto)
        {
            // Blocks the calling thread until the task completes; a faulted task surfaces here as
            // an AggregateException.
            var task = _webService.RegisterRegistryController(dto);
            return task.Result;
        }

        public void UnRegister()
        {
            WebApiHelper.Logger.Trace("UnRegister {0}", Name);

            // The API hook is undone first, then the registry entry.
            UnRegisterApiController();
            UnRegisterRegistryController();
        }

        public static ServiceRegisterDto GetService(string guid)
        {
            // Static and blocking on the task result, with the same exception behaviour as
            // UpdateController.
            var task = WebApiHelper.GetService(guid);
            return task.Result;
        }

        /// <summary>
        /// Hook run by LoadAndRegister after the configuration loads; returning false makes
        /// LoadAndRegister report failure.
        /// </summary>
        protected virtual bool RegisterApiController()
        {
            return true;
        }

        /// <summary>
        /// Hook run first by UnRegister; the default does nothing.
        /// </summary>
        protected virtual void UnRegisterApiController()
        {
        }

        private void UnRegisterRegistryController()
        {
            // Only an instance that registered successfully calls the registry.
            if (!IsRegisteredRegistryController)
            {
                return;
            }

            WebApiHelper.Logger.Info("Stop MEF UnRegisterWebService: AppDomain: {0}",
                AppDomain.CurrentDomain.FriendlyName);

            // Reading Guid here may call LoadConfig, and may fall back to the shared
            // _registeredGuid.
            var task = _webService.UnRegisterRegistryController(Guid);
            if (task.Result)
            {
                WebApiHelper.Logger.Info("Unregister Controller successful {0}", Name);
            }
            else
            {
                WebApiHelper.Logger.Warn("Unregister Controller NOT successful {0}", Name);
            }

            // Cleared whether or not the registry confirmed, so a failed unregister is only
            // logged. If the call throws, this line is not reached and the flag stays set.
            IsRegisteredRegistryController = false;
        }
    }
}
