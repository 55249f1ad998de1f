/*
 * Describes extra per-order fields. A base class holds the name, id, type, possible values,
 * position and mandatory flag. A template subclass adds a default value and an activation flag,
 * and an entry subclass adds the chosen value and the order it belongs to.
 */
using System;
using System.Runtime.Serialization;
using System.Web;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsAdditionalOrderInformation
    {
        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public wsAdditionalOrderInformationType Type { get; set; }

        /// <summary>
        /// PossibleValues is a single string, not a list, and this class does not define how
        /// several values are packed into it.
        /// </summary>
        [DataMember]
        public string PossibleValues { get; set; }

        [DataMember]
        public int Position { get; set; }

        [DataMember]
        public bool IsMandatory { get; set; }
    }

    /// <summary>
    /// Each subclass needs its own DataContract, because the attribute is not inherited; without it
    /// the derived members would not serialize as a data contract.
    /// </summary>
    [DataContract]
    public class wsAdditionalOrderInformationTemplate : wsAdditionalOrderInformation
    {
        [DataMember]
        public string DefaultValue { get; set; }

        [DataMember]
        public bool IsActivated { get; set; }
    }

    [DataContract]
    public class wsAdditionalOrderInformationEntry : wsAdditionalOrderInformation
    {
        [DataMember] public string SelectedValue { get; set; }

        /// <summary>
        /// OrderUid ties an entry to its order; templates carry no such link.
        /// </summary>
        [DataMember]
        public Guid OrderUid { get; set; }
    }
}
