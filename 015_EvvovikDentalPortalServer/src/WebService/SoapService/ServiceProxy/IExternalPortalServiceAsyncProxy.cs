/*
 * Provides two WCF client proxies for the external portal service: one implements the task-based
 * contract IExternalPortalServiceAsync, and the other implements the blocking contract
 * IExternalPortalService. Both derive from ClientBase, and each of their methods forwards its
 * arguments to the channel unchanged and returns whatever the channel returns. Each instance owns
 * the channel built from the endpoint chosen in its constructor, so an async proxy and a blocking
 * proxy share no connection state. The async class offers 7 operations and the blocking class
 * offers 12. The role-based lab setter and the four token methods exist only on the blocking
 * class.
 */
namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{
    using Evvovik.DentalPortal.Server.Interface;
    using Evvovik.DentalPortal.Server.WebService.SoapService.RestModels;
    using System;
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    /// <summary>
    /// Every method hands back the channel's task unawaited, so the caller decides when to observe
    /// the result or a fault.
    /// </summary>
    public class IExternalPortalServiceAsyncProxy : System.ServiceModel.ClientBase<IExternalPortalServiceAsync>, IExternalPortalServiceAsync
    {
        
        /// <summary>
        /// The endpoint for IExternalPortalServiceAsync comes from client configuration.
        /// </summary>
        public IExternalPortalServiceAsyncProxy()
        {
        }
        
        public IExternalPortalServiceAsyncProxy(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        /// <summary>
        /// remoteAddress overrides the address of the named configured endpoint and keeps its
        /// binding.
        /// </summary>
        public IExternalPortalServiceAsyncProxy(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public IExternalPortalServiceAsyncProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        /// <summary>
        /// Binding and address come from the caller, so this overload works without any
        /// configuration entry.
        /// </summary>
        public IExternalPortalServiceAsyncProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.WsGetExternalCredentialsDdxResult> GetExternalCredentialsDdxForUserAsync(System.Guid sessionId, System.Guid userId)
        {
            return base.Channel.GetExternalCredentialsDdxForUserAsync(sessionId, userId);
        }

        /// <summary>
        /// ddxCredentials is sent for userId exactly as the caller built it; the proxy neither
        /// copies nor checks it, and the result type differs from the one the getter returns.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.WsSetExternalCredentialsDdxResult> SetExternalCredentialsDdxForUserAsync(System.Guid sessionId, System.Guid userId, Evvovik.DentalPortal.Server.Interface.WsExternalCredentialDdx ddxCredentials)
        {
            return base.Channel.SetExternalCredentialsDdxForUserAsync(sessionId, userId, ddxCredentials);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.WsGetExternalCredentialsDdxResult> GetExternalCredentialsDdxForCustomerAsync(System.Guid sessionId, System.Guid customerId)
        {
            return base.Channel.GetExternalCredentialsDdxForCustomerAsync(sessionId, customerId);
        }

        /// <summary>
        /// labUserUid fills the role that userId has in the user variant, and the credential object
        /// is forwarded as given.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.WsSetExternalCredentialsDdxResult> SetExternalCredentialsForLabAsync(System.Guid sessionId, System.Guid labUserUid, Evvovik.DentalPortal.Server.Interface.WsExternalCredentialDdx ddxCredentials)
        {
            return base.Channel.SetExternalCredentialsForLabAsync(sessionId, labUserUid, ddxCredentials);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.WsGetExternalCredentialsDdxResult> GetExternalCredentialsDdxForLabAsync(System.Guid sessionId, System.Guid labUserUid)
        {
            return base.Channel.GetExternalCredentialsDdxForLabAsync(sessionId, labUserUid);
        }

        /// <summary>
        /// publicKey and privateKey are plain strings passed straight to the channel; the outcome
        /// arrives only through the returned task.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.WsValidateCredentialsDdxResult> ValidateCredentialsDdxForLabAsync(System.Guid sessionId, string publicKey, string privateKey)
        {
            return base.Channel.ValidateCredentialsDdxForLabAsync(sessionId, publicKey, privateKey);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.WsValidateCredentialsDdxResult> ValidateCredentialsDdxForDentistAsync(System.Guid sessionId, string publicKey, string privateKey)
        {
            return base.Channel.ValidateCredentialsDdxForDentistAsync(sessionId, publicKey, privateKey);
        }
    }
    
    /// <summary>
    /// This is the blocking counterpart: each call holds the calling thread until the channel
    /// returns a result or throws.
    /// </summary>
    public class IExternalPortalServiceProxy : System.ServiceModel.ClientBase<IExternalPortalService>, IExternalPortalService
    {
        
        /// <summary>
        /// The endpoint for IExternalPortalService is taken from client configuration.
        /// </summary>
        public IExternalPortalServiceProxy()
        {
        }
        
        public IExternalPortalServiceProxy(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        public IExternalPortalServiceProxy(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public IExternalPortalServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        /// <summary>
        /// Binding and address are given in code, so this overload skips configuration lookup
        /// entirely.
        /// </summary>
        public IExternalPortalServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        public Evvovik.DentalPortal.Server.Interface.WsGetExternalCredentialsDdxResult GetExternalCredentialsDdxForUser(System.Guid sessionId, System.Guid userId)
        {
            return base.Channel.GetExternalCredentialsDdxForUser(sessionId, userId);
        }

        public Evvovik.DentalPortal.Server.Interface.WsSetExternalCredentialsDdxResult SetExternalCredentialsDdxForUser(System.Guid sessionId, System.Guid userId,         Evvovik.DentalPortal.Server.Interface.WsExternalCredentialDdx ddxCredentials)
        {
            return base.Channel.SetExternalCredentialsDdxForUser(sessionId, userId, ddxCredentials);
        }

        public Evvovik.DentalPortal.Server.Interface.WsGetExternalCredentialsDdxResult GetExternalCredentialsDdxForCustomer(System.Guid sessionId, System.Guid customerId)
        {
            return base.Channel.GetExternalCredentialsDdxForCustomer(sessionId, customerId);
        }

        public Evvovik.DentalPortal.Server.Interface.WsSetExternalCredentialsDdxResult SetExternalCredentialsForLab(System.Guid sessionId, System.Guid labUserUid,         Evvovik.DentalPortal.Server.Interface.WsExternalCredentialDdx ddxCredentials)
        {
            return base.Channel.SetExternalCredentialsForLab(sessionId, labUserUid, ddxCredentials);
        }

        /// <summary>
        /// Works like SetExternalCredentialsForLab with one extra argument, transactionRole, a
        /// DdxRole from the RestModels namespace; that namespace is imported for this type alone.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.WsSetExternalCredentialsDdxResult SetExternalCredentialsForLabByRole(System.Guid sessionId, System.Guid labUserUid, Evvovik.DentalPortal.Server.Interface.WsExternalCredentialDdx ddxCredentials, Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.DdxRole transactionRole)
        {
            return base.Channel.SetExternalCredentialsForLabByRole(sessionId, labUserUid, ddxCredentials, transactionRole);
        }

        public Evvovik.DentalPortal.Server.Interface.WsGetExternalCredentialsDdxResult GetExternalCredentialsDdxForLab(System.Guid sessionId, System.Guid labUserUid)
        {
            return base.Channel.GetExternalCredentialsDdxForLab(sessionId, labUserUid);
        }

        public Evvovik.DentalPortal.Server.Interface.WsValidateCredentialsDdxResult ValidateCredentialsDdxForLab(System.Guid sessionId, string publicKey, string privateKey)
        {
            return base.Channel.ValidateCredentialsDdxForLab(sessionId, publicKey, privateKey);
        }

        public Evvovik.DentalPortal.Server.Interface.WsValidateCredentialsDdxResult ValidateCredentialsDdxForDentist(System.Guid sessionId, string publicKey, string privateKey)
        {
            return base.Channel.ValidateCredentialsDdxForDentist(sessionId, publicKey, privateKey);
        }
        /// <summary>
        /// Takes no user id, only sessionId plus an externalPortal string that selects which
        /// portal's tokens are read.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.WsGetTokensResult GetTokensForCurrentUser(System.Guid sessionId, string externalPortal)
        {
            return base.Channel.GetTokensForCurrentUser(sessionId, externalPortal);
        }

        /// <summary>
        /// accessToken, refreshToken and idToken are sent together in one call, and the result type
        /// is the same one RemoveTokensForCurrentUser returns.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.WsUpdateTokensResult SaveTokensForCurrentUser(System.Guid sessionId, string externalPortal, string accessToken, string refreshToken, string idToken)
        {
            return base.Channel.SaveTokensForCurrentUser(sessionId, externalPortal, accessToken, refreshToken, idToken);
        }

        /// <summary>
        /// Shares WsUpdateTokensResult with the save call, so callers can check both outcomes the
        /// same way.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.WsUpdateTokensResult RemoveTokensForCurrentUser(System.Guid sessionId, string externalPortal)
        {
            return base.Channel.RemoveTokensForCurrentUser(sessionId, externalPortal);
        }

        /// <summary>
        /// For the same externalPortal key, this returns a WsIdTokensResult instead of the
        /// WsGetTokensResult that GetTokensForCurrentUser returns.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.WsIdTokensResult GetExternalPartnerIdTokenForCurrentUser(System.Guid sessionId, string externalPortal)
        {
            return base.Channel.GetExternalPartnerIdTokenForCurrentUser(sessionId, externalPortal);
        }
    }
}
