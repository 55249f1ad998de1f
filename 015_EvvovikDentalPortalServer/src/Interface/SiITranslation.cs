/*
 * WCF contract with one operation, which returns the translation list of the requested type for a
 * session.
 */
using System;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.Interface
{
	[ServiceContract(Namespace = Namespace.ServiceContract.SiITranslationProvider)]
	public interface SiITranslation
	{
        [OperationContract]
        wsGetTranslationListResult GetTranslationList(Guid sessionId, wsTranslationListType listType);
    }
}
