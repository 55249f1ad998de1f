/*
 * Declares two WCF data-contract enums. Because each enum carries DataContract, only members
 * marked EnumMember are serialized, so any new value needs that attribute too.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public enum wsWorkTicketType
    {
        [EnumMember]
        XPS,
        [EnumMember]
        PDF
    }

    [DataContract]
    public enum wsWorkTicketPurpose
    {
        [EnumMember]
        Customer,
        [EnumMember]
        Dentist,
        [EnumMember]
        Lab
    }

}
