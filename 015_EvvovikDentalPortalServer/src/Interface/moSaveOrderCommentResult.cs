/*
 * Reports the result of saving an order comment. Its Status uses SaveOrderCommentResult, the same
 * type wsSaveOrderCommentResult uses, so both classes carry identical data.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Web;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Implementation;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class moSaveOrderCommentResult : IResult
    {
        public moSaveOrderCommentResult(Guid sessionId)
        {
            SessionId = sessionId;
        }
        // ReSharper disable once InconsistentNaming
        [DataMember]
        public SaveOrderCommentResult Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// OperationSuccessful is not serialized, since it has no DataMember attribute.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
