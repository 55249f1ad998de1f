/*
 * Front end over server discovery and the service registry. It owns a Discovery object backed by
 * NullRepository, relays its server-found and server-lost events, and after a successful discovery
 * copies the server address and port into WebApiHelper's static properties, which this class also
 * exposes. Register, update, get, delete and unregister calls go straight to WebApiHelper;
 * failures are caught, logged, stored in ErrorMessage and reported as false or null.
 */
#region using

using System;
using System.Collections.Generic;
using System.Net;
using Evvovik.Framework.Plugin;
using Evvovik.Plugin.Discovery;
using Evvovik.Server.Api.Dto;

#endregion

namespace Evvovik.Server.Api
{
    public class ServiceRegister : IServiceRegister
    {
        private bool _disposed;
        private readonly Evvovik.Plugin.Discovery.Discovery _discovery;
        /// <summary>
        /// True once Init has run, so the next Discovery call stops the running discovery before
        /// starting over.
        /// </summary>
        private bool _isInitialized;


        public event EventHandler<EventArgs> RaiseServerFoundEvent;
        public event EventHandler<EventArgs> RaiseServerLostEvent;

        ~ServiceRegister()
        {
            Dispose(false);
        }
        public ServiceRegister()
        {
            // NullRepository reports loads as successful and stores nothing, so Discovery keeps no
            // local data.
            _discovery = new Evvovik.Plugin.Discovery.Discovery(new NullRepository(), null);

            _discovery.RaiseServerFoundEvent += OnHandleServerFoundEvent;
            _discovery.RaiseServerLostEvent += OnHandleServerLostEvent;
        }

        /// <summary>
        /// ServerPort, ServerName and ServerIpAddress forward to static WebApiHelper members, so
        /// all instances share one value.
        /// </summary>
        public int ServerPort
        {
            get { return WebApiHelper.ServerPort; }
            set { WebApiHelper.ServerPort = value; }
        }

        public string ServerName
        {
            get { return WebApiHelper.ServerName; }
        }

        public string ServerIpAddress
        {
            get { return WebApiHelper.ServerIpAddress; }
            set { WebApiHelper.ServerIpAddress = value; }
        }

        public string ClientIpAddress { get; set; }

        public string ErrorMessage { get; private set; }

        public bool Discovery(string multicastAddress = "239.0.0.222", int multicastPort = 2222,
            string clientIpAddress = "")
        {
            try
            {
                // The stop context uses the ClientIpAddress saved by the previous call, together
                // with this call's multicast address and port.
                if (_isInitialized)
                {
                    var ctx = new PluginContextDto
                    {
                        Ip = string.IsNullOrEmpty(ClientIpAddress) ? null : IPAddress.Parse(ClientIpAddress),
                        DiscoveryIp = IPAddress.Parse(multicastAddress),
                        DiscoveryPort = multicastPort
                    };
                    _discovery.Stop(ctx);
                    _isInitialized = false;
                }

                // An empty clientIpAddress leaves Ip null for Init; an unparsable client or
                // multicast address makes IPAddress.Parse throw, which lands in the catch and
                // returns false.
                var ctx2 = new PluginContextDto
                {
                    Ip = string.IsNullOrEmpty(clientIpAddress) ? null : IPAddress.Parse(clientIpAddress),
                    DiscoveryIp = IPAddress.Parse(multicastAddress),
                    DiscoveryPort = multicastPort
                };
                _discovery.Init(ctx2);
                _isInitialized = true;

                // Discovery is started and server properties copied only when Init reports a
                // server was found; the flag is returned either way.
                if (ctx2.Discovered)
                {
                    _discovery.Start(ctx2);
                    UpdatePropertiesFromContextDto(ctx2);
                }
                // Saved so a later call can stop this discovery with the same client address.
                ClientIpAddress = ctx2.Ip.ToString();
                return ctx2.Discovered;
            }
            catch (Exception exception)
            {
                LoggerFactory.Fatal(exception.Message);
                ErrorMessage = exception.Message;
            }
            return false;
        }

        /// <summary>
        /// Fills ServerIpAddress only while it is still blank, so an address set earlier, by hand
        /// or by a prior discovery, is kept; the port is overwritten whenever the context has one.
        /// </summary>
        private void UpdatePropertiesFromContextDto(PluginContextDto ctx)
        {
            if (ctx.ServerIp != null && string.IsNullOrWhiteSpace(ServerIpAddress))
            {
                ServerIpAddress = ctx.ServerIp.ToString();
            }
            else
            {
                LoggerFactory.Error("ctx.ServerIp is null in UpdatePropertiesFromContextDto");
            }

            if (ctx.ServerPort.HasValue)
            {
                ServerPort = ctx.ServerPort.Value;
            }
        }

        public bool RegisterService(string name, Guid guid, Version version, LinkDto linkDto,
            string displayName = null, string description = null)
        {

            // Embedded and LastModified stay null and are omitted from the JSON; the guid is
            // stored in its standard hyphenated text form.
            var serviceRegisterDto = new ServiceRegisterDto
            {
                Name = name,
                Description = description,
                DisplayName = displayName,
                Guid = guid.ToString(),
                Version = version,
                Links = linkDto
            };
            return RegisterService(serviceRegisterDto);


        }

        /// <summary>
        /// Takes the same path as RegisterService, so it succeeds and fails the same way.
        /// </summary>
        public bool UpdateService(ServiceRegisterDto dto)
        {
            return RegisterService(dto);
        }

        public bool RegisterService(ServiceRegisterDto dto)
        {
            try
            {
                return WebApiHelper.RegisterRegistryController(dto);

            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                LoggerFactory.Fatal(ex);
            }
            return false;
        }

        /// <summary>
        /// Returns null, not an empty sequence, when WebApiHelper throws; ErrorMessage then holds
        /// the reason.
        /// </summary>
        public IEnumerable<ServiceRegisterDto> GetServices(string guid = "", bool registered = true)
        {
            try
            {
                return WebApiHelper.GetServices(guid, registered);
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                LoggerFactory.Fatal(ex);
            }
            return null;
        }

        public bool DeleteService(string guid)
        {
            // The guid string is parsed before any try block, so malformed or null text throws to
            // the caller instead of returning false.
            return DeleteService(new Guid(guid));
        }

        public bool DeleteService(Guid guid)
        {
            try
            {
                // .Result blocks until the task finishes; a faulted task raises
                // AggregateException, whose message is what ErrorMessage receives.
                return WebApiHelper.DeleteService(guid).Result;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                LoggerFactory.Fatal(ex);
            }
            return false;
        }

        public bool UnRegisterService(Guid guid)
        {
            return UnRegisterService(guid.ToString());
        }

        public bool UnRegisterService(string guid)
        {
            try
            {
                return WebApiHelper.UnRegisterRegistryController(guid).Result;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                LoggerFactory.Fatal(ex);
            }
            return false;
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Subscribers get EventArgs and must cast to ServerFoundEventArgs, which may not arrive:
        /// with no ContextDto they receive EventArgs.Empty. Nothing here runs, the property update
        /// included, unless someone has subscribed.
        /// </summary>
        private void OnHandleServerFoundEvent(object sender, DiscoveryEventArgs e)
        {
            LoggerFactory.Info("Server up");
            var handler = RaiseServerFoundEvent;
            if (handler != null)
            {
                if (e.ContextDto != null && string.IsNullOrWhiteSpace(ServerIpAddress))
                {
                    UpdatePropertiesFromContextDto(e.ContextDto);
                }

                if (e.ContextDto != null)
                {
                    // Placeholder text passed on when the context has no server address.
                    string forceingtostring = "<null>";
                    if (e.ContextDto.ServerIp != null)
                    {
                        forceingtostring = e.ContextDto.ServerIp.ToString();
                    }
                    // The port comes from ContextDto.Port, not from ServerPort.
                    var tmp = new ServerFoundEventArgs(forceingtostring, e.ContextDto.Port);
                    handler(this, tmp);
                }
                else
                {
                    LoggerFactory.Error(
                        "DiscoveryEventArgs.ContextDto is null in OnHandleServerFoundEvent");
                    handler(this, EventArgs.Empty);
                }
            }
        }

        private void OnHandleServerLostEvent(object sender, DiscoveryEventArgs e)
        {
            LoggerFactory.Info("Server down");
            var handler = RaiseServerLostEvent;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// The _disposed flag makes repeat calls do nothing; clearing the public events drops every
        /// outside subscriber before Discovery is disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            _discovery.RaiseServerFoundEvent -= OnHandleServerFoundEvent;
            _discovery.RaiseServerLostEvent -= OnHandleServerLostEvent;
            RaiseServerFoundEvent = null;
            RaiseServerLostEvent = null;
            _discovery.Dispose();

            _disposed = true;
            _isInitialized = false;
        }
    }
}
