/*
 * Declares the WCF contract for external credentials and tokens. It reads and writes
 * WsExternalCredentialDdx values for users, customers and labs, and checks a public/private key
 * pair for a lab or a dentist. It also stores, reads and removes access, refresh and id tokens for
 * the session's current user, keyed by an external portal string. A second, Task-based interface
 * publishes the same contract name so clients can call some of these operations asynchronously.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService.RestModels;

namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    [ServiceContract]
    public interface IExternalPortalService
    {
		#region wsGetExternalCredentialsDdxForUser
		[OperationContract]
        WsGetExternalCredentialsDdxResult GetExternalCredentialsDdxForUser(Guid sessionId, Guid userId);
		#endregion

		#region wsSetExternalCredentialsDdxForUser
		[OperationContract]
        WsSetExternalCredentialsDdxResult SetExternalCredentialsDdxForUser(Guid sessionId, Guid userId, WsExternalCredentialDdx ddxCredentials);
		#endregion

		#region wsGetExternalCredentialsDdxForCustomer
		[OperationContract]
        WsGetExternalCredentialsDdxResult GetExternalCredentialsDdxForCustomer(Guid sessionId, Guid customerId);
		#endregion

		#region wsSetExternalCredentialsForLab 
		[OperationContract]
        WsSetExternalCredentialsDdxResult SetExternalCredentialsForLab(Guid sessionId, Guid labUserUid, WsExternalCredentialDdx ddxCredentials);
        #endregion

		#region wsSetExternalCredentialsForLabByRole
		/// <summary>
		/// Works like SetExternalCredentialsForLab with an extra DdxRole argument, and has no
		/// counterpart in the async interface.
		/// </summary>
		[OperationContract]
        WsSetExternalCredentialsDdxResult SetExternalCredentialsForLabByRole(Guid sessionId, Guid labUserUid, WsExternalCredentialDdx ddxCredentials, DdxRole role);
		#endregion

		#region wsGetExternalCredentialsForLab 
		[OperationContract]
        WsGetExternalCredentialsDdxResult GetExternalCredentialsDdxForLab(Guid sessionId, Guid labUserUid);
		#endregion

		#region wsValidateCredentialsDdxForLab
		/// <summary>
		/// Takes the public and private key directly as strings instead of a user or lab id.
		/// </summary>
		[OperationContract]
	    WsValidateCredentialsDdxResult ValidateCredentialsDdxForLab(Guid sessionId, string publicKey, string privateKey);
		#endregion

		#region wsValidateCredentialsDdxForDentist
		[OperationContract]
	    WsValidateCredentialsDdxResult ValidateCredentialsDdxForDentist(Guid sessionId, string publicKey, string privateKey);
		#endregion

		#region wsGetTokensForCurrentUser
		/// <summary>
		/// externalPortal is a free string that selects whose tokens are returned, and the user
		/// comes from the session rather than from a parameter.
		/// </summary>
		[OperationContract]
        WsGetTokensResult GetTokensForCurrentUser(Guid sessionId, string externalPortal);
		#endregion

		#region wsSaveTokensForCurrentUser
		/// <summary>
		/// All three token strings travel together in one call.
		/// </summary>
		[OperationContract]
        WsUpdateTokensResult SaveTokensForCurrentUser(Guid sessionId, string externalPortal, string accessToken, string refreshToken, string idToken);
		#endregion

		#region wsRemoveTokensForCurrentUser
		[OperationContract]
        WsUpdateTokensResult RemoveTokensForCurrentUser(Guid sessionId, string externalPortal);
		#endregion

		#region wsGetExternalPartnerIdTokenForCurrentUser
		[OperationContract]
	    WsIdTokensResult GetExternalPartnerIdTokenForCurrentUser(Guid sessionId, string externalPortal);
		#endregion
    }

    /// <summary>
    /// Name = IExternalPortalService gives this interface the same contract name as the synchronous
    /// one. WCF drops the Async suffix when naming Task-returning operations, so
    /// GetExternalCredentialsDdxForUserAsync maps to GetExternalCredentialsDdxForUser. It holds
    /// seven of the twelve operations: the role-based lab setter and the four token operations are
    /// absent.
    /// </summary>
    [ServiceContract(Name = "IExternalPortalService")]
    public interface IExternalPortalServiceAsync
    {
		#region wsGetExternalCredentialsDdxForUser
		[OperationContract]
		Task<WsGetExternalCredentialsDdxResult> GetExternalCredentialsDdxForUserAsync(Guid sessionId, Guid userId);
		#endregion

		#region wsSetExternalCredentialsDdxForUser
		[OperationContract]
		Task<WsSetExternalCredentialsDdxResult> SetExternalCredentialsDdxForUserAsync(Guid sessionId, Guid userId, WsExternalCredentialDdx ddxCredentials);
		#endregion

		#region wsGetExternalCredentialsDdxForCustomer
		[OperationContract]
		Task<WsGetExternalCredentialsDdxResult> GetExternalCredentialsDdxForCustomerAsync(Guid sessionId, Guid customerId);
		#endregion

		#region wsSetExternalCredentialsForLab 
		[OperationContract]
		Task<WsSetExternalCredentialsDdxResult> SetExternalCredentialsForLabAsync(Guid sessionId, Guid labUserUid, WsExternalCredentialDdx ddxCredentials);
		#endregion

		#region wsGetExternalCredentialsForLab 
		[OperationContract]
		Task<WsGetExternalCredentialsDdxResult> GetExternalCredentialsDdxForLabAsync(Guid sessionId, Guid labUserUid);
		#endregion

		#region wsValidateCredentialsDdxForLab
		[OperationContract]
		Task<WsValidateCredentialsDdxResult> ValidateCredentialsDdxForLabAsync(Guid sessionId, string publicKey, string privateKey);
		#endregion

		#region wsValidateCredentialsDdxForDentist
		[OperationContract]
		Task<WsValidateCredentialsDdxResult> ValidateCredentialsDdxForDentistAsync(Guid sessionId, string publicKey, string privateKey);
		#endregion
    }
}
