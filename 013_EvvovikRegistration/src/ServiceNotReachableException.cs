/*
 * Exception carrying the list of URLs at which a service could not be reached; a null list is
 * rejected.
 */
using System;
using System.Collections.Generic;

namespace Evvovik.Registration
{
    public class ServiceNotReachableException : Exception
    {
        public IReadOnlyList<Uri> Urls { get; }

        public ServiceNotReachableException(IReadOnlyList<Uri> urls)
            : base("Service not reachable")
        {
            Urls = urls ?? throw new ArgumentNullException(nameof(urls));
        }
    }
}
