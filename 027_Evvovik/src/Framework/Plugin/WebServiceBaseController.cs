/*
 * Base for Web API controllers that also act as service plugins. It loads each plugin's metadata
 * through the subclass's LoadConfig, publishes the plugin to a remote registry, and later
 * withdraws it. The metadata getters call LoadConfig lazily whenever their backing value is empty
 * (or MinValue for the dates), so any read can run subclass configuration code. A host calls
 * LoadAndRegister, which retries LoadConfig and then runs the RegisterApiController hook.
 * RegisterRegistryController posts a ServiceRegisterDto built from those properties and
 * SessionData, and UnRegister removes the API controller and then the registry entry. The Guid
 * last sent is kept in a static field shared by every derived controller.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using NLog;
using Evvovik.Framework.Plugin.Data;

namespace Evvovik.Framework.Plugin
{
    // <summary>
    // Serves as the basis for all Web Service Controllers
    // </summary>
    // <remarks>
    // This controller is used only for inheritance and should NEVER return data to the client
    // </remarks>
    internal abstract class WebServiceBaseController : ApiController, IHttpServicePlugin
    {
        #region Fields

        public const string RoutePrefix = "api";
        public const string RouteApiController = "requesturi";
        /// <summary>
        /// Set once in the constructor. It decides whether RegisterRegistryController contacts the
        /// registry at all, and it is the target state that method's return value is compared
        /// against.
        /// </summary>
        private readonly bool _toBeRegisteredRegistryController;
        private DateTime? _createDate;
        private string _requestUri;
        private string _name;
        private string _versionNumber;
        private DateTime? _modifiedDate;
        private string _description;
        /// <summary>
        /// Held per instance, so each controller deriving from this class keeps its own value.
        /// A controller whose LoadConfig sets none reads the Guid its host registered.
        /// </summary>
        private string _guid;
        /// <summary>
        /// Static, so a single value is shared by every instance of every derived controller.
        /// RegisterRegistryController overwrites it with the Guid it sends, and the Guid getter
        /// returns it whenever the instance's own value stays empty after LoadConfig.
        /// </summary>
        private static string _registeredGuid;
        /// <summary>
        /// Per-instance client used for the registry register and unregister calls; GetService uses
        /// the static WebApiHelper.GetService instead.
        /// </summary>
        private readonly WebApiHelper _webService;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// The flag defaults to false. In that case RegisterRegistryController returns true without
        /// sending anything, as long as this controller was never marked registered.
        /// </summary>
        protected WebServiceBaseController(bool registerRegistryController = false)
        {
            _toBeRegisteredRegistryController = registerRegistryController;
            _webService = new WebApiHelper();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Subclasses assign the metadata properties here. It can run many times: once per
        /// LoadAndRegister attempt and again from any getter that finds its value empty, so
        /// repeated calls must be harmless.
        /// </summary>
        protected abstract void LoadConfig();

        /// <summary>
        ///     To get the Assembly version of ths service plugin
        /// </summary>
        /// <returns>The Assembly version as string.</returns>
        /// <example>
        ///     The version format has the form major.minor.build.revision, e.g. 1.2.3.4
        /// </example>
        protected string AssemblyVersion(Type type)
        {
            return Assembly.GetAssembly(type).GetName().Version.ToString();
        }

        protected string VersionNumber
        {
            get
            {
                // Both null and empty trigger a load. If LoadConfig leaves the value empty, every
                // later read calls LoadConfig again.
                if (string.IsNullOrEmpty(_versionNumber))
                {
                    LoadConfig();
                }
                return _versionNumber;
            }
            set
            {
                _versionNumber = value;
            }
        }

        protected DateTime? CreateDate
        {
            get
            {
                // Only an explicit DateTime.MinValue triggers a load. A null field does not
                // compare equal to MinValue, so an unset date returns null without calling
                // LoadConfig.
                if (_createDate == DateTime.MinValue)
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
                // Same rule as CreateDate: null is returned as is, and MinValue reloads.
                if (_modifiedDate == DateTime.MinValue)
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

        protected string Guid
        {
            get
            {
                if (string.IsNullOrEmpty(_guid))
                {
                    LoadConfig();
                }
                // Falls back to the static _registeredGuid when LoadConfig still left the instance
                // value empty. For example, a subclass that assigns no Guid returns the Guid any
                // controller sent last, or null before any registration.
                return string.IsNullOrEmpty(_guid) ? _registeredGuid : _guid;
            }
            set { _guid = value; }
        }

        /// <summary>
        /// Set only by RegisterRegistryController and cleared by UnRegisterRegistryController.
        /// </summary>
        public bool IsRegisteredRegistryController { get; private set; }

        /// <summary>
        /// Holds the last exception caught by LoadAndRegister; a later successful attempt does not
        /// clear it.
        /// </summary>
        public Exception FrameworkException { get; private set; }

        #endregion Properties

        #region IServicePlugin

        /// <summary>
        ///     Loads the config.
        ///		<para> Register Web</para>
        /// </summary>
        public bool LoadAndRegister()
        {

            // Stays false unless a LoadConfig attempt completes. The short-circuit at the return
            // means RegisterApiController runs only in that case.
            bool ret = false;

            try
            {
                //after crashes register services can fail - so try again
                for (var i = 0; i < 3; i++)
                {
                    try
                    {
                        // Up to three attempts are made, with a 10 second sleep after each
                        // failure, so a plugin that never loads blocks the calling thread for
                        // about 30 seconds and then returns false. Reading Name and VersionNumber
                        // for the trace can itself call LoadConfig again if they are still empty.
                        LoadConfig();
                        WebApiHelper.Logger.Trace("LoadAndRegister {0}, Version {1}", Name, VersionNumber);
                        ret = true;
                        break;
                    }
                    catch (AggregateException aggregateException)
                    {
                        FrameworkException = aggregateException;
                        WebApiHelper.Logger.Fatal(aggregateException);
                        WebApiHelper.Logger.Trace("Sleeping 10 seconds and try again");
                        Thread.Sleep(10000);
                    }
                    catch (TaskCanceledException taskCanceledException)
                    {
                        FrameworkException = taskCanceledException;
                        WebApiHelper.Logger.Fatal(taskCanceledException);
                        WebApiHelper.Logger.Trace("Sleeping 10 seconds and try again");
                        Thread.Sleep(10000);
                    }
                    catch (Exception exception)
                    {
                        FrameworkException = exception;
                        WebApiHelper.Logger.Fatal(exception);
                        WebApiHelper.Logger.Trace("Sleeping 10 seconds and try again");
                        Thread.Sleep(10000);
                    }
                }
            }
            catch (Exception exception)
            {
                // Catches exceptions raised inside the inner catch blocks themselves, such as from
                // logging or Thread.Sleep, which the inner handlers do not cover.
                FrameworkException = exception;
                WebApiHelper.Logger.Fatal(exception);
            }
            return ret && RegisterApiController();
        }



        /// <summary>
        ///     <para>  Start MEF RegisterWebService</para>
        /// </summary>
        /// <exception cref="Exception">
        ///     In the case of a protocol
        ///     or registration failure condition.
        /// </exception>
        public bool RegisterRegistryController()
        {
            WebApiHelper.Logger.Trace("RegisterRegistryController {0}, Version {1}", Name, VersionNumber);

            // Example outcomes: with the flag false and nothing registered, it returns true; with
            // the flag true and an empty ServerIpAddress, it returns true only if an earlier call
            // already registered.
            if (!_toBeRegisteredRegistryController || string.IsNullOrEmpty(SessionData.ServerIpAddress))
            {
                return _toBeRegisteredRegistryController == IsRegisteredRegistryController;
            }

            // A known server address with no server found counts as failure and leaves
            // IsRegisteredRegistryController unchanged.
            if (!SessionData.IsServerFound)
            {
                return false;
            }

            WebApiHelper.Logger.Info("Start MEF RegisterWebService: AppDomain: {0}",
                AppDomain.CurrentDomain.FriendlyName);

            var requestUri = String.Format("http://{0}:{1}/{2}/{3}", SessionData.ClientIpAddress, SessionData.ClientPort, SessionData.ApplicationName, RequestUri);
            var configurationUri = String.Format("http://{0}:{1}/{2}/{3}", SessionData.ClientIpAddress, SessionData.ClientPort, SessionData.ApplicationName, "configuration");

            // Clearing the Guid makes the read in the initializer below call LoadConfig, so
            // the registry receives whatever value LoadConfig assigns.
            Guid = string.Empty;

            ServiceRegisterDto dto = new ServiceRegisterDto
            {
                Name = Name,
                Description = Description,
                Guid = Guid,
                Version = VersionNumber,
                DisplayName = SessionData.DisplayName,
                Links = new LinkDto
                {
                    Items = new List<Framework.Plugin.Data.Link>
                                                                {
                                                                    new Framework.Plugin.Data.Link(requestUri, "self"),
                                                                    new Framework.Plugin.Data.Link(configurationUri, "configuration")
                                                                }
                }
            };
            // Stored before the registry answers, so the static value changes even when
            // registration fails.
            _registeredGuid = dto.Guid;

            // Blocks until the registry call finishes. A faulted task throws here through
            // Task.Result instead of returning false.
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

            // True when the registry state now matches what the constructor asked for.
            return _toBeRegisteredRegistryController == IsRegisteredRegistryController;
        }

        public bool UpdateController(ServiceRegisterDto dto)
        {
            var serviceRegisterTask = _webService.RegisterRegistryController(dto);
            // Task.Result blocks the calling thread and wraps any failure or cancellation of the
            // task in an AggregateException.
            return serviceRegisterTask.Result;

        }

        public void UnRegister()
        {
            WebApiHelper.Logger.Trace("UnRegister {0}", Name);
            // The API controller hook runs first; then the registry entry is withdrawn if this
            // instance registered one.
            UnRegisterApiController();
            UnRegisterRegistryController();
        }

        /// <summary>
        ///     Gets the Service Register.
        /// </summary>
        /// <param name="guid">The unique identifier.</param>
        /// <returns>
        ///     ServiceRegister based on given guid.
        /// </returns>
        public static ServiceRegisterDto GetService(string guid)
        {
            var serviceRegisterTask = WebApiHelper.GetService(guid);
            // Blocks like UpdateController. Being static, it needs no controller instance.
            return serviceRegisterTask.Result;
        }

        #endregion IServicePlugin

        /// <summary>
        /// Reports success by default. Derived controllers override it to add their own API
        /// registration, and its result becomes the result of LoadAndRegister.
        /// </summary>
        protected virtual bool RegisterApiController()
        {
            return true;
        }

        /// <summary>
        /// Counterpart hook that UnRegister calls first; it does nothing by default.
        /// </summary>
        protected virtual void UnRegisterApiController()
        {
        }

        private void UnRegisterRegistryController()
        {
            if (!IsRegisteredRegistryController)
            {
                return;
            }

            WebApiHelper.Logger.Info("Stop MEF UnRegisterWebService: AppDomain: {0}", AppDomain.CurrentDomain.FriendlyName);

            // Reads the Guid, which first calls LoadConfig if the value is empty.
            var serviceRegisterTask = _webService.UnRegisterRegistryController(Guid);

            // Blocks on the registry response; only the log level depends on the outcome.
            if (serviceRegisterTask.Result)
            {
                WebApiHelper.Logger.Info("Unregister Controller successful {0}", Name);
            }
            else
            {
                WebApiHelper.Logger.Warn("Unregister Controller NOT successful {0}", Name);
            }

            // Cleared whatever the registry answered, so a second UnRegister returns early at the
            // check above.
            IsRegisteredRegistryController = false;
        }
    }
}
