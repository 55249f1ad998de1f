/*
 * Describes one query filter condition: a property name, a value as text and an operator.
 */
using System.Runtime.Serialization;
using System.Web;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsWhereFilter
    {
        [DataMember]
public string PropertyName { get; set; }

[DataMember]
public string Value { get; set; }

[DataMember]
public wsOperator Operator { get; set; }

/// <summary>
/// For example, PropertyName "City" and Value "Berlin" give "Property: City; Value: Berlin;
/// Operator: " followed by the operator's enum name; a null name or value joins as empty text.
/// </summary>
public override string ToString()
{
return "Property: " + PropertyName + "; Value: " + Value + "; Operator: " + Operator.ToString();
}
}
}
