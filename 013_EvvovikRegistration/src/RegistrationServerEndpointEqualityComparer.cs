/*
 * Decides whether two registration server endpoints are the same server by comparing the scheme
 * without regard to case, the fingerprint and the port; addresses are ignored, so one server
 * reached on different IPs counts as one key.
 */
using System;
using System.Collections.Generic;
using Evvovik.Discovery;

namespace Evvovik.Registration
{
    internal class RegistrationServerEndpointEqualityComparer : IEqualityComparer<IRegistrationServerEndpoint>
    {
        private readonly StringComparer _stringComparer;

        public RegistrationServerEndpointEqualityComparer()
        {
            _stringComparer = StringComparer.OrdinalIgnoreCase;
        }

        public bool Equals(IRegistrationServerEndpoint x, IRegistrationServerEndpoint y)
        {
            // Two nulls are equal; a null and a non-null endpoint are not.
            if (x is null)
            {
                return y is null;
            }
            if (y is null)
            {
                return false;
            }

            return _stringComparer.Equals(x.Scheme, y.Scheme) &&
                   object.Equals(x.Fingerprint, y.Fingerprint) &&
                   x.Port == y.Port;
        }

        public int GetHashCode(IRegistrationServerEndpoint obj)
        {
            unchecked
            {
                // Combines the fingerprint hash, the case-insensitive scheme hash and the port
                // with the factor 397, using the same fields Equals compares, so "HTTPS" and
                // "https" endpoints hash alike; unchecked lets the multiplication wrap instead of
                // throwing.
                return (((obj.Fingerprint?.GetHashCode() ?? 0) * 397) ^ (obj.Scheme == null ? 0 : _stringComparer.GetHashCode(obj.Scheme))) * 397 ^ obj.Port;
            }
        }
    }
}
