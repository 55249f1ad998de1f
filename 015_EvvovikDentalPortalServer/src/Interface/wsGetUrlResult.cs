/*
 * Returns key/value string pairs with a status; each pair is a KeyValueContainer, which also
 * carries a Guid and implements IResult itself.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract()]
    public class wsGetUrlResult : IResult
    {
        [DataMember]
        public List<KeyValueContainer> KeyList { get; set; }

        [DataMember]
        public wsGetUrlResultCode Status { get; set; }

        public bool OperationSuccessful { get; set; }
        public Guid SessionId { get; set; }
    }
    
    [DataContract]
    public class KeyValueContainer : IResult
    {
        /// <summary>
        /// This is the only constructor; the data contract serializer needs no parameterless one
        /// because it does not call constructors when reading.
        /// </summary>
        public KeyValueContainer(string key, string value)
        {
            this.Key = key;
            this.Value = value;
        }

        [DataMember]
        public string Key { get; set; }
        [DataMember]
        public string Value { get; set; }
        // The identifier that 041's profile maps to the client's KeyValueContainer.Uid.
        [DataMember]
        public Guid Guid { get; set; }

        public bool OperationSuccessful { get; set; }
        public Guid SessionId { get; set; }
    }
}
