/*
 * Serializable reply listing all material classes, with a generic list result code and the session
 * id set at construction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetAllMaterialClassesResult : IResult
    {
        public wsGetAllMaterialClassesResult(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public GetListResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// Null until the handler assigns a list, so callers cannot count on an empty list when
        /// nothing was found.
        /// </summary>
        [DataMember]
        public List<wsMaterialClass> MaterialClasses { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
