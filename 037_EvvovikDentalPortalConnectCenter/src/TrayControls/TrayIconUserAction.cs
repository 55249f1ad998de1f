/*
 * Holds a caption string and an Action delegate together.
 */
using System;

namespace Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates.TrayControls
{
    public class TrayIconUserAction
    {
        public string Caption { get; set; }

        public Action Action { get; set; }
    }
}
