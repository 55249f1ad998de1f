// Types of the registration protocol that the build names and the code base does not hold,
// written from the calls of RegistrationClient, Heartbeat, ServiceProvider and ServiceInfo.
using System;
using System.Collections.Generic;
using System.Net;
using Evvovik.Discovery.Client;

namespace Evvovik.Registration
{
    public enum HeartbeatResult
    {
        Succeed,
        Unknown
    }

    public class Links
    {
    }

    public class ServiceAddress
    {
        public IPAddress Address { get; set; }
        public IPAddress SubnetMask { get; set; }
        public IPAddress NetworkAddress { get; set; }
        public string MacAddress { get; set; }
    }

    /// <summary>Body of RegistrationService/RegisterService.</summary>
    public class RegistrationDataDto
    {
        public string ServiceName { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public Guid ServiceTypeId { get; set; }
        public string Fingerprint { get; set; }
        public Links Links { get; set; }
        public List<ServiceAddress> Addresses { get; set; }
        public Dictionary<string, string> AdditionalInformation { get; set; }
    }

    /// <summary>Entry of RegistrationService/ListServicesBaseData.</summary>
    public class RegisteredServiceBaseDto : IRegisteredServiceDto
    {
        public Guid UniqueId { get; set; }
    }

    /// <summary>Entry of RegistrationService/ListServices.</summary>
    public class RegisteredServiceDto : RegisteredServiceBaseDto
    {
    }

    public class ServiceRegistrationClientMediatorDisplayNameEventArgs : EventArgs
    {
        public string DisplayName { get; set; }
        public Exception Exception { get; set; }
    }

    /// <summary>
    /// Lets code outside a ServiceProvider ask for its display name or a new one; providers add
    /// their service to it.
    /// </summary>
    public class ServiceRegistrationClientMediator
    {
        private readonly Dictionary<string, string> _services = new Dictionary<string, string>();

        public event EventHandler<ServiceRegistrationClientMediatorDisplayNameEventArgs> DisplayNameChangeRequested;
        public event EventHandler<ServiceRegistrationClientMediatorDisplayNameEventArgs> DisplayNameRequested;

        public void Add(string serviceName, string fingerprint)
        {
            lock (_services)
            {
                _services[serviceName] = fingerprint;
            }
        }
    }
}
