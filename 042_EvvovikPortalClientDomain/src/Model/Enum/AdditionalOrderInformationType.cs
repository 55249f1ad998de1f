/*
 * Kinds of additional order information, with Unknown as the zero default value.
 */
using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum AdditionalOrderInformationType
    {
        Unknown = 0,
        YesNo = 1,
        Dropdown = 2,
        Text = 3,
        DeliveryDate = 4,
        DeliveryTime = 5,
        AdditionalInstructions = 6,
    }
}
