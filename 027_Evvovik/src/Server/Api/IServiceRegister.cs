/*
 * Declares how a caller finds the registry server by multicast discovery and then registers,
 * updates, lists, unregisters and deletes services there. Most calls report success as a bool.
 * Services are addressed either by Guid or by its string form, with one overload for each. The
 * events signal that the server was found or lost.
 */
using System;
using System.Collections.Generic;
using Evvovik.Server.Api.Dto;

namespace Evvovik.Server.Api
{
    /// <summary>
    /// Public calls of ServiceRegister: finding the registry server and registering services there.
    /// </summary>
    public interface IServiceRegister : IDisposable
    {
        event EventHandler<EventArgs> RaiseServerFoundEvent;

        event EventHandler<EventArgs> RaiseServerLostEvent;

        int ServerPort { get; set; }

        string ServerName { get; }

        string ServerIpAddress { get; set; }

        string ClientIpAddress { get; set; }

        string ErrorMessage { get; }

        /// <summary>
        /// Called with no arguments, it uses the default multicast group and port and an empty
        /// client address.
        /// </summary>
        bool Discovery(string multicastAddress = "239.0.0.222", int multicastPort = 2222, string clientIpAddress = "");

        bool RegisterService(string name, Guid guid, Version version, LinkDto linkDto, string displayName = null, string description = null);

        bool RegisterService(ServiceRegisterDto dto);

        bool UpdateService(ServiceRegisterDto dto);

        /// <summary>
        /// Called with no arguments, it passes an empty guid and registered = true.
        /// </summary>
        IEnumerable<ServiceRegisterDto> GetServices(string guid = "", bool registered = true);

        bool DeleteService(string guid);

        bool DeleteService(Guid guid);

        bool UnRegisterService(Guid guid);

        bool UnRegisterService(string guid);
    }
}
