/*
 * Serializable role description: its Guid, names, description, a default-role flag, an int role
 * type, its workflows and a visibility filter; unlike the result classes, it implements no
 * IResult.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsRoleComplete
    {
        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Null unless assigned; an unset list goes out as null.
        /// </summary>
        [DataMember]
        public List<wsWorkflow> Workflows { get; set; }

        [DataMember]
        public wsVisibilityFilter VisibilityFilter { get; set; }

        [DataMember]
        public string MasterName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool IsDefaultRole { get; set; }
        // Members that 041's SoapServiceInterfaceProfile maps into the client's Company/Address/AssemblyFile.
        [DataMember]
        public int RoleType { get; set; }
    }
}
