/*
 * Keeps a list of registered service records alongside a list of registration server endpoints.
 * The constructor requires both lists, and the property getters never return null.
 */
using System;
using System.Collections.Generic;
using Evvovik.Discovery;

namespace Evvovik.Registration
{
    public class RegisteredServices
    {
        private List<RegisteredServiceDto> _services;

        public List<RegisteredServiceDto> Services
        {
            get { return _services ?? (_services = new List<RegisteredServiceDto>()); }
            set { _services = value; }
        }

        private List<RegistrationServerEndpoint> _srsEndpoints;

        public List<RegistrationServerEndpoint> RegistrationServerEndpoints
        {
            get { return _srsEndpoints ?? (_srsEndpoints = new List<RegistrationServerEndpoint>()); }
            set { _srsEndpoints = value; }
        }

        /// <summary>
        /// Either null argument throws ArgumentNullException. The lists are stored by reference, so
        /// later changes made by the caller show up here.
        /// </summary>
        public RegisteredServices(List<RegisteredServiceDto> services, List<RegistrationServerEndpoint> registrationServerEndpoints)
        {
            if (services == null)
            {
                throw new ArgumentNullException("services");
            }
            if (registrationServerEndpoints == null)
            {
                throw new ArgumentNullException("registrationServerEndpoints");
            }
            Services = services;
            RegistrationServerEndpoints = registrationServerEndpoints;
        }
    }
}
