/*
 * Returns a translation list with a status, stamped with the session id given to the constructor.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetTranslationListResult : IResult
    {
        public wsGetTranslationListResult(Guid sessionId)
        {
            this.SessionId = sessionId;
            // A new wsTranslationList has no ItemList yet, so TranslationList.List stays null
            // until the caller assigns it.
            this.TranslationList = new wsTranslationList();
        }

        [DataMember]
        public GetTranslationListResultCode Status { get; set; }

        [DataMember]
        public wsTranslationList TranslationList { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
