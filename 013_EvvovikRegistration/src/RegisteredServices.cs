using Evvovik.Discovery;
using System;
using System.Collections.Generic;

namespace Evvovik.Registration
{
    /// <summary>
    /// Context for the registered service(s).
    /// </summary>
    /// <typeparam name="T">The type of service information.</typeparam>
    public class RegisteredServices<T>
    {
        
        /// <summary>
        /// Both lists are created on first read, so the getters never return null, even after
        /// setting one to null.
        /// </summary>
        private List<T> _services;
        /// <summary>
        /// Gets the registered service(s).
        /// </summary>
        public List<T> Services
        {
            get { return this._services ?? (this._services = new List<T>()); }
            set { this._services = value; }
        }

        private List<IRegistrationServerEndpoint> _srsEndpoints;
        
        /// <summary>
        /// Gets a list of registration server endpoints, where the service information was retrieved from.
        /// </summary>
        public List<IRegistrationServerEndpoint> RegistrationServerEndpoints
        {
            get { return this._srsEndpoints ?? (this._srsEndpoints = new List<IRegistrationServerEndpoint>()); }
            set { this._srsEndpoints = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisteredServices{T}" /> type.
        /// </summary>
        /// <param name="services">The services to initialize the contex with.</param>
        /// <param name="registrationServerEndpoints">The registration server endpoints.</param>
        public RegisteredServices(List<T> services, List<IRegistrationServerEndpoint> registrationServerEndpoints)
        {
            // The constructor rejects null, while the setters accept it and fall back to an empty
            // list.
            this.Services = services ?? throw new ArgumentNullException(nameof(services));
            this.RegistrationServerEndpoints = registrationServerEndpoints ?? throw new ArgumentNullException(nameof(registrationServerEndpoints));
        }
    }
}
