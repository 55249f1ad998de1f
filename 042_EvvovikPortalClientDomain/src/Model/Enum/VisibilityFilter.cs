/*
 * Audience flags that combine bitwise; for example, Lab combined with Dentist gives 3.
 */
using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    [Flags]
    public enum VisibilityFilter
    {
        None = 0,
        Lab = 1,
        Dentist = 2,
        SalesStaff = 4,
        Admin = 8,
        Common = 16
    }
}
