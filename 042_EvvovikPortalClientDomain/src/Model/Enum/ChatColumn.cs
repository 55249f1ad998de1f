using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Möglichen Spalten der Chatliste
    /// </summary>
    public enum ChatColumn
    {
        Lab = 0,
        Dentist = 1,
        OrderNumber = 2,
        Unread = 3
    }
}
