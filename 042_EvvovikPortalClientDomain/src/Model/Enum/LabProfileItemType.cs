/*
 * Kinds of lab profile items, numbered 0 to 2 in declaration order.
 */
using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum LabProfileItemType
    {
        Indication,
        MaterialClass,
        Shade,
    }
}
