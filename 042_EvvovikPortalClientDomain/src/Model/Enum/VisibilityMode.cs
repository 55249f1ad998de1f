/*
 * Visibility settings; None (0) is the default, followed by Hidden and Visible.
 */
using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum VisibilityMode
    {
        None,
        Hidden,
        Visible,
    }
}
