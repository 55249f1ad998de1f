/*
 * Holds the descriptive data a service registers with: name, display name, description, version,
 * type id, links and extra key-value information; the constructor checks the required values and
 * supplies empty defaults for links and extra information.
 */
using System;
using System.Collections.Generic;

namespace Evvovik.Registration
{
    public class ServiceInfo
    {
        public string ServiceName { get; }
        /// <summary>
        /// Settable inside the assembly so ServiceProvider.ChangeDisplayname can rename a running
        /// service; the next registration it triggers carries the new name.
        /// </summary>
        public string ServiceDisplayName { get; internal set; }
        public string ServiceDescription { get; }
        public string ServiceVersion { get; }
        public Guid ServiceTypeId { get; }
        public Links Links { get; }
        public Dictionary<string, string> AdditionalInformation { get; }

        public ServiceInfo(
            string serviceName,
            string serviceDisplayName,
            string serviceDescription,
            string serviceVersion,
            Guid serviceTypeId,
            Links links = default,
            Dictionary<string, string> additionalInformation = default)
        {
            // Only null is rejected for the name, so an empty name passes, unlike the three text
            // values below, which must also be non-empty.
            if (serviceName is null) throw new ArgumentNullException(nameof(serviceName));
            if (string.IsNullOrEmpty(serviceDisplayName)) throw new ArgumentNullException(nameof(serviceDisplayName));
            if (string.IsNullOrEmpty(serviceDescription)) throw new ArgumentNullException(nameof(serviceDescription));
            if (string.IsNullOrEmpty(serviceVersion)) throw new ArgumentNullException(nameof(serviceVersion));
            // Guid.Empty is refused as a type id with ArgumentOutOfRangeException rather than
            // ArgumentNullException.
            if (serviceTypeId == Guid.Empty) throw new ArgumentOutOfRangeException(nameof(serviceTypeId), "Service type id must not be an empty guid.");

            ServiceName = serviceName;
            ServiceDisplayName = serviceDisplayName;
            ServiceDescription = serviceDescription;
            ServiceVersion = serviceVersion;
            ServiceTypeId = serviceTypeId;
            AdditionalInformation = additionalInformation;
            // Missing links or extra information become empty instances, so
            // CreateRegistrationDataDto never reads null from these two properties.
            Links = links ?? new Links();
            AdditionalInformation = additionalInformation ?? new Dictionary<string, string>();
        }
    }
}
