/*
 * Reports the outcome of registering for Android push notifications. It carries only a result code
 * and the session id, and both are sent over WCF.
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
    public class moRegisterForAndroidPushNotificationResult : IResult
    {
        public moRegisterForAndroidPushNotificationResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        /// <summary>
        /// Status holds the enum's zero value from construction until the handler sets it.
        /// </summary>
        [DataMember]
        // ReSharper disable once InconsistentNaming
        public RegisterForAndroidPushNotificationResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// OperationSuccessful is left out of serialization because it lacks a DataMember
        /// attribute.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
