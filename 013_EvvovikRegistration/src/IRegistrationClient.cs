/*
 * Declares the client calls to a registration server: register a service and get its id, send
 * heartbeats for that id, unregister it, and list registered services, optionally filtered by a
 * search term.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Evvovik.Registration
{
    public interface IRegistrationClient
    {
        Task<HeartbeatResult> SendHeartbeat(Guid serviceId, CancellationToken cancellationToken);
        Task<Guid> RegisterService(RegistrationDataDto data, CancellationToken cancellationToken = default);
        Task UnregisterService(Guid uniqueId, CancellationToken cancellationToken = default);
        Task<List<RegisteredServiceDto>> ListServices(string searchTerm = null, bool fetchHostName = true, CancellationToken cancellationToken = default);
        Task<List<RegisteredServiceBaseDto>> ListServicesBaseData(string searchTerm = null, CancellationToken cancellationToken = default);
    }
}
